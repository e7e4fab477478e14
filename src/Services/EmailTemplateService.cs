/*
 * Fetches and updates the email template through "api/EmailTemplate". Every failure is shown as an
 * error toast and then rethrown, so callers get both a visible message and the exception.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using System.Net.Http.Json;
using Blazored.Toast.Services;

namespace SyneRel.Client.Services
{
    public class EmailTemplateService: IEmailTemplateService
    {
        private readonly HttpClient _httpClient;
        private readonly IToastService _toastService;

        public EmailTemplateService(HttpClient httpClient,
            IToastService toastService)
        {
            _httpClient = httpClient;
            _toastService = toastService;
        }

        public async Task<EmailTemplateDto> GetEmailTemplate()
        {
            try
            {
                return await _httpClient.GetFromJsonAsync<EmailTemplateDto>("api/EmailTemplate");
            }
            catch(Exception ex)
            {
                _toastService.ShowError(ex.Message);
                throw ex;
            }
        }

        public async Task<bool> UpdateEmailTemplate(EmailTemplateDto model)
        {
            try
            {
                var response = await _httpClient.PutAsJsonAsync("api/EmailTemplate", model);

                if (response.IsSuccessStatusCode)
                {

                    return await response.Content.ReadFromJsonAsync<bool>();
                }
                else
                {
                    // A non-success status becomes an exception whose message is the
                    // HttpStatusCode name, for example "BadRequest" for 400. That name is then
                    // what the toast below shows.
                    throw new Exception($"{response.StatusCode}");
                }
            }
            catch (Exception ex)
            {
                _toastService.ShowError(ex.Message);
                throw ex;
            }
        }
    }
}
