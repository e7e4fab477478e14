/*
 * Card holder name, number, expiry and CVC sent with a booking request.
 */
namespace SyneRel.Model.Dtos
{
    public class StripePaymentDto
    {
        public string? NameOnCard { get; set; }
        public string? CardNumber { get; set; }
        public string? Expiry { get; set; }
        public string? Cvc { get; set; }
    }
}
