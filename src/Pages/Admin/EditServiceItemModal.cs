/*
 * The editing variant of the shared item form. When the cascaded item id changes to a non-zero
 * value, it fetches the item, copies its fields into an EditServiceItemRequestDto and keeps the
 * image path for display. The image itself is not copied, so Image stays null unless a new file is
 * picked. Saving sends the model as an update and shows the returned image path.
 */
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>Edits the item whose id ServiceList cascades.</summary>
    public class EditServiceItemModal : ServiceItemModal
    {
        [CascadingParameter]
        public int serviceItemId { get; set; }

        private int loadedId;

        protected override string modalId => "modal-service-item-edit";
        protected override string title => "Edit Item";

        protected override async Task OnParametersSetAsync()
        {
            // Zero means no item is chosen yet, and loadedId stops a re-render with the same id
            // from overwriting edits in progress.
            if (serviceItemId != 0 && serviceItemId != loadedId)
            {
                loadedId = serviceItemId;
                var item = await _serviceItemService.FindServiceItemById(serviceItemId);
                imagePath = item.ImagePath;
                model = new EditServiceItemRequestDto
                {
                    Id = item.Id,
                    ServiceId = item.ServiceId,
                    Name = item.Name,
                    IsPriceRange = item.IsPriceRange,
                    Price = item.Price,
                    PriceFrom = item.PriceFrom,
                    PriceTo = item.PriceTo,
                    PlusGST = item.PlusGST,
                    WorkHours = item.WorkHours,
                };
            }
        }

        protected override async Task Save()
        {
            // An item must be loaded first, because only then is model an
            // EditServiceItemRequestDto. Otherwise the cast throws InvalidCastException, which the
            // base's OnSave shows as the error message.
            var item = await _serviceItemService.UpdateServiceItem((EditServiceItemRequestDto)model);
            imagePath = item.ImagePath;
        }
    }
}
