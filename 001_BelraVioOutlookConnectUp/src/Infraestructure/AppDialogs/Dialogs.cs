using BelraVio.OutlookConnectUp.Infraestructure.AppDialogs;

namespace BelraVio.OutlookConnectUp.Infraestructure.AppDialogs
{
    /// <summary>
    /// Static entry point to the dialog text groups; every getter returns a new instance because
    /// the fields are never assigned.
    /// </summary>
    public class Dialogs
    {
        private static AppointmentDialogs _appointments;
        
        private static RecurringAppointmentsDialogs _recurringAppointments;

        private static PrivateAppointmentsDialogs _privateAppointments;

        private static ReserveDialogs _reserves;

        private static RecurringReservesDialogs _recurringReserves;
        
        public static AppointmentDialogs Appointments
        {
            get { return _appointments ?? new AppointmentDialogs(); }

        }
        public static RecurringAppointmentsDialogs RecurringAppointments
        {
            get { return _recurringAppointments ?? new RecurringAppointmentsDialogs(); }


        }
        public static PrivateAppointmentsDialogs PrivateAppointments
        {
            get { return _privateAppointments ?? new PrivateAppointmentsDialogs(); }
        }
        public static ReserveDialogs Reserves
        {
            get { return _reserves ?? new ReserveDialogs(); }
        }
        public static RecurringReservesDialogs RecurringReserves
        {
            get { return _recurringReserves ?? new RecurringReservesDialogs(); }
        }
    }
}
