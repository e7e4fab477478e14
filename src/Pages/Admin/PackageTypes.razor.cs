/*
 * Admin page for the service package given by the route Id. On init it validates the admin token,
 * subscribes to the service service's saving event, then loads the package, its package types and
 * the service list. packageTypeId chooses the list: 0 fetches the services without a package type,
 * and any other value fetches that type's services. Dispose removes the subscription.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>
    /// One package's services, those without a type or those of the chosen type, in ServiceList;
    /// reloaded whenever a modal of the list reports a save.
    /// </summary>
    public partial class PackageTypes : ComponentBase, IDisposable
    {
        [Parameter]
        public int Id { get; set; }

        private ServicePackageDto? servicePackage;
        private List<PackageTypeDto> packageTypes = new List<PackageTypeDto>();
        private List<ServiceDto>? services;
        /// <summary>
        /// Starts at 0, so the first load shows the services without a package type.
        /// </summary>
        private int packageTypeId;

        [Inject]
        private ITokenValidationService _tokenValidationService { get; set; }
        [Inject]
        private IServicePackageService _servicePackageService { get; set; }
        [Inject]
        private IPackageTypeService _packageTypeService { get; set; }
        [Inject]
        private IServiceService _serviceService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await _tokenValidationService.ValidateAdminToken();
            _serviceService.OnSuccessSaving += OnSuccessSaving;
            servicePackage = await _servicePackageService.FindServicePackageById(Id);
            packageTypes = await _packageTypeService.GetPackageTypesByServicePackageId(Id);
            await loadServices();
        }

        private async Task loadServices()
        {
            services = packageTypeId == 0
                ? await _serviceService.GetServicesByServicePackageIdWithoutPackage(Id)
                : await _serviceService.GetServicesByServicePackageIdAndPackageTypeId(Id, packageTypeId);
        }

        private async Task OnPackageTypeChange(ChangeEventArgs e)
        {
            // A value such as "3" selects type 3, and "0" goes back to the untyped services;
            // int.Parse throws on text that is not a number.
            packageTypeId = int.Parse(e.Value!.ToString()!);
            await loadServices();
        }

        /// <summary>
        /// InvokeAsync runs the reload and re-render on the renderer's dispatcher, whichever
        /// component raised the event; the returned task is not awaited.
        /// </summary>
        private void OnSuccessSaving() => InvokeAsync(async () =>
        {
            await loadServices();
            StateHasChanged();
        });

        /// <summary>
        /// Unsubscribing stops the service from keeping this page alive and reloading it after it
        /// is gone.
        /// </summary>
        public void Dispose() => _serviceService.OnSuccessSaving -= OnSuccessSaving;
    }
}
