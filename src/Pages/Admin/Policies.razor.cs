using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>
    /// The policies that the booking page asks the customer to agree to, added and edited in
    /// PolicyModal; reloaded whenever the modal reports a save.
    /// </summary>
    public partial class Policies : ComponentBase, IDisposable
    {
        private List<PolicyDto>? policies;
        /// <summary>Cascaded to the modal; zero adds a policy.</summary>
        private int editingId;

        [Inject]
        private ITokenValidationService _tokenValidationService { get; set; }
        [Inject]
        private IPolicyService _policyService { get; set; }
        [Inject]
        private IJSRuntime js { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await _tokenValidationService.ValidateAdminToken();
            _policyService.OnSuccessSaving += OnSuccessSaving;
            policies = await _policyService.GetPolicies();
        }

        private async Task openModal(int id)
        {
            editingId = id;
            await js.InvokeVoidAsync("initRTEtoolbar");
        }

        private void OnSuccessSaving() => InvokeAsync(async () =>
        {
            policies = await _policyService.GetPolicies();
            StateHasChanged();
        });

        public void Dispose() => _policyService.OnSuccessSaving -= OnSuccessSaving;
    }
}
