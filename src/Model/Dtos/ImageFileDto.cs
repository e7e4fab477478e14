/*
 * An uploaded file: its bytes as base64, content type and file name.
 */
namespace SyneRel.Model.Dtos
{
    public class ImageFileDto
    {
        public string? base64data { get; set; }
        public string? contentType { get; set; }
        public string? fileName { get; set; }
    }
}
