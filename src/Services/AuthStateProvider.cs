using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;
using Blazored.LocalStorage;

namespace SyneRel.Client.Services
{
    /// <summary>
    /// The sign-in state from the "auth" token in local storage: a valid token gives a user named by
    /// its "name" claim in the role of its "accessType", anything else an anonymous user. Each call
    /// notifies the state it finds, so asking again after a login or logout updates the page.
    /// </summary>
    public class AuthStateProvider : AuthenticationStateProvider
    {
        private readonly ILocalStorageService _localStorage;
        private readonly ITokenValidationService _tokenValidationService;

        public AuthStateProvider(ILocalStorageService localStorage, ITokenValidationService tokenValidationService)
        {
            _localStorage = localStorage;
            _tokenValidationService = tokenValidationService;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var identity = new ClaimsIdentity();
            var token = await _localStorage.GetItemAsync<TokenDto>("auth");
            if (token != null && await _tokenValidationService.IsValid(token.AccessToken))
            {
                identity = new ClaimsIdentity(new[]
                {
                    new Claim(ClaimTypes.Name, await _tokenValidationService.GetUsername(token.AccessToken)),
                    new Claim(ClaimTypes.Role, await _tokenValidationService.GetAccessType(token.AccessToken)),
                }, "jwt");
            }
            var state = new AuthenticationState(new ClaimsPrincipal(identity));
            NotifyAuthenticationStateChanged(Task.FromResult(state));
            return state;
        }
    }
}
