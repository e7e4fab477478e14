/*
 * Service package fields plus the Id of the package to update.
 */
namespace SyneRel.Model.Dtos
{
    public class EditServicePackageRequestDto : AddServicePackageRequestDto
    {
        public int Id { get; set; }
    }
}
