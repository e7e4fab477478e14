/*
 * Lists a service package's package types, finds one by id through FindPackageTypeById or
 * FindPackageTypeByIdWithChilds, and adds or updates one. RaiseEventOnSuccessSaving passes a
 * save's outcome to OnSuccessSaving subscribers.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface IPackageTypeService
    {
        event Action<bool> OnSuccessSaving;
        void RaiseEventOnSuccessSaving(bool successSaving);
        Task<List<PackageTypeDto>> GetPackageTypesByServicePackageId(int ServicePackageId);
        Task<PackageTypeDto> FindPackageTypeById(int Id);
        Task<PackageTypeDto> FindPackageTypeByIdWithChilds(int Id);
        Task<PackageTypeDto> AddPackageType(AddPackageTypeRequestDto model);
        Task<PackageTypeDto> UpdatePackageType(EditPackageTypeRequestDto model);
    }
}
