/*
 * Wraps the api/Policy HTTP endpoints so callers can create, list, fetch by id and update policies
 * as JSON through one injected HttpClient. Add and update throw an Exception when the response
 * status is not successful. The get methods rely on GetFromJsonAsync, which throws on a failing
 * status. None of these calls raise OnSuccessSaving, so callers must invoke
 * RaiseEventOnSuccessSaving themselves after a save.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using System.Net.Http.Json;

namespace SyneRel.Client.Services
{
    public class PolicyService:IPolicyService
    {
        private readonly HttpClient _httpClient;

        public PolicyService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public event Action OnSuccessSaving;

        public void RaiseEventOnSuccessSaving()
        {
            // A null delegate means nobody has subscribed, so raising the event then does nothing.
            if (OnSuccessSaving != null)
                OnSuccessSaving.Invoke();
        }

        public async Task<PolicyDto> AddPolicy(PolicyDto model)
        {

            try
            {
                var result = await _httpClient.PostAsJsonAsync<PolicyDto>("api/Policy", model);
                if (result.IsSuccessStatusCode)
                {
                    return await result.Content.ReadFromJsonAsync<PolicyDto>();
                }
                else
                {
                    // The message is the status name, for example "BadRequest" for a 400 response.
                    throw new Exception(result.StatusCode.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<List<PolicyDto>> GetPolicies()
        {
            return await _httpClient.GetFromJsonAsync<List<PolicyDto>>("api/Policy");
        }


        public async Task<PolicyDto> FindPolicyById(int Id)
        {
            return await _httpClient.GetFromJsonAsync<PolicyDto>($"api/Policy/{Id}");
        }

        public async Task<bool> UpdatePolicy(PolicyDto model)
        {
            try
            {
                var result = await _httpClient.PutAsJsonAsync<PolicyDto>("api/Policy", model);
                if (result.IsSuccessStatusCode)
                {
                    // The result is the JSON boolean the server puts in the body, not just the
                    // success status.
                    return await result.Content.ReadFromJsonAsync<bool>();
                }
                else
                {
                    throw new Exception(result.StatusCode.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
    }
}
