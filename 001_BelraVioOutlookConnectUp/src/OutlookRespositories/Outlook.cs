/*
 * Gives access to the Outlook repositories through a static Services entry point. Each property
 * returns its backing field when that field is set, and otherwise a newly constructed repository.
 */
namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    public class Outlook
    {
        private OlkAppointmentsRepository _appointents;

        /// <summary>
        /// Services returns this field when it is non-null, and otherwise a new Outlook built
        /// through the private constructor.
        /// </summary>
        private static Outlook _services;

        private OlkReservesRepository _reserves;

        private OlkRecurringAppointmentRepositoty _recurringAppointments;

        private OlkContactsRepository _contacts;

        private OlkRecurringReservesRepository _recurringReserves;
        

        public static Outlook Services
        {
            get
            {
                return _services ?? new Outlook();
            }
        }

        /// <summary>
        /// Because the constructor is private, code outside this class can get an instance only
        /// through Services.
        /// </summary>
        private Outlook()
        {}


        public OlkAppointmentsRepository Appointments
        {
            get
            {
                // A newly created repository is returned without being stored in the field, so two
                // calls can yield two different objects.
                return _appointents ?? new OlkAppointmentsRepository();
            }
        }

        public OlkReservesRepository Reserves
        {
            get
            {
                return _reserves ?? new OlkReservesRepository();
            }
        }

        public OlkRecurringAppointmentRepositoty RecurringAppointments
        {
            get
            {
                return _recurringAppointments ?? new OlkRecurringAppointmentRepositoty();
            }
        }

        public OlkRecurringReservesRepository RecurringReserves
        {
            get
            {
                return _recurringReserves ?? new OlkRecurringReservesRepository();
            }
        }

        public OlkContactsRepository Contacts 
        {
            get
            {
                return _contacts ?? new OlkContactsRepository();
            }
        }
    }
}
