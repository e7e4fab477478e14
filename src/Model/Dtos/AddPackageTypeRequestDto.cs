/*
 * Fields for creating a package type under a service package; EditPackageTypeRequestDto adds the
 * Id.
 */
namespace SyneRel.Model.Dtos
{
    public class AddPackageTypeRequestDto
    {
        public int ServicePackageId { get; set; }
        public string? Name { get; set; }
    }
}
