/*
 * Personal information plus the password for a new account.
 */
namespace SyneRel.Model.Dtos
{
    public class CustomerRegistrationRequestDto : PersonalInformationDto
    {
        public string? Password { get; set; }
    }
}
