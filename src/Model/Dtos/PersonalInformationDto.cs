/*
 * Contact and address details that several account and booking DTOs derive from. Every property is
 * [Required], so validation fails on any null or empty string, and Email must also pass the email
 * address check.
 */
using System.ComponentModel.DataAnnotations;

namespace SyneRel.Model.Dtos
{
    public class PersonalInformationDto
    {
        [Required]
        public string? FirstName { get; set; }
        [Required]
        public string? LastName { get; set; }
        [Required, EmailAddress]
        public string? Email { get; set; }
        [Required]
        public string? MobileNumber { get; set; }
        [Required]
        public string? Address { get; set; }
        [Required]
        public string? City { get; set; }
        [Required]
        public string? State { get; set; }
        [Required]
        public string? PostalCode { get; set; }
        [Required]
        public string? Country { get; set; }
    }
}
