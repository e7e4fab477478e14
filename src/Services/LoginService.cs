/*
 * Wraps the server's token endpoints. Login and RefreshToken post to the API and save the returned
 * TokenDto under the local-storage key "auth". RefreshToken later reads that entry back, and
 * TokenValidationService.ValidateAdminToken inspects it, so a login must have stored a token
 * before a refresh has anything to send. The two forgot-password calls leave storage alone and
 * return failures as values instead of throwing.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Blazored.LocalStorage;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace SyneRel.Client.Services
{
    public class LoginService : ILoginService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;

        public LoginService(HttpClient httpClient, ILocalStorageService localStorage)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
        }

        public async Task<TokenDto> Login(LoginRequestDto model)
        {
            var response = await _httpClient.PostAsJsonAsync("/api/Token/login", model);

            // A non-success status returns null and keeps any token stored earlier; network
            // failures are not caught and reach the caller.
            if (response.IsSuccessStatusCode)
            {
                var token = await response.Content.ReadFromJsonAsync<TokenDto>();
                if (token != null)
                {
                    await _localStorage.SetItemAsync("auth", token);
                }

                return token;
            }
            else
            {
                return null;
            }
        }

        public async Task<TokenDto> RefreshToken()
        {

            // The whole stored TokenDto is sent back to the server as the refresh request body.
            var tokenModelOriginal = await _localStorage.GetItemAsync<TokenDto>("auth");
            var response = await _httpClient.PostAsJsonAsync("/api/Token/refresh", tokenModelOriginal);

            if (response.IsSuccessStatusCode)
            {
                var token = await response.Content.ReadFromJsonAsync<TokenDto>();
                if (token != null)
                {
                    // Overwrites the old pair so that later reads of "auth" see the refreshed
                    // tokens.
                    await _localStorage.SetItemAsync("auth", token);
                }

                return token;
            }
            else
            {
                return null;
            }
        }

        public async Task<GenericResponseDto> ForgotPasswordRequest(ForgotPasswordRequestDto model)
        {
            var resp = new GenericResponseDto();

            try
            {
                // The status code is not checked here, so an error body is still read as
                // GenericResponseDto. A transport or JSON failure goes to the catch, which returns
                // Status "error" with the exception text.
                var response = await _httpClient.PostAsJsonAsync("/api/Token/forgot-password", model);
                resp = await response.Content.ReadFromJsonAsync<GenericResponseDto>();
            }
            catch (Exception ex)
            {
                resp.Status = "error";
                resp.StatusMessage = ex.Message;
            }

            return resp;
        }

        public async Task<ForgotPasswordReqDto> ValidateForgotPasswordRequest(Guid Id)
        {
            try
            {
                // GetFromJsonAsync throws on a non-success status, so that case returns null like
                // any other failure.
                return await _httpClient.GetFromJsonAsync<ForgotPasswordReqDto>($"/api/Token/forgot-password/{Id}");
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
