using SyneRel.Model.Dtos;
using SyneRel.Model.Service;
using SyneRel.Model.Util;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Radzen.Blazor;
using System.Net.Http.Json;

namespace SyneRel.Client.Pages
{
    [Route("/booking")]
    public partial class Schedule
    {
        private TokenDto token = new TokenDto();
        private List<CartItemsDto> cartItems = new List<CartItemsDto>();
        private List<AppointmentScheduleDto> appointmentSchedules = new List<AppointmentScheduleDto>();
        /// <summary>
        /// Nullable so the picker can hold no date; it starts at the current local time.
        /// </summary>
        private DateTime? value = DateTime.Now;
        private List<DateTime> disabledDates = new List<DateTime>();
        private List<AvailableTimeDto> availableDatesWithAppointments = new List<AvailableTimeDto>();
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
            public bool IsAggreed { get; set; }
        }


    }
}
