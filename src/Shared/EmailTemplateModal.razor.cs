/*
 * Loads the email template when the component starts and saves it on request, toasting success or
 * failure from the bool the save returns. An exception from either call is caught and dropped,
 * which leaves model as it was.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Blazored.Toast.Services;

namespace SyneRel.Client.Shared
{
    /// <summary>
    /// The email message's body in the rich text editor. The service itself toasts its errors.
    /// </summary>
    public partial class EmailTemplateModal : ComponentBase
    {
        private EmailTemplateDto model = new EmailTemplateDto();
        private bool isSaving;

        [Inject]
        private IEmailTemplateService _emailTemplateService { get; set; }
        [Inject]
        private IToastService _toastService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // A null answer falls back to an empty template, so the editor always has a model
                // to bind to.
                model = await _emailTemplateService.GetEmailTemplate() ?? new EmailTemplateDto();
            }
            catch (Exception)
            {
            }
        }

        protected async Task OnSave()
        {
            isSaving = true;
            try
            {
                if (await _emailTemplateService.UpdateEmailTemplate(model))
                {
                    _toastService.ShowSuccess("Email message was successfully saved.");
                }
                else
                {
                    _toastService.ShowError("Error saving email message.");
                }
            }
            catch (Exception)
            {
            }
            // This line is reached after a caught exception too, so isSaving is cleared whether
            // the save succeeded, failed or threw.
            isSaving = false;
        }
    }
}
