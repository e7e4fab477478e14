/*
 * Fields for creating a service package: Image1 and Image2 carry uploaded files, while ImagePath1
 * and ImagePath2 hold stored paths.
 */
namespace SyneRel.Model.Dtos
{
    public class AddServicePackageRequestDto
    {
        public string? Name { get; set; }
        public ImageFileDto? Image1 { get; set; }
        public ImageFileDto? Image2 { get; set; }
        public string? ImagePath1 { get; set; }
        public string? ImagePath2 { get; set; }
        public string? Detail { get; set; }
        public int Sequence { get; set; }
    }
}
