/*
 * An account's personal information together with its id.
 */
namespace SyneRel.Model.Dtos
{
    public class CustomerAccountDto : PersonalInformationDto
    {
        public Guid Id { get; set; }
    }
}
