using BelraVio.OutlookConnectUp.Infraestructure.AppMessages.SucceededMessages;

namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages
{
    /// <summary>
    /// Static entry point to the success message groups; as with FailMessages, each read builds a
    /// new instance.
    /// </summary>
    public class SucceedMessages
    {
        /// <summary>
        /// Being readonly and never set in a static constructor, this field is always null.
        /// </summary>
        private static readonly ReservesSucceedMessages _reserves;
        private static AppointmentsSucceedMessages _appointments;
        private static PrivateAppointmentSucceedMessages _privateAppointments;
        private static RecurringAppointmentsSucceedMessages _recurringAppointments;
        private static RecurringReservesSucceedMessages _recurringReserves;
        private static CustomerSucceedMessages _customers;
        private static UnSyncAppointmentsSucceedMessages _unSyncAppointments;
        public static ReservesSucceedMessages  Reserves
        {
            get { return _reserves ?? new ReservesSucceedMessages(); }

        }
        public static AppointmentsSucceedMessages Appointments
        {
            get { return _appointments ?? new AppointmentsSucceedMessages(); }
        }
        public static PrivateAppointmentSucceedMessages PrivateAppointments
        {
            get { return _privateAppointments ?? new PrivateAppointmentSucceedMessages(); }
        }
        public static RecurringAppointmentsSucceedMessages RecurringAppointments
        {
            get { return _recurringAppointments ?? new RecurringAppointmentsSucceedMessages(); }
        }
        public static RecurringReservesSucceedMessages RecurringReserves
        {
            get { return _recurringReserves ?? new RecurringReservesSucceedMessages(); }
        }
        public static CustomerSucceedMessages Customers
        {
            get { return _customers ?? new CustomerSucceedMessages(); }
        }
        public static UnSyncAppointmentsSucceedMessages UnSyncAppointments
        {
            get { return _unSyncAppointments ?? new UnSyncAppointmentsSucceedMessages(); }
        }
    }
}
