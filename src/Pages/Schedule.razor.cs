/*
 * Drives a multi-step booking form: selectedIndex picks the visible step, and the other checks
 * gate moving forward. Vehicle rows are kept as one EditContext each, and hasVehicle records
 * whether every row passes validation. Personal details set enableDepositStep. The submit button
 * is enabled only when the card fields pass (if a deposit is required) and the script reports
 * every policy as agreed. Script code calls back into selectAddress and
 * JsValidateAndEnableSubmitBookingButton.
 */
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using System.Security.Claims;

namespace SyneRel.Client.Pages
{
    public partial class Schedule
    {
        /// <summary>
        /// Called from script with a chosen address; it overwrites all five address fields, then
        /// calls StateHasChanged because a call from script does not re-render the component by
        /// itself.
        /// </summary>
        [JSInvokable]
        public void selectAddress(string address, string city, string state, string postalCode, string country)
        {
            bookingRequest.PersonalInformation.Address = address;
            bookingRequest.PersonalInformation.City = city;
            bookingRequest.PersonalInformation.State = state;
            bookingRequest.PersonalInformation.PostalCode = postalCode;
            bookingRequest.PersonalInformation.Country = country;
            StateHasChanged();
        }

        /// <summary>
        /// selectedIndex is set first so the step changes whatever follows; index 0 hands
        /// navigation to the script's backToPreviousPage, and index 4 re-runs the submit-button
        /// check on entering that step.
        /// </summary>
        private async void OnChange(int index)
        {
            selectedIndex = index;
            if (index == 0)
            {
                await js.InvokeVoidAsync("backToPreviousPage");
            }
            else if (index == 4)
            {
                await JsValidateAndEnableSubmitBookingButton();
            }
        }

        /// <summary>
        /// A row is removed only while more than one exists, so one vehicle form always remains;
        /// with one row nothing is removed, but hasVehicle is still recomputed from the rows left.
        /// </summary>
        private async Task removeVehicleRow(EditContext vehicleContex)
        {
            if (vehicleEditContexs.Count > 1)
            {
                vehicleEditContexs.Remove(vehicleContex);
            }
            await validateVehicleDetail();
        }

        /// <summary>
        /// A new empty VehicleDetailDto row is added only when every existing row validates;
        /// hasVehicle ends false in both branches.
        /// </summary>
        private async Task addVehicleRow()
        {
            List<bool> rsValidate = new();
            // Every context is validated without stopping at the first failure, so each row shows
            // its own messages.
            foreach (var editContext in vehicleEditContexs)
            {
                rsValidate.Add(editContext.Validate());
            }
            if (!rsValidate.Where(x => x == false).Any())
            {
                var veContext = new EditContext(new VehicleDetailDto());
                vehicleEditContexs.Add(veContext);
                hasVehicle = false;
            }
            else
            {
                hasVehicle = false;
            }

        }

        /// <summary>
        /// hasVehicle becomes true only when no row fails; an empty list contains no false, so it
        /// would also give true.
        /// </summary>
        private async Task validateVehicleDetail()
        {
            List<bool> rsValidate = new();
            foreach (var editContext in vehicleEditContexs)
            {
                rsValidate.Add(editContext.Validate());
            }
            if (!rsValidate.Where(x => x == false).Any())
            {
                hasVehicle = true;
            }
            else
            {
                hasVehicle = false;
            }

        }

        /// <summary>
        /// Moves to step 3 only when every vehicle row validates; otherwise the step stays and the
        /// rows show their messages.
        /// </summary>
        private async Task VehicleDetailNext()
        {
            List<bool> rsValidate = new();
            foreach (var editContext in vehicleEditContexs)
            {
                rsValidate.Add(editContext.Validate());
            }
            if (!rsValidate.Where(x => x == false).Any())
            {
                OnChange(3);
            }
        }

        /// <summary>
        /// All nine personal fields must be non-empty; any null or empty one leaves
        /// enableDepositStep false, while a field holding only spaces still counts as filled.
        /// </summary>
        protected async Task ValidateAndEnableDepositStep()
        {
            var cont = true;
            if (string.IsNullOrEmpty(bookingRequest.PersonalInformation.Email))
            {
                cont = false;
            }
            if (string.IsNullOrEmpty(bookingRequest.PersonalInformation.MobileNumber))
            {
                cont = false;
            }
            if (string.IsNullOrEmpty(bookingRequest.PersonalInformation.FirstName))
            {
                cont = false;
            }
            if (string.IsNullOrEmpty(bookingRequest.PersonalInformation.LastName))
            {
                cont = false;
            }
            if (string.IsNullOrEmpty(bookingRequest.PersonalInformation.Address))
            {
                cont = false;
            }
            if (string.IsNullOrEmpty(bookingRequest.PersonalInformation.City))
            {
                cont = false;
            }
            if (string.IsNullOrEmpty(bookingRequest.PersonalInformation.State))
            {
                cont = false;
            }
            if (string.IsNullOrEmpty(bookingRequest.PersonalInformation.PostalCode))
            {
                cont = false;
            }
            if (string.IsNullOrEmpty(bookingRequest.PersonalInformation.Country))
            {
                cont = false;
            }
            enableDepositStep = cont;
        }
        [JSInvokable]
        public async Task JsValidateAndEnableSubmitBookingButton()
        {
            // Starts enabled, and each failed check can only set it to true, so a single failure
            // disables submit.
            var isDisabled = false;
            // Card fields are checked only when a deposit is required.
            if (depositSetting.IsRequiredDeposit)
            {
                if (string.IsNullOrEmpty(nameOnCard))
                {
                    isDisabled = true;
                }
                if (string.IsNullOrEmpty(cardNumber))
                {
                    isDisabled = true;
                }
                if (string.IsNullOrEmpty(expiry))
                {
                    isDisabled = true;
                }
                else if (expiry.Length < 5)
                {
                    isDisabled = true;
                }
                if (string.IsNullOrEmpty(cvc))
                {
                    isDisabled = true;
                }
                else if (cvc.Length < 3)
                {
                    isDisabled = true;
                }
            }

            // The policy check runs even without a deposit: for example, 2 agreed out of 3
            // policies disables submit.
            var countAggreed = await js.InvokeAsync<int>("getCountAggreedPolicy");
            if(countAggreed < policyAggreements.Count)
            {
                isDisabled = true;
            }

            disabledSubmitButton = isDisabled;
            StateHasChanged();
        }

        protected async Task CallJsValidation()
        {
            // Passes the page's one reference to this component so the script can call
            // JsValidateAndEnableSubmitBookingButton back.
            await js.InvokeVoidAsync("ValidateAndEnableSubmitBookingButton", dotNetRef ??= DotNetObjectReference.Create(this));
        }
    }
}
