/*
 * Adds, finds by id and updates service items, each call returning the item as a ServiceItemDto.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface IServiceItemService
    {
        Task<ServiceItemDto> AddServiceItem(AddServiceItemRequestDto model);
        Task<ServiceItemDto> FindServiceItemById(int Id);
        Task<ServiceItemDto> UpdateServiceItem(EditServiceItemRequestDto model);
    }
}
