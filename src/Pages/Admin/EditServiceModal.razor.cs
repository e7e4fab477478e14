/*
 * Loads the service for the cascaded id into a request DTO once per id change. On save it checks
 * the name and sends the update, then raises the service service's saving event so listeners such
 * as PackageTypes reload, and closes the modal through JavaScript. Exceptions from these calls end
 * up in errorMessage instead of propagating, and isSaving is cleared in every case.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>
    /// Edits the service whose id ServiceList cascades; a save makes the list reload.
    /// </summary>
    public partial class EditServiceModal : ComponentBase
    {
        [CascadingParameter]
        public int serviceId { get; set; }

        private AddServiceRequestDto model = new AddServiceRequestDto();
        private int loadedId;
        private string errorMessage = "";
        private bool isSaving;

        [Inject]
        private IServiceService _serviceService { get; set; }
        [Inject]
        private IJSRuntime js { get; set; }

        protected override async Task OnParametersSetAsync()
        {
            // Zero means no service is chosen, and the loadedId check keeps a re-render with the
            // same id from overwriting the form.
            if (serviceId != 0 && serviceId != loadedId)
            {
                loadedId = serviceId;
                var service = await _serviceService.FindServiceById(serviceId);
                model = new AddServiceRequestDto
                {
                    Id = service.Id,
                    ServicePackageId = service.ServicePackageId,
                    PackageTypeId = service.PackageTypeId,
                    Name = service.Name,
                    Details = service.Details,
                };
            }
        }

        protected async Task OnSave()
        {
            isSaving = true;
            errorMessage = "";
            try
            {
                // An empty name never reaches the service, and the modal stays open showing the
                // message.
                if (string.IsNullOrEmpty(model.Name))
                {
                    errorMessage = "Name is required.";
                }
                else
                {
                    await _serviceService.UpdateService(model);
                    // Raised only after the update returned without throwing, so the list reloads
                    // only on completed saves.
                    _serviceService.RaiseEventOnSuccessSaving();
                    await js.InvokeVoidAsync("closeModal", "modal-edit-service");
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            isSaving = false;
        }
    }
}
