/*
 * One booking in full, as MyAccount's ShowBooking loads it: the history row plus cart lines,
 * vehicles, personal details and notes.
 */
namespace SyneRel.Model.Dtos
{
    public class DetailedBookingHistoryDto : BookingHistoryDto
    {
        public List<CartItemsDto> CartItems { get; set; } = new();
        public List<VehicleDetailDto> VehicleDetails { get; set; } = new();
        public PersonalInformationDto PersonalInformation { get; set; } = new();
        public string? Notes { get; set; }
    }
}
