/*
 * Item fields plus Id; EditServiceItemModal fills its model with this type.
 */
namespace SyneRel.Model.Dtos
{
    public class EditServiceItemRequestDto : AddServiceItemRequestDto
    {
        public int Id { get; set; }
    }
}
