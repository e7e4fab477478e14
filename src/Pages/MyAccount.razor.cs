/*
 * Reads the "auth" token from local storage. Only if the token is present and valid and yields an
 * account id does it load that account into an update model and fetch its bookings; otherwise
 * model stays null. Saving details sends the whole model, and any non-null result counts as
 * success. The password change compares the new password with its confirmation, then sends it with
 * the account id; "success" clears the form, and any other status shows the returned message
 * inline.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Blazored.LocalStorage;
using Blazored.Toast.Services;

namespace SyneRel.Client.Pages
{
    /// <summary>
    /// The signed-in user's own account, from the id in the stored token: the personal
    /// information, a password change, and the bookings made with it.
    /// </summary>
    public partial class MyAccount : ComponentBase
    {
        /// <summary>
        /// Null until an account loads; SaveDetails and ChangePassword both dereference it.
        /// </summary>
        private UpdateCustomerInfoRequestDto? model;
        private ChangePasswordRequestDto changePassword = new ChangePasswordRequestDto();
        private string? confirmPassword;
        private string passwordMessage = "";
        private List<BookingHistoryDto> bookingHistories = new List<BookingHistoryDto>();
        private DetailedBookingHistoryDto? bookingDetail;
        private bool isSaving;

        [Inject]
        private ILocalStorageService _localStorage { get; set; }
        [Inject]
        private ITokenValidationService _tokenValidationService { get; set; }
        [Inject]
        private ICustomerAccountService _customerAccountService { get; set; }
        [Inject]
        private IBookingService _bookingService { get; set; }
        [Inject]
        private IToastService _toastService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            var token = await _localStorage.GetItemAsync<TokenDto>("auth");
            // Short-circuits, so IsValid is called only when a token was stored.
            if (token != null && await _tokenValidationService.IsValid(token.AccessToken))
            {
                var id = await _tokenValidationService.GetId(token.AccessToken);
                if (id.HasValue)
                {
                    var account = await _customerAccountService.FindCustomerAccountById(id.Value);
                    // Copied field by field because the form binds to the request type, which
                    // carries the same fields plus Id.
                    model = new UpdateCustomerInfoRequestDto
                    {
                        Id = account.Id,
                        FirstName = account.FirstName,
                        LastName = account.LastName,
                        Email = account.Email,
                        MobileNumber = account.MobileNumber,
                        Address = account.Address,
                        City = account.City,
                        State = account.State,
                        PostalCode = account.PostalCode,
                        Country = account.Country,
                    };
                    bookingHistories = await _bookingService.GetBookingHistoryByCustomerId(account.Id);
                }
            }
        }

        protected async Task SaveDetails()
        {
            isSaving = true;
            // A null result is the only failure signal checked here.
            if (await _customerAccountService.UpdateCustomerAccount(model!) is not null)
            {
                _toastService.ShowSuccess("Your details were successfully saved.");
            }
            else
            {
                _toastService.ShowError("Error saving your details.");
            }
            isSaving = false;
        }

        protected async Task ChangePassword()
        {
            passwordMessage = "";
            // Only equality is checked: two null entries compare equal and pass, leaving the rest
            // to the service.
            if (changePassword.NewPassword != confirmPassword)
            {
                passwordMessage = "The new password and its confirmation differ.";
                return;
            }
            isSaving = true;
            // Uses the loaded account's id, so this needs model to have been set on init.
            changePassword.Id = model!.Id;
            var response = await _customerAccountService.ChangePassword(changePassword);
            if (response.Status == "success")
            {
                _toastService.ShowSuccess(response.StatusMessage);
                changePassword = new ChangePasswordRequestDto();
                confirmPassword = null;
            }
            else
            {
                // A null message becomes empty text.
                passwordMessage = response.StatusMessage ?? "";
            }
            isSaving = false;
        }

        protected async Task ShowBooking(Guid id)
        {
            // Replaces any detail already shown with the booking for this id.
            bookingDetail = await _bookingService.FindBookingById(id);
        }
    }
}
