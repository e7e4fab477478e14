/*
 * One booking's scheduled time, total and deposit amount, plus whether that deposit was paid.
 */
namespace SyneRel.Model.Dtos
{
    public class BookingDto
    {
        public Guid Id { get; set; }
        public DateTime ScheduledTime { get; set; }
        public decimal Total { get; set; }
        public decimal DepositAmount { get; set; }
        public bool IsDepositPaid { get; set; }
    }
}
