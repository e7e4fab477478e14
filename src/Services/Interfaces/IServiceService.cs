/*
 * Adds, updates and finds services, and lists a package's services either without a package type
 * or under a given one. Adding and updating share one request type.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface IServiceService
    {
        event Action OnSuccessSaving;
        void RaiseEventOnSuccessSaving();
        Task<ServiceDto> AddService(AddServiceRequestDto model);
        Task<ServiceDto> UpdateService(AddServiceRequestDto model);
        Task<ServiceDto> FindServiceById(int Id);
        Task<List<ServiceDto>> GetServicesByServicePackageIdWithoutPackage(int ServicePackageId);
        Task<List<ServiceDto>> GetServicesByServicePackageIdAndPackageTypeId(int ServicePackageId, int PackageTypeId);
    }
}
