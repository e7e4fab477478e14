/*
 * A policy's id, title and detail; PolicyModal treats Id zero as new.
 */
namespace SyneRel.Model.Dtos
{
    public class PolicyDto
    {
        public int Id { get; set; }
        public string? Title { get; set; }
        public string? Detail { get; set; }
    }
}
