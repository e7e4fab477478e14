/*
 * The checkout side of the booking page. On start it loads the cart from local storage, the
 * deposit setting, the policies and the future appointments, fills the personal details from a
 * signed-in account, and works out the hours, the GST and the totals. The date picker disables
 * days with no free start, and generateAvailableTime lists the starts for the picked date.
 * submitBooking checks the deposit, builds the request from the cart, the vehicle forms and the
 * card fields, and on success clears the cart and returns home.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Blazored.LocalStorage;
using Blazored.Toast.Services;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System.Net.Http.Json;

namespace SyneRel.Client.Pages
{
    public partial class Schedule : IDisposable
    {
        /// <summary>
        /// The initializer is replaced at load, where local storage can give null, so code reading
        /// this checks it for null first.
        /// </summary>
        private TokenDto token = new TokenDto();
        private List<CartItemsDto> cartItems = new List<CartItemsDto>();
        /// <summary>
        /// Only future appointments are loaded, and availableTimesOn compares full date-times, so
        /// appointments on other days never block a start.
        /// </summary>
        private List<AppointmentScheduleDto> appointmentSchedules = new List<AppointmentScheduleDto>();
        /// <summary>
        /// Nullable so the picker can hold no date; it starts at the current local time.
        /// </summary>
        private DateTime? value = DateTime.Now;
        private List<DateTime> disabledDates = new List<DateTime>();
        private List<AvailableTimeDto> availableDatesWithAppointments = new List<AvailableTimeDto>();
        /// <summary>
        /// Rebuilt by generateAvailableTime for the picked date; it is empty when no date is
        /// picked.
        /// </summary>
        private List<DateTime> availableTimeToDisplay = new List<DateTime>();
        private CustomerAccountDto customerAccount = new CustomerAccountDto();
        private BookingRequestDto bookingRequest = new BookingRequestDto();
        private StripePaymentDto stripePayment = new StripePaymentDto();
        private DepositSettingDto depositSetting = new DepositSettingDto();
        private List<VehicleDetailDto> vehicleDetails = new List<VehicleDetailDto>();

        private string ccstripe = "CC-Stripe";
        private string payPal = "PayPal";
        /// <summary>
        /// Starts equal to the ccstripe value, so card payment is the preselected choice until the
        /// user picks the payPal value.
        /// </summary>
        private string paymentMethod = "CC-Stripe";
        private int selectedIndex = 1;
        private string policyTitle = "";
        private string policyDetail = "";
        /// <summary>
        /// Each context must wrap a VehicleDetailDto, because submitBooking casts every Model back
        /// to that type.
        /// </summary>
        private List<EditContext> vehicleEditContexs = new List<EditContext>();
        private List<PolicyAggreement> policyAggreements = new List<PolicyAggreement>();
        /// <summary>
        /// Submit starts disabled and stays so until this flag is cleared.
        /// </summary>
        private bool disabledSubmitButton = true;
        /// <summary>
        /// Pairs each policy with whether the customer has accepted it, so acceptance can be
        /// tracked per policy.
        /// </summary>
        private class PolicyAggreement
        {
            /// <summary>
            /// Declared non-null without a value, so every instance must have Policy assigned when
            /// it is created.
            /// </summary>
            public PolicyDto Policy { get; set; } = null!;
            /// <summary>
            /// False when created, so every policy starts unaccepted.
            /// </summary>
            public bool IsAggreed { get; set; }
        }

        /// <summary>
        /// The day the page offers: start times on the hour from OpeningHour, with the work
        /// finished by ClosingHour. Prices marked plus GST get GSTRate on top; the others hold it.
        /// </summary>
        private const int OpeningHour = 8;
        private const int ClosingHour = 18;
        /// <summary>
        /// A plus-GST item priced 100 adds 10.00; an item priced 110 that includes GST holds 110 ×
        /// 0.10 / 1.10 = 10.00.
        /// </summary>
        private const decimal GSTRate = 0.10m;

        [Inject] private IJSRuntime js { get; set; }
        [Inject] private ILocalStorageService _localStorage { get; set; }
        [Inject] private ITokenValidationService _tokenValidationService { get; set; }
        [Inject] private ICustomerAccountService _customerAccountService { get; set; }
        [Inject] private IDepositSettingService _depositSettingService { get; set; }
        [Inject] private IPolicyService _policyService { get; set; }
        [Inject] private IAppointmentScheduleService _appointmentScheduleService { get; set; }
        [Inject] private IBookingService _bookingService { get; set; }
        [Inject] private ICartService _cartService { get; set; }
        [Inject] private IToastService _toastService { get; set; }
        [Inject] private NavigationManager navManager { get; set; }

        private bool isLoading = true;
        private bool isSaving;
        /// <summary>
        /// Null until a start time is picked. submitBooking reads its Value, which throws on null;
        /// the catch there turns that into the error message.
        /// </summary>
        private DateTime? scheduledTime;
        private double totalWorkHours;
        /// <summary>
        /// GST added on top of the plus-GST prices, so it is added to the total.
        /// </summary>
        private decimal excludeGST;
        /// <summary>
        /// GST already inside the other prices; it is shown but never added to the total.
        /// </summary>
        private decimal includeGST;
        private bool hasVehicle;
        private bool enableDepositStep;
        private string validationMessage = "";
        private string savingErrorMessage = "";
        private string nameOnCard = "";
        private string cardNumber = "";
        private string expiry = "";
        private string cvc = "";

        /// <summary>
        /// Created on the first render and reused afterwards, so the JS side always holds the same
        /// reference until Dispose.
        /// </summary>
        private DotNetObjectReference<Schedule>? dotNetRef;

        /// <summary>
        /// It reads Total, so it is only right after Total is set. For example, 100.10 at 15% gives
        /// 15.015, which rounds to 15.02.
        /// </summary>
        private decimal minimumDeposit => toCents(bookingRequest.Total * depositSetting.RequiredDepositPercentage / 100);

        /// <summary>Rounded as the markup's ToString("N") rounds: a half cent up.</summary>
        private static decimal toCents(decimal amount) => Math.Round(amount, 2, MidpointRounding.AwayFromZero);

        protected override async Task OnInitializedAsync()
        {
            // A missing cart gives an empty list, so every sum below is 0.
            cartItems = await _localStorage.GetItemAsync<List<CartItemsDto>>("cart") ?? new List<CartItemsDto>();
            depositSetting = await _depositSettingService.FindDepositSetting() ?? new DepositSettingDto();
            policyAggreements = (await _policyService.GetPolicies() ?? new List<PolicyDto>())
                .Select(x => new PolicyAggreement { Policy = x }).ToList();
            appointmentSchedules = await _appointmentScheduleService.GetFutureAppointmentSchedules() ?? new List<AppointmentScheduleDto>();

            // A missing token gives null, which the null check on the next line handles.
            token = await _localStorage.GetItemAsync<TokenDto>("auth");
            if (token != null && await _tokenValidationService.IsValid(token.AccessToken))
            {
                var id = await _tokenValidationService.GetId(token.AccessToken);
                if (id.HasValue)
                {
                    // If no account is found the empty DTO stays with Id Guid.Empty, so
                    // submitBooking sends the booking with no CustomerId.
                    customerAccount = await _customerAccountService.FindCustomerAccountById(id.Value) ?? new CustomerAccountDto();
                    // The account is personal information itself: the form starts from it.
                    bookingRequest.PersonalInformation = customerAccount;
                }
            }

            totalWorkHours = cartItems.Sum(x => x.Hours);
            excludeGST = toCents(cartItems.Where(x => x.PlusGST).Sum(x => x.Price * GSTRate));
            includeGST = toCents(cartItems.Where(x => !x.PlusGST).Sum(x => x.Price * GSTRate / (1 + GSTRate)));
            // With a plus-GST item of 100 and an inclusive item of 110: excludeGST 10.00,
            // includeGST 10.00, Total 210 + 10 = 220.
            bookingRequest.Total = cartItems.Sum(x => x.Price) + excludeGST;
            // Set after Total, because minimumDeposit reads it.
            bookingRequest.DepositAmount = minimumDeposit;

            // One blank vehicle form to begin with.
            vehicleEditContexs.Add(new EditContext(new VehicleDetailDto()));
            isLoading = false;
        }

        /// <summary>
        /// The address search is attached to the Find Address box whenever the step that holds it
        /// is shown.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            dotNetRef ??= DotNetObjectReference.Create(this);
            // This runs after every render, not just the first, and reuses the single reference.
            await js.InvokeVoidAsync("initAddressSearch", dotNetRef);
        }

        /// <summary>
        /// Null if the page never rendered.
        /// </summary>
        public void Dispose() => dotNetRef?.Dispose();

        /// <summary>
        /// The start times of the day whose span of totalWorkHours ends by closing and overlaps no
        /// appointment.
        /// </summary>
        private List<DateTime> availableTimesOn(DateTime date)
        {
            var times = new List<DateTime>();
            // With hours 8 to 18 and 2.5 work hours, the starts are 8:00 to 15:00, since 16:00
            // would end at 18:30. Over 10 work hours, no start fits.
            for (var start = date.Date.AddHours(OpeningHour); start.AddHours(totalWorkHours) <= date.Date.AddHours(ClosingHour); start = start.AddHours(1))
            {
                var end = start.AddHours(totalWorkHours);
                // The test uses strict bounds, so a span that only touches an appointment is kept.
                // Against 10:00–12:00, starts from 8:00 to 11:00 are dropped and 12:00 is offered.
                if (!appointmentSchedules.Any(x => x.StartTime < end && start < x.EndTime))
                {
                    times.Add(start);
                }
            }
            return times;
        }

        private void generateAvailableTime()
        {
            // Cleared so that a time picked for the previous date is not kept.
            scheduledTime = null;
            availableTimeToDisplay = value.HasValue ? availableTimesOn(value.Value) : new List<DateTime>();
        }

        private void DateRender(DateRenderEventArgs args)
        {
            // Only days from tomorrow on that are still enabled are tested; today, past days and
            // days already disabled are left as they are.
            if (!args.Disabled && args.Date >= DateTime.Today.AddDays(1))
            {
                args.Disabled = availableTimesOn(args.Date).Count == 0;
            }
        }

        private async Task submitBooking()
        {
            validationMessage = "";
            savingErrorMessage = "";
            // Checked only when a deposit is required. With a total of 220 and 25%, any deposit
            // below 55.00 or above 220.00 is refused.
            if (depositSetting.IsRequiredDeposit && (bookingRequest.DepositAmount < minimumDeposit || bookingRequest.DepositAmount > bookingRequest.Total))
            {
                validationMessage = $"The deposit must be between ${minimumDeposit:N2} and ${bookingRequest.Total:N2}.";
                StateHasChanged();
                return;
            }

            isSaving = true;
            try
            {
                vehicleDetails = vehicleEditContexs.Select(x => (VehicleDetailDto)x.Model).ToList();
                bookingRequest.CartItems = cartItems;
                bookingRequest.ScheduledTime = scheduledTime!.Value;
                bookingRequest.VehicleDetails = vehicleDetails;
                bookingRequest.PaymentMethod = paymentMethod;
                // Guid.Empty means no signed-in account was found, so the booking goes without a
                // customer.
                if (customerAccount.Id != Guid.Empty)
                {
                    bookingRequest.CustomerId = customerAccount.Id;
                }
                if (depositSetting.IsRequiredDeposit)
                {
                    // Card details are sent only when a deposit is required.
                    stripePayment = new StripePaymentDto { NameOnCard = nameOnCard, CardNumber = cardNumber, Expiry = expiry, Cvc = cvc };
                    bookingRequest.StripePayment = stripePayment;
                }
                else
                {
                    // This replaces the minimum set at load, so no deposit is charged.
                    bookingRequest.DepositAmount = 0;
                }

                // If this throws, the lines after it are skipped, so the cart stays and the error
                // is shown.
                var response = await _bookingService.SubmitBooking(bookingRequest);
                await _localStorage.RemoveItemAsync("cart");
                // Raised after the stored cart is removed, so listeners read the emptied cart.
                _cartService.RaiseEventOnOnCartChange();
                _toastService.ShowSuccess(response.StatusMessage);
                navManager.NavigateTo("/");
            }
            catch (Exception ex)
            {
                savingErrorMessage = ex.Message;
            }
            // Reached on both success and failure, so the button is released either way.
            isSaving = false;
            StateHasChanged();
        }


    }
}
