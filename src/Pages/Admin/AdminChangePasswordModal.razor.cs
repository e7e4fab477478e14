/*
 * Checks the new password against its confirmation locally, then asks the account service to set
 * it for the cascaded account id. A "success" status shows a toast, clears both fields and closes
 * the modal through the JavaScript closeModal function. Any other status shows the returned
 * message as an error toast and leaves the form filled in.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Blazored.Toast.Services;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>
    /// Sets a new password for the account whose id CustomerSetting cascades.
    /// </summary>
    public partial class AdminChangePasswordModal : ComponentBase
    {
        [CascadingParameter]
        public Guid customerAccountId { get; set; }

        private AdminChangePasswordRequestDto model = new AdminChangePasswordRequestDto();
        private string? confirmPassword;
        private string errorMessage = "";
        private bool isSaving;

        [Inject]
        private ICustomerAccountService _customerAccountService { get; set; }
        [Inject]
        private IToastService _toastService { get; set; }
        [Inject]
        private IJSRuntime js { get; set; }

        protected async Task OnSave()
        {
            errorMessage = "";
            // A null or empty password, or one that differs from confirmPassword, stops here
            // before any call; for example "abc" with confirmation "abd" only sets the message.
            if (string.IsNullOrEmpty(model.NewPassword) || model.NewPassword != confirmPassword)
            {
                errorMessage = "Enter the new password and the same confirmation.";
                return;
            }
            isSaving = true;
            // Copied at save time, so the request always carries the id cascaded at that moment.
            model.Id = customerAccountId;
            var response = await _customerAccountService.AdminChangePassword(model);
            if (response.Status == "success")
            {
                _toastService.ShowSuccess(response.StatusMessage);
                model = new AdminChangePasswordRequestDto();
                confirmPassword = null;
                await js.InvokeVoidAsync("closeModal", "modal-admin-change-password");
            }
            else
            {
                _toastService.ShowError(response.StatusMessage);
            }
            isSaving = false;
        }
    }
}
