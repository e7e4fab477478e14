/*
 * One vehicle on a booking. All five fields are [Required], and Year is a nullable int, so a
 * missing year fails validation instead of defaulting to zero.
 */
using System.ComponentModel.DataAnnotations;

namespace SyneRel.Model.Dtos
{
    public class VehicleDetailDto
    {
        [Required]
        public string? Make { get; set; }
        [Required]
        public string? Model { get; set; }
        [Required]
        public string? Color { get; set; }
        [Required]
        public int? Year { get; set; }
        [Required]
        public string? Condition { get; set; }
    }
}
