/*
 * A status string and a message describing an operation's outcome.
 */
namespace SyneRel.Model.Dtos
{
    public class GenericResponseDto
    {
        public string? Status { get; set; }
        public string? StatusMessage { get; set; }
    }
}
