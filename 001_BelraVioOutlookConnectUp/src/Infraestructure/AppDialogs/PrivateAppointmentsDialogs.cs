namespace BelraVio.OutlookConnectUp.Infraestructure.AppDialogs
{
    /// <summary>
    /// Progress text for creating a private appointment.
    /// </summary>
    public class PrivateAppointmentsDialogs
    {
        public string CreatingPrivateAppointments
        {
            get { return "Creating Private Appointment..."; }

        }
    }
}
