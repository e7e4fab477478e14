/*
 * Client calls for services inside a service package: create, update, lookup by id and two
 * filtered list reads. Each one is a single JSON request to an "api/Service" route. Writes return
 * the server's ServiceDto on a 2xx status and otherwise throw an Exception named after the status,
 * while reads throw HttpRequestException on failure. Unlike the package-type and service-package
 * services, this success event carries no value, so subscribers learn only that a save happened.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Blazored.LocalStorage;
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace SyneRel.Client.Services
{
    public class ServiceService : IServiceService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        private readonly ILoginService _loginService;
        private readonly ITokenValidationService _tokenValidationService;
        private readonly IToastService _toastService;
        private readonly NavigationManager navManager;

        public ServiceService(HttpClient httpClient, ILocalStorageService localStorage, 
            ILoginService loginService, ITokenValidationService tokenValidationService, 
            IToastService toastService, NavigationManager navManager)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _loginService = loginService;
            _tokenValidationService = tokenValidationService;
            _toastService = toastService;
            this.navManager = navManager;
        }

        public event Action OnSuccessSaving;

        /// <summary>
        /// The null check covers the case where no component has subscribed; otherwise every
        /// handler runs synchronously before this method returns.
        /// </summary>
        public void RaiseEventOnSuccessSaving()
        {
            if (OnSuccessSaving != null)
            {
                OnSuccessSaving();
            }
        }

        public async Task<ServiceDto> AddService(AddServiceRequestDto model)
        {
            var response = await _httpClient.PostAsJsonAsync($"api/Service", model);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<ServiceDto>();
            }
            else
            {
                throw new Exception(response.StatusCode.ToString());
            }
        }

        /// <summary>
        /// Update reuses the add request type and sends it with PUT; the URL has no id, so the
        /// model must identify the service.
        /// </summary>
        public async Task<ServiceDto> UpdateService(AddServiceRequestDto model)
        {
            var response = await _httpClient.PutAsJsonAsync($"api/Service", model);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<ServiceDto>();
            }
            else
            {
                throw new Exception(response.StatusCode.ToString());
            }
        }

        public async Task<ServiceDto> FindServiceById(int Id)
        {
            return await _httpClient.GetFromJsonAsync<ServiceDto>($"api/Service/{Id}");
        }

        public async Task<List<ServiceDto>> GetServicesByServicePackageIdWithoutPackage(int ServicePackageId)
        {
            // The ServicePackageId is placed into the "services-without-package" path exactly as
            // given, with no check on the client.
            return await _httpClient.GetFromJsonAsync<List<ServiceDto>>($"api/Service/services-without-package/{ServicePackageId}");
        }

        public async Task<List<ServiceDto>> GetServicesByServicePackageIdAndPackageTypeId(int ServicePackageId, int PackageTypeId)
        {
            // Both ids go into the path in order, package id first, so swapping the arguments
            // queries a different pair.
            return await _httpClient.GetFromJsonAsync<List<ServiceDto>>($"api/Service/list/{ServicePackageId}/{PackageTypeId}");
        }
    }
}
