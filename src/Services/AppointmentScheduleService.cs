/*
 * Fetches appointment schedules from the web API as a JSON list through an injected HttpClient,
 * without filtering them here.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using System.Net.Http.Json;

namespace SyneRel.Client.Services
{
    public class AppointmentScheduleService : IAppointmentScheduleService
    {
        private readonly HttpClient _httpClient;
        public AppointmentScheduleService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }
        public async Task<List<AppointmentScheduleDto>?> GetFutureAppointmentSchedules()
        {
            // The relative path resolves against the client's BaseAddress; a non-success status
            // throws HttpRequestException, and a JSON null body returns null.
            return await _httpClient.GetFromJsonAsync<List<AppointmentScheduleDto>?>($"api/AppointmentSchedule");
        }
    }
}
