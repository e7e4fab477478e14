/*
 * Admin list of service packages: it validates the admin token, then loads all packages once, and
 * servicePackages stays null until that finishes.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace SyneRel.Client.Pages.Admin
{
    public partial class ServicePackages : ComponentBase
    {
        private List<ServicePackageDto>? servicePackages;

        [Inject]
        private ITokenValidationService _tokenValidationService { get; set; }
        [Inject]
        private IServicePackageService _servicePackageService { get; set; }
        [Inject]
        private IJSRuntime js { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Awaited first, so the packages are fetched only after validation completes.
            await _tokenValidationService.ValidateAdminToken();
            servicePackages = await _servicePackageService.GetServicePackages();
        }
    }
}
