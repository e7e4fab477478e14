/*
 * A password reset request by email, with its id and expiry time.
 */
namespace SyneRel.Model.Dtos
{
    public class ForgotPasswordReqDto
    {
        public Guid Id { get; set; }
        public string? Email { get; set; }
        public DateTime ExpiryDate { get; set; }
    }
}
