/*
 * Package type fields plus the Id of the one to change.
 */
namespace SyneRel.Model.Dtos
{
    public class EditPackageTypeRequestDto : AddPackageTypeRequestDto
    {
        public int Id { get; set; }
    }
}
