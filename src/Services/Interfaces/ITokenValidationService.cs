/*
 * Checks whether an access token is valid and reads its access type, username and id from it.
 */
namespace SyneRel.Client.Services.Interfaces
{
    public interface ITokenValidationService
    {
        Task<bool> IsValid(string token);
        Task<string> GetAccessType(string token);
        Task<string> GetUsername(string token);
        Task<Guid?> GetId(string token);
        Task ValidateAdminToken();
    }
}
