/*
 * A new password together with the Id it applies to.
 */
namespace SyneRel.Model.Dtos
{
    public class ForgotPasswordResetDto
    {
        public Guid Id { get; set; }
        public string? NewPassword { get; set; }
    }
}
