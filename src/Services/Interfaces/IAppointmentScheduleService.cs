/*
 * Reads the appointment schedules still ahead; the list may be null.
 */
using SyneRel.Model.Dtos;

namespace SyneRel.Client.Services.Interfaces
{
    public interface IAppointmentScheduleService
    {
        Task<List<AppointmentScheduleDto>?> GetFutureAppointmentSchedules();
    }
}
