/*
 * A package type of a service package with its services nested; Index and PackageTypes load these
 * by package id.
 */
namespace SyneRel.Model.Dtos
{
    public class PackageTypeDto
    {
        public int Id { get; set; }
        public int ServicePackageId { get; set; }
        public string? Name { get; set; }
        public List<ServiceDto> Services { get; set; } = new();
    }
}
