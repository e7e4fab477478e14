/*
 * Reads and saves the single deposit setting; saving answers with a status.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface IDepositSettingService
    {
        Task<DepositSettingDto> FindDepositSetting();
        Task<GenericResponseDto> SaveDepositSetting(DepositSettingDto model);
    }
}
