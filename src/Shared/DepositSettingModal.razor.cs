/*
 * Loads the deposit setting into the modal's model when the component starts and saves it on
 * request. The server's status message is shown as a success toast when the status is exactly
 * "success", and as an error toast for any other status.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Blazored.Toast.Services;

namespace SyneRel.Client.Shared
{
    public partial class DepositSettingModal : ComponentBase
    {
        private DepositSettingDto model = new DepositSettingDto();
        private bool isSaving;

        [Inject]
        private IDepositSettingService _depositSettingService { get; set; }
        [Inject]
        private IToastService _toastService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // A null answer falls back to an empty setting, so model is never null when the page
            // renders it.
            model = await _depositSettingService.FindDepositSetting() ?? new DepositSettingDto();
        }

        protected async Task OnSave()
        {
            isSaving = true;
            var response = await _depositSettingService.SaveDepositSetting(model);
            if (response.Status == "success")
            {
                _toastService.ShowSuccess(response.StatusMessage);
            }
            else
            {
                _toastService.ShowError(response.StatusMessage);
            }
            isSaving = false;
        }
    }
}
