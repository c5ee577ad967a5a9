
namespace BelraVio.OutlookConnectUp.Infraestructure.AppDialogs
{
    /// <summary>
    /// Progress and validation texts for recurring appointments.
    /// </summary>
    public class RecurringAppointmentsDialogs
    {
        public string CreatingRecurringAppointment
        {
            get { return "Creating Recurring Appointment ..."; }
        }
        public string ValidateStartAndEndDate
        {
            get { return "Start date must be earlier than end date for recurring appointments"; }
        }

        /// <summary>
        /// Same wording as AppointmentsFailMessages.RaptDurationError; both must change together to
        /// stay consistent.
        /// </summary>
        public string RaptDurationError
        {
            get { return "Recurring Appointment cannot be created for more than Number of days to sync"; }
        }
        public string ValidateEndDateAndThisMoment
        {
            get
            {
                return "End Date could not be earlier than today";
            }


        
        }
    }

  

}
