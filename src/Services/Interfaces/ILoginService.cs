/*
 * Gets tokens by login or refresh, starts a forgot-password request, and looks one up by its id.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface ILoginService
    {
        Task<TokenDto> Login(LoginRequestDto model);
        Task<TokenDto> RefreshToken();
        Task<GenericResponseDto> ForgotPasswordRequest(ForgotPasswordRequestDto model);
        Task<ForgotPasswordReqDto> ValidateForgotPasswordRequest(Guid Id);
    }
}
