/*
 * Client calls for single service items: one GET by id, plus a POST and a PUT. On success the POST
 * and PUT return the server's ServiceItemDto; otherwise they throw an Exception whose message is
 * the status code name.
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
    public class ServiceItemService : IServiceItemService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        private readonly ILoginService _loginService;

        public ServiceItemService(HttpClient httpClient, ILocalStorageService localStorage, ILoginService loginService)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _loginService = loginService;
        }

        public async Task<ServiceItemDto> AddServiceItem(AddServiceItemRequestDto model)
        {
            var response = await _httpClient.PostAsJsonAsync($"api/ServiceItem", model);
            // Only 2xx responses are deserialized; a 404 throws Exception("NotFound") before the
            // body is read.
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<ServiceItemDto>();
            }
            else
            {
                throw new Exception(response.StatusCode.ToString());
            }
        }

        public async Task<ServiceItemDto> FindServiceItemById(int Id)
        {
            // Throws HttpRequestException on a non-success status rather than returning null.
            return await _httpClient.GetFromJsonAsync<ServiceItemDto>($"api/ServiceItem/{Id}");
        }

        public async Task<ServiceItemDto> UpdateServiceItem(EditServiceItemRequestDto model)
        {
            // Same flow as AddServiceItem but with PUT to the collection route; the URL has no id,
            // so the model must say which item changes.
            var response = await _httpClient.PutAsJsonAsync($"api/ServiceItem", model);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadFromJsonAsync<ServiceItemDto>();
            }
            else
            {
                throw new Exception(response.StatusCode.ToString());
            }
        }
    }
}
