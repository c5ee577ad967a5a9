/*
 * Groups the numeric failure codes by area and exposes each group through a static property.
 */
using BelraVio.OutlookConnectUp.Infraestructure.AppCodes.FailedCodes;

namespace BelraVio.OutlookConnectUp.Infraestructure.AppCodes
{
    public class FailCodes
    {
        private static AppointmentsFailedCodes _appoitments;
        public static AppointmentsFailedCodes Appoitments
        {
            // The backing fields are private and never set in this class, so every read returns a
            // new instance. The codes are constant getters, so separate instances give the same
            // numbers.
            get { return _appoitments ?? new AppointmentsFailedCodes();}

        }

        private static OutlookFailedCodes _outlook;
        public static OutlookFailedCodes Outlook
        {
            // Each group has its own range, such as 1201 for appointments and 9201 for Outlook.
            // FailCodes.Outlook is the group that GetErrorMessage compares against.
            get { return _outlook ?? new OutlookFailedCodes();}
        }

        private static UnsyncItemsFailCodes _unsyncItems;
        public static UnsyncItemsFailCodes UnsyncItems
        {
            get { return _unsyncItems ?? new UnsyncItemsFailCodes(); }
        }

        private static PrivateAppointmentsFailCodes _privateAppointments;
        public static PrivateAppointmentsFailCodes PrivateAppointments
        {
            get { return _privateAppointments ?? new PrivateAppointmentsFailCodes(); }
        }

        private static RecurringAppointmentsFailCodes _recurringAppointments;
        public static RecurringAppointmentsFailCodes RecurringAppointments
        {
            get { return _recurringAppointments ?? new RecurringAppointmentsFailCodes(); }
        }

        /// <summary>
        /// RecurringReserves uses the same numbers, 9201 to 9203, as the Outlook group, so a bare
        /// code from either group looks the same.
        /// </summary>
        private static RecurringReservesFailCodes _recurringReserves;

        public static RecurringReservesFailCodes RecurringReserves
        {
            get { return _recurringReserves ?? new RecurringReservesFailCodes(); }
        }

        private static ReservesFailCodes _reserves;
        public static ReservesFailCodes Reserves
        {
            get { return _reserves ?? new ReservesFailCodes(); }
        }

        private static CustomerFailCodes _customers;
        public static CustomerFailCodes Customers
        {
            get { return _customers ?? new CustomerFailCodes(); }
        }
    }
}
