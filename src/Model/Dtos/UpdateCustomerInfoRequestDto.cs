/*
 * Personal information plus the account Id; MyAccount's details form binds to it.
 */
namespace SyneRel.Model.Dtos
{
    public class UpdateCustomerInfoRequestDto : PersonalInformationDto
    {
        public Guid Id { get; set; }
    }
}
