using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>
    /// The form that AddServiceItemModal and EditServiceItemModal share: the fields ServiceList
    /// shows for an item. A save needs a name, then makes the list reload and closes the modal.
    /// </summary>
    public abstract partial class ServiceItemModal : ComponentBase
    {
        protected abstract string modalId { get; }
        protected abstract string title { get; }
        protected AddServiceItemRequestDto model = new AddServiceItemRequestDto();
        protected string? imagePath;
        private string errorMessage = "";
        private bool isSaving;

        [Inject]
        protected IServiceItemService _serviceItemService { get; set; }
        [Inject]
        private IServiceService _serviceService { get; set; }
        [Inject]
        private IJSRuntime js { get; set; }

        protected abstract Task Save();

        /// <summary>
        /// Read as AddServicePackageModal reads its images: rescaled to fit 800 by 800, at most
        /// 512000 bytes, kept whole as base64.
        /// </summary>
        protected async Task ImageOnChange(InputFileChangeEventArgs e)
        {
            IBrowserFile resizedFile = await e.File.RequestImageFileAsync(e.File.ContentType, 800, 800);
            var buf = new byte[resizedFile.Size];
            using (var stream = resizedFile.OpenReadStream(maxAllowedSize: 512000))
            {
                await stream.ReadExactlyAsync(buf);
            }
            model.Image = new ImageFileDto
            {
                base64data = Convert.ToBase64String(buf),
                contentType = e.File.ContentType,
                fileName = e.File.Name
            };
        }

        protected async Task OnSave()
        {
            isSaving = true;
            errorMessage = "";
            try
            {
                if (string.IsNullOrEmpty(model.Name))
                {
                    errorMessage = "Name is required.";
                }
                else
                {
                    await Save();
                    _serviceService.RaiseEventOnSuccessSaving();
                    await js.InvokeVoidAsync("closeModal", modalId);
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
