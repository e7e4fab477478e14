/*
 * Holds the body text of an email template.
 */
namespace SyneRel.Model.Dtos
{
    public class EmailTemplateDto
    {
        public string? Body { get; set; }
    }
}
