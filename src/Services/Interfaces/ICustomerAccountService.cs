/*
 * Registers, finds, updates and lists customer accounts. It changes a password in three ways: by
 * the customer, by an admin, or by a reset after a forgot-password request.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface ICustomerAccountService
    {
        Task<CustomerAccountDto> AddCustomerAccount(CustomerRegistrationRequestDto model);
        Task<CustomerAccountDto> FindCustomerAccountById(Guid Id);
        Task<CustomerAccountDto> UpdateCustomerAccount(UpdateCustomerInfoRequestDto model);
        Task<ChangePasswordResponseDto> ChangePassword(ChangePasswordRequestDto model);
        Task<List<CustomerAccountDto>> GetCustomerAccounts();
        Task<ChangePasswordResponseDto> AdminChangePassword(AdminChangePasswordRequestDto model);
        Task<GenericResponseDto> ResetPassword(ForgotPasswordResetDto model);
    }
}
