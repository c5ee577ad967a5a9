namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.SucceededMessages
{
    /// <summary>
    /// Success texts for recurring appointments.
    /// </summary>
    public class RecurringAppointmentsSucceedMessages
    {
        public string CreateRecurringAppointment
        {
            get { return "Successfully created Recurring Appointment"; }
        }
        /// <summary>
        /// Despite sitting in the success group, this text reports that no appointments were
        /// created.
        /// </summary>
        public string CreateRecurringAppointmentFail
        {
            get { return "No appointments could be created."; }
        }
        public string ModifyRecurringAppointmentOccurrence
        {
            get { return "Successfully modified Recurring Appointment occurrence"; }
        }
        public string ModifyRecurringAppointmentSeries
        {
            get { return "Successfully modified Recurring Appointment series"; }
        }
    }
}
