/*
 * Service fields; EditServiceModal fills it from a ServiceDto, Id included, and sends it as an
 * update.
 */
namespace SyneRel.Model.Dtos
{
    public class AddServiceRequestDto
    {
        public int Id { get; set; }
        public int ServicePackageId { get; set; }
        public int? PackageTypeId { get; set; }
        public string? Name { get; set; }
        public string? Details { get; set; }
    }
}
