/*
 * The email address that a password reset is requested for.
 */
namespace SyneRel.Model.Dtos
{
    public class ForgotPasswordRequestDto
    {
        public string? Email { get; set; }
    }
}
