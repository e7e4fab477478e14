/*
 * Client-side calls for package types. Reads use GetFromJsonAsync, while writes post or put a
 * request DTO and return the server's PackageTypeDto, throwing when the status is not a success. A
 * bool-carrying event lets a component that saved a package type notify the components subscribed
 * to this instance.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Blazored.LocalStorage;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace SyneRel.Client.Services
{
    public class PackageTypeService : IPackageTypeService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        private readonly ILoginService _loginService;

        public PackageTypeService(HttpClient httpClient, ILocalStorageService localStorage, ILoginService loginService)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _loginService = loginService;
        }

        public event Action<bool> OnSuccessSaving;

        /// <summary>
        /// Calls each subscriber synchronously with the given flag; the null check keeps a call
        /// with no subscribers from throwing.
        /// </summary>
        public void RaiseEventOnSuccessSaving(bool successSaving)
        {
            if(OnSuccessSaving != null)
            {
                OnSuccessSaving(successSaving);
            }
        }

        public async Task<List<PackageTypeDto>> GetPackageTypesByServicePackageId(int ServicePackageId)
        {
            // Paths are relative, so they resolve against the HttpClient's base address; a
            // non-success status throws HttpRequestException instead of returning null.
            return await _httpClient.GetFromJsonAsync<List<PackageTypeDto>>($"api/PackageType/list/{ServicePackageId}");
        }

        public async Task<PackageTypeDto> FindPackageTypeById(int Id)
        {
            return await _httpClient.GetFromJsonAsync<PackageTypeDto>($"api/PackageType/{Id}");
        }

        public async Task<PackageTypeDto> FindPackageTypeByIdWithChilds(int Id)
        {
            // Differs from FindPackageTypeById only in the route; both deserialize into
            // PackageTypeDto.
            return await _httpClient.GetFromJsonAsync<PackageTypeDto>($"api/PackageType/package-type/{Id}");
        }

        public async Task<PackageTypeDto> AddPackageType(AddPackageTypeRequestDto model)
        {
            var response = await _httpClient.PostAsJsonAsync($"api/PackageType", model);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<PackageTypeDto>();
            }
            else
            {
                // The exception message is only the status name, so a 400 response gives
                // "BadRequest" and the response body is not passed on.
                throw new Exception(response.StatusCode.ToString());
            }
        }

        public async Task<PackageTypeDto> UpdatePackageType(EditPackageTypeRequestDto model)
        {
            var response = await _httpClient.PutAsJsonAsync($"api/PackageType", model);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<PackageTypeDto>();
            }
            else
            {
                // Same flow as AddPackageType but with PUT; the URL carries no id, so the model
                // has to identify the package type.
                throw new Exception(response.StatusCode.ToString());
            }
        }
    }
}
