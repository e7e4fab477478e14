/*
 * Sends booking requests to the server API and fetches a customer's booking history or one
 * detailed booking, all through the injected HttpClient, whose base address resolves the relative
 * "api/Booking" paths. SubmitBooking turns a successful post into a status object and any failure
 * into an exception. The two lookups let failures from GetFromJsonAsync pass through to the
 * caller.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Blazored.Toast.Services;

namespace SyneRel.Client.Services
{
    public class BookingService : IBookingService
    {
        private readonly HttpClient _httpClient;
        private readonly ILocalStorageService _localStorage;
        private readonly ITokenValidationService _tokenValidationService;
        private readonly ILoginService _loginService;
        private readonly IConfiguration _configuration;
        private readonly NavigationManager _navManager;
        private readonly IToastService _toastService;

        public BookingService(HttpClient httpClient,
            ILocalStorageService localStorage,
            ITokenValidationService tokenValidationService,
            ILoginService loginService,
            IConfiguration configuration,
            NavigationManager navManager,
            IToastService toastService)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _tokenValidationService = tokenValidationService;
            _loginService = loginService;
            _configuration = configuration;
            _navManager = navManager;
            _toastService = toastService;
        }

        /// <summary>
        /// Succeeds only when the status code is in the 2xx range and the body deserializes to a
        /// non-null BookingDto. A JSON null body and any other status both throw the same generic
        /// exception, so callers cannot tell the two failures apart by message.
        /// </summary>
        public async Task<BookingResponseStatusDto> SubmitBooking(BookingRequestDto model)
        {
            // Status and StatusMessage are filled only on the success path; every other path
            // throws instead of returning this object.
            BookingResponseStatusDto response = new BookingResponseStatusDto();
            var bookingResponse = await _httpClient.PostAsJsonAsync("api/Booking", model);

            if (bookingResponse.IsSuccessStatusCode)
            {
                var content = await bookingResponse.Content.ReadFromJsonAsync<BookingDto>();
                if (content is not null)
                {
                    response.Status = "success";
                    response.StatusMessage = "Booking submitted successful.";
                }
                else
                {
                    throw new Exception("Error saving booking");
                }
            }
            else
            {
                throw new Exception("Error saving booking");
            }


            return response;
             
        }

        public async Task<List<BookingHistoryDto>> GetBookingHistoryByCustomerId(Guid customerId)
        {
            try
            {
                // GetFromJsonAsync throws HttpRequestException for a non-success status and
                // returns null when the body is the JSON literal null, so callers must handle
                // both.
                var bookingHistories = await _httpClient.GetFromJsonAsync<List<BookingHistoryDto>>($"api/Booking/history/{customerId}");

                return bookingHistories;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        public async Task<DetailedBookingHistoryDto> FindBookingById(Guid Id)
        {
            try
            {
                // Follows the same contract as the history list: a non-success status throws and a
                // JSON null body yields null. Id goes into the route in its default Guid string
                // form of 8-4-4-4-12 hex digits.
                var bookingHistory = await _httpClient.GetFromJsonAsync<DetailedBookingHistoryDto>($"api/Booking/history/booking/{Id}");

                return bookingHistory;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        
    }
}
