/*
 * Password change from MyAccount, sent with the current password and the new one.
 */
namespace SyneRel.Model.Dtos
{
    public class ChangePasswordRequestDto
    {
        public Guid Id { get; set; }
        public string? CurrentPassword { get; set; }
        public string? NewPassword { get; set; }
    }
}
