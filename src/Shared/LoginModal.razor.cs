/*
 * Signs a user in from the login form. A null token from the login service shows an error message.
 * A token instead clears the form, asks the authentication state provider again so that its change
 * notification reaches the page, and closes the modal through the JavaScript function closeModal.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;

namespace SyneRel.Client.Shared
{
    public partial class LoginModal : ComponentBase
    {
        private LoginRequestDto model = new LoginRequestDto();
        private string errorMessage = "";
        private bool isSaving;

        [Inject]
        private ILoginService _loginService { get; set; }
        [Inject]
        private AuthenticationStateProvider authStateProvider { get; set; }
        [Inject]
        private IJSRuntime js { get; set; }

        protected async Task OnLogin()
        {
            isSaving = true;
            // Cleared first so that an error from an earlier attempt does not stay visible after
            // this one.
            errorMessage = "";
            var token = await _loginService.Login(model);
            if (token is null)
            {
                errorMessage = "Invalid email or password.";
            }
            else
            {
                // A fresh request empties the email and password fields for the next time the
                // modal opens.
                model = new LoginRequestDto();
                await authStateProvider.GetAuthenticationStateAsync();
                await js.InvokeVoidAsync("closeModal", "modal-login");
            }
            isSaving = false;
        }
    }
}
