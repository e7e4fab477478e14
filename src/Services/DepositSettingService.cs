/*
 * Reads and saves the single deposit setting through the "/api/DepositSetting" endpoint. Saving
 * never throws: every outcome, exceptions included, becomes a GenericResponseDto whose Status is
 * "success" or "error". Callers only need to inspect that object.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Blazored.Toast.Services;

namespace SyneRel.Client.Services
{
    public class DepositSettingService: IDepositSettingService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        private readonly ITokenValidationService _tokenValidationService;
        private readonly IToastService _toastService;
        private readonly NavigationManager navManager;
        private readonly ILoginService _loginService;

        public DepositSettingService(HttpClient httpClient,
            ILocalStorageService localStorage,
            ITokenValidationService tokenValidationService,
            IToastService toastService,
            NavigationManager navManager,
            ILoginService loginService)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _tokenValidationService = tokenValidationService;
            _toastService = toastService;
            this.navManager = navManager;
            _loginService = loginService;
        }

        public async Task<DepositSettingDto> FindDepositSetting()
        {
            // Unlike SaveDepositSetting, this lets GetFromJsonAsync exceptions reach the caller.
            // It may return null for a JSON null body.
            return await _httpClient.GetFromJsonAsync<DepositSettingDto>("/api/DepositSetting");
        }

        public async Task<GenericResponseDto> SaveDepositSetting(DepositSettingDto model)
        {
            GenericResponseDto genericResponse = new GenericResponseDto();
            try
            {
                
                var response = await _httpClient.PostAsJsonAsync<DepositSettingDto>("/api/DepositSetting", model);
                if (response.IsSuccessStatusCode)
                {
                    // The server is expected to answer with a bare JSON boolean. True maps to
                    // success; false maps to the same error message as a failed status. A body
                    // that is not a boolean throws and ends in the catch below.
                    var content = await response.Content.ReadFromJsonAsync<bool>();
                    if (content)
                    {
                        genericResponse.Status = "success";
                        genericResponse.StatusMessage = "Deposit setting was successfully saved.";
                    }
                    else
                    {
                        genericResponse.Status = "error";
                        genericResponse.StatusMessage = "Error saving deposit setting.";
                    }
                }
                else
                {
                    // A non-success status yields the fixed error text, so the status code itself
                    // is not reported to the caller.
                    genericResponse.Status = "error";
                    genericResponse.StatusMessage = "Error saving deposit setting.";
                }
            }
            catch(Exception ex)
            {
                // The exception's own message is returned, so network or deserialization errors
                // surface with the library's text rather than the fixed error message.
                genericResponse.Status = "error";
                genericResponse.StatusMessage = ex.Message;
            }

            return genericResponse;
        }
    }
}
