/*
 * One row of a customer's booking list; DetailedBookingHistoryDto extends it with the full
 * contents.
 */
namespace SyneRel.Model.Dtos
{
    public class BookingHistoryDto
    {
        public Guid Id { get; set; }
        public DateTime ScheduledTime { get; set; }
        public decimal Total { get; set; }
        public decimal DepositAmount { get; set; }
    }
}
