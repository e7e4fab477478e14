/*
 * Email and password sent when signing in.
 */
namespace SyneRel.Model.Dtos
{
    public class LoginRequestDto
    {
        public string? Email { get; set; }
        public string? Password { get; set; }
    }
}
