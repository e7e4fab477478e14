/*
 * Wraps the customer account endpoints: registration, lookup, profile update, password changes and
 * resets, and the account list. Most calls post or fetch JSON directly. GetCustomerAccounts first
 * loads the stored "auth" token from local storage, refreshes it through the login service when
 * the validation service rejects it, and sends a bearer header only after that check. When no
 * usable token remains, it warns the user with a toast and navigates to the root page instead of
 * calling the API.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using System.Net.Http.Headers;
using Blazored.LocalStorage;
using Blazored.Toast.Services;

namespace SyneRel.Client.Services
{
    public class CustomerAccountService: ICustomerAccountService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        private readonly ITokenValidationService _tokenValidationService;
        private readonly ILoginService _loginService;
        private readonly NavigationManager navManager;
        private readonly IToastService _toastService;


        public CustomerAccountService(HttpClient httpClient, 
            ILocalStorageService localStorage,
            ITokenValidationService tokenValidationService,
            ILoginService loginService,
            NavigationManager navManager,
            IToastService toastService)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _tokenValidationService = tokenValidationService;
            _loginService = loginService;
            this.navManager = navManager;
            _toastService = toastService;
        }
        /// <summary>
        /// Returns null rather than throwing when the server answers with a non-success status, so
        /// callers must null-check the result; UpdateCustomerAccount behaves the same way.
        /// </summary>
        public async Task<CustomerAccountDto> AddCustomerAccount(CustomerRegistrationRequestDto model)
        {
            var response = await _httpClient.PostAsJsonAsync<CustomerRegistrationRequestDto>("/api/CustomerAccount", model);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<CustomerAccountDto>();
            }
            return null;
        }

        public async Task<CustomerAccountDto> FindCustomerAccountById(Guid Id)
        {
            return await _httpClient.GetFromJsonAsync<CustomerAccountDto>($"/api/CustomerAccount/{Id}");
        }

        public async Task<CustomerAccountDto> UpdateCustomerAccount(UpdateCustomerInfoRequestDto model)
        {
            var response = await _httpClient.PutAsJsonAsync<UpdateCustomerInfoRequestDto>("/api/CustomerAccount", model);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<CustomerAccountDto>();
            }
            return null;
        }

        /// <summary>
        /// The body is read whatever the status code, so the server's error responses must also
        /// carry the ChangePasswordResponseDto shape. A non-JSON error body makes ReadFromJsonAsync
        /// throw.
        /// </summary>
        public async Task<ChangePasswordResponseDto> ChangePassword(ChangePasswordRequestDto model)
        {
            var response = await _httpClient.PutAsJsonAsync<ChangePasswordRequestDto>("/api/CustomerAccount/change-password", model);
            return await response.Content.ReadFromJsonAsync<ChangePasswordResponseDto>();
        }

        public async Task<List<CustomerAccountDto>> GetCustomerAccounts()
        {
            // A missing token and a failed refresh lead to the same warning and redirect, and both
            // return null instead of a list.
            var token = await _localStorage.GetItemAsync<TokenDto>("auth");
            if (token != null)
            {
                var isValidToken = await _tokenValidationService.IsValid(token.AccessToken);
                if (!isValidToken)
                {
                    // When the refresh returns a token, that token's access token is the one
                    // placed in the header below.
                    token = await _loginService.RefreshToken();
                    if (token is null)
                    {
                        _toastService.ShowWarning("Your session token has expired. Please login again.");
                        // With forceLoad false and replace false, this is a client-side navigation
                        // that adds a history entry.
                        navManager.NavigateTo("/", false, false);
                        return null;
                    }
                }
            }
            else
            {
                _toastService.ShowWarning("Your session token has expired. Please login again.");
                navManager.NavigateTo("/", false, false);
                return null;
            }

            // Setting DefaultRequestHeaders changes the HttpClient instance itself, so this bearer
            // header also goes out with later requests made through the same client.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token.AccessToken);
            return await _httpClient.GetFromJsonAsync<List<CustomerAccountDto>>("/api/CustomerAccount");
        }

        /// <summary>
        /// Like ChangePassword, this reads the response body regardless of status, so error
        /// responses need the same JSON shape.
        /// </summary>
        public async Task<ChangePasswordResponseDto> AdminChangePassword(AdminChangePasswordRequestDto model)
        {
            var response = await _httpClient.PutAsJsonAsync<AdminChangePasswordRequestDto>("/api/CustomerAccount/admin-change-password", model);
            return await response.Content.ReadFromJsonAsync<ChangePasswordResponseDto>();
        }

        public async Task<GenericResponseDto> ResetPassword(ForgotPasswordResetDto model)
        {
            // The reset result is likewise read without checking the status code first.
            var response = await _httpClient.PutAsJsonAsync<ForgotPasswordResetDto>("/api/CustomerAccount/reset-password", model);
            return await response.Content.ReadFromJsonAsync<GenericResponseDto>();
        }

        
    }
}
