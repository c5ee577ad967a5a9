/*
 * Kind of tracked item; it has no zero member, so a default value matches neither name.
 */
namespace BelraVio.OutlookConnectUp.Common.Enums
{
    public enum TrackAppointmentTypes
    {
        Appointment = 1,
        Reserve = 2
    }
}
