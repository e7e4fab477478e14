/*
 * Client calls for service packages: a list read and a by-id read through GetFromJsonAsync, plus
 * create and update calls that return the saved ServicePackageDto or throw on a failed status.
 * Callers raise OnSuccessSaving through RaiseEventOnSuccessSaving to pass a bool to the
 * subscribers, so the service also works as a notification point between components that hold the
 * same instance.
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
    public class ServicePackageService : IServicePackageService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        private readonly ILoginService _loginService;

        public ServicePackageService(HttpClient httpClient, ILocalStorageService localStorage, ILoginService loginService)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _loginService = loginService;
        }

        public event Action<bool> OnSuccessSaving;

        /// <summary>
        /// Runs the subscribers in subscription order on the calling thread; with none attached it
        /// does nothing.
        /// </summary>
        public void RaiseEventOnSuccessSaving(bool successSaving)
        {
            if (OnSuccessSaving != null)
            {
                OnSuccessSaving(successSaving);
            }
        }

        public async Task<List<ServicePackageDto>> GetServicePackages()
        {
            // An empty server list yields an empty List; a non-success status throws
            // HttpRequestException.
            return await _httpClient.GetFromJsonAsync<List<ServicePackageDto>>($"api/ServicePackage");
        }

        public async Task<ServicePackageDto> FindServicePackageById(int Id)
        {
            return await _httpClient.GetFromJsonAsync<ServicePackageDto>($"api/ServicePackage/{Id}");
        }

        public async Task<ServicePackageDto> AddServicePackages(AddServicePackageRequestDto model)
        {
            var response = await _httpClient.PostAsJsonAsync($"api/ServicePackage", model);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<ServicePackageDto>();
            }
            else
            {
                // The status name becomes the message, such as "Unauthorized" for a 401, and the
                // response body is discarded.
                throw new Exception(response.StatusCode.ToString());
            }
        }

        public async Task<ServicePackageDto> UpdateServicePackages(EditServicePackageRequestDto model)
        {
            // PUT to the collection route with no id in the URL, so the model identifies the
            // package being updated.
            var response = await _httpClient.PutAsJsonAsync($"api/ServicePackage", model);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<ServicePackageDto>();
            }
            else
            {
                throw new Exception(response.StatusCode.ToString());
            }
        }
    }
}
