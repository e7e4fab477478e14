/*
 * Submits a booking and reads a customer's bookings, as a list or one in detail by its id.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface IBookingService
    {
        Task<BookingResponseStatusDto> SubmitBooking(BookingRequestDto model);
        Task<List<BookingHistoryDto>> GetBookingHistoryByCustomerId(Guid customerId);
        Task<DetailedBookingHistoryDto> FindBookingById(Guid Id);
    }
}
