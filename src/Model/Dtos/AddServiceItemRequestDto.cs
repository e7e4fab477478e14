/*
 * Form model of the item modals: AddServiceItemModal sets ServiceId just before saving, and Image
 * carries a newly picked picture as base64.
 */
namespace SyneRel.Model.Dtos
{
    public class AddServiceItemRequestDto
    {
        public int ServiceId { get; set; }
        public string? Name { get; set; }
        public ImageFileDto? Image { get; set; }
        public bool IsPriceRange { get; set; }
        public decimal Price { get; set; }
        public decimal PriceFrom { get; set; }
        public decimal PriceTo { get; set; }
        public bool PlusGST { get; set; }
        public double WorkHours { get; set; }
    }
}
