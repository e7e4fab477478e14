/*
 * A time span given by its start and end times.
 */
namespace SyneRel.Model.Dtos
{
    public class AppointmentScheduleDto
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
