/*
 * New password that an admin sets for an account by id.
 */
namespace SyneRel.Model.Dtos
{
    public class AdminChangePasswordRequestDto
    {
        public Guid Id { get; set; }
        public string? NewPassword { get; set; }
    }
}
