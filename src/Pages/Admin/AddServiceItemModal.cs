/*
 * The adding variant of the shared item form supplies its own modal id and title, and on save
 * stamps the cascaded service id onto the model before the add call.
 */
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>Adds an item to the service whose id ServiceList cascades.</summary>
    public class AddServiceItemModal : ServiceItemModal
    {
        [CascadingParameter]
        public int serviceId { get; set; }

        protected override string modalId => "modal-service-item-add";
        protected override string title => "Add Item";

        protected override async Task Save()
        {
            model.ServiceId = serviceId;
            await _serviceItemService.AddServiceItem(model);
            // A fresh model empties the form, so reopening the modal starts blank; the base then
            // reloads the list and closes the modal.
            model = new AddServiceItemRequestDto();
        }
    }
}
