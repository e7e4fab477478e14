/*
 * A service package with two image paths, a detail text and a sequence number; Index and the admin
 * pages list these.
 */
namespace SyneRel.Model.Dtos
{
    public class ServicePackageDto
    {
        public int Id { get; set; }
        public string? Name { get; set; }
        public string? ImagePath1 { get; set; }
        public string? ImagePath2 { get; set; }
        public string? Detail { get; set; }
        public int Sequence { get; set; }
    }
}
