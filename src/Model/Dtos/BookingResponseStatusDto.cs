/*
 * Status and message describing the outcome of a booking attempt.
 */
namespace SyneRel.Model.Dtos
{
    public class BookingResponseStatusDto
    {
        public string? Status { get; set; }
        public string? StatusMessage { get; set; }
    }
}
