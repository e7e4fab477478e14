/*
 * Lists, finds, adds and updates service packages. A save's outcome reaches OnSuccessSaving
 * subscribers as a bool through RaiseEventOnSuccessSaving, the same pattern as
 * IPackageTypeService.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface IServicePackageService
    {
        event Action<bool> OnSuccessSaving;
        void RaiseEventOnSuccessSaving(bool successSaving);
        Task<List<ServicePackageDto>> GetServicePackages();
        Task<ServicePackageDto> FindServicePackageById(int Id);
        Task<ServicePackageDto> AddServicePackages(AddServicePackageRequestDto model);
        Task<ServicePackageDto> UpdateServicePackages(EditServicePackageRequestDto model);
    }
}
