/*
 * Decodes JWT access tokens with JwtSecurityToken to read their expiry and the "accessType",
 * "name" and "id" payload claims; decoding does not check the signature. ValidateAdminToken loads
 * the TokenDto stored under "auth". It navigates to "/" unless that access token is unexpired and
 * its accessType is "admin", and it removes an expired token from storage.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;

namespace SyneRel.Client.Services
{
    public class TokenValidationService : ITokenValidationService
    {
        private readonly NavigationManager _navManager;
        private readonly ILocalStorageService _localStorage;
        private readonly ILoginService _loginService;

        public TokenValidationService(NavigationManager navManager, ILocalStorageService localStorage, ILoginService loginService)
        {
            _localStorage = localStorage;
            _navManager = navManager;
            _loginService = loginService;
        }

        public async Task<bool> IsValid(string token)
        {
            JwtSecurityToken jsonToken;
            try
            {
                // The constructor throws on text that is not a well-formed JWT, and the catch
                // returns false instead of passing the exception on.
                jsonToken = new JwtSecurityToken(token);
            }
            catch (Exception ex)
            {
                return false;
            }
            // ValidTo comes from the exp claim in UTC; a token without exp gives DateTime.MinValue
            // and so counts as invalid.
            return (jsonToken.ValidTo > DateTime.UtcNow ? true : false);
        }

        public async Task<string> GetAccessType(string token)
        {
            JwtSecurityToken jsonToken;
            try
            {
                jsonToken = new JwtSecurityToken(token);
            }
            catch (Exception)
            {
                return "";
            }
            // A malformed token gives an empty string, but a well-formed token without the claim
            // makes the indexer throw KeyNotFoundException, which is outside the try.
            return jsonToken.Payload["accessType"].ToString();
        }

        //un access token tiene el nombre del usuario loguedo en el claimsIdentity
        public async Task<string> GetUsername(string token)
        {
            JwtSecurityToken jsonToken;
            try
            {
                jsonToken = new JwtSecurityToken(token);
            }
            catch (Exception)
            {
                return "";
            }
            return jsonToken.Payload["name"].ToString();
        }

        public async Task<Guid?> GetId(string token)
        {
            JwtSecurityToken jsonToken;
            try
            {
                jsonToken = new JwtSecurityToken(token);
            }
            catch (Exception)
            {
                return null;
            }
            // Guid.Parse throws FormatException when the claim is not a GUID string.
            return Guid.Parse(jsonToken.Payload["id"].ToString());
        }

        public async Task ValidateAdminToken()
        {
            try
            {
                var tokenModel = await _localStorage.GetItemAsync<TokenDto>("auth");
                if (tokenModel != null)
                {
                    var jsonToken = new JwtSecurityToken(tokenModel.AccessToken);

                    //Verificar la fecha de expiracion
                    if (jsonToken.ValidTo <= DateTime.UtcNow)
                    {
                        // With the expired token removed, later checks find no stored token and
                        // also send the user to "/".
                        await _localStorage.RemoveItemAsync("auth");
                        _navManager.NavigateTo($"/", false, false);
                    }
                    else
                    {
                        //Verificar si es un administrador                   
                        if (jsonToken.Payload["accessType"].ToString() != "admin")
                        {
                            // A non-admin keeps its stored token; only the page changes.
                            _navManager.NavigateTo($"/", false, false);
                        }
                    }
                }
                else
                {
                    _navManager.NavigateTo($"/", false, false);
                }

            }
            catch (Exception)
            {
                // Any failure, such as an undecodable token or a missing accessType claim, is
                // handled the same way as a user who is not an admin.
                _navManager.NavigateTo($"/", false, false);
            }
        }
    }
}
