/*
 * Reads and saves the email template; saving returns whether it succeeded.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface IEmailTemplateService
    {
        Task<EmailTemplateDto> GetEmailTemplate();
        Task<bool> UpdateEmailTemplate(EmailTemplateDto model);
    }
}
