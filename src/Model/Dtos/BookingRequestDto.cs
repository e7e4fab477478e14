/*
 * Everything a booking submits: cart lines, vehicles, personal details, scheduled time, totals and
 * payment choice. The two lists and PersonalInformation start non-null, so a freshly created
 * request has an empty cart rather than null.
 */
namespace SyneRel.Model.Dtos
{
    public class BookingRequestDto
    {
        public Guid? CustomerId { get; set; }
        public List<CartItemsDto> CartItems { get; set; } = new();
        public DateTime ScheduledTime { get; set; }
        public List<VehicleDetailDto> VehicleDetails { get; set; } = new();
        public PersonalInformationDto PersonalInformation { get; set; } = new();
        public string? Notes { get; set; }
        public decimal Total { get; set; }
        public decimal DepositAmount { get; set; }
        public string? PaymentMethod { get; set; }
        public StripePaymentDto? StripePayment { get; set; }
    }
}
