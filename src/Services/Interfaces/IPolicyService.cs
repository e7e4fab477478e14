/*
 * Adds, lists, finds and updates policies. RaiseEventOnSuccessSaving fires OnSuccessSaving so
 * other components can react to a save.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface IPolicyService
    {
        event Action OnSuccessSaving;
        void RaiseEventOnSuccessSaving();
        Task<PolicyDto> AddPolicy(PolicyDto model);
        Task<List<PolicyDto>> GetPolicies();
        Task<PolicyDto> FindPolicyById(int Id);
        Task<bool> UpdatePolicy(PolicyDto model);
    }
}
