/*
 * Status and message returned by a password change.
 */
namespace SyneRel.Model.Dtos
{
    public class ChangePasswordResponseDto
    {
        public string? Status { get; set; }
        public string? StatusMessage { get; set; }
    }
}
