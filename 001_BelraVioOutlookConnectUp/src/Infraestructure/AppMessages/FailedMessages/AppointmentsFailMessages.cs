namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages
{
    /// <summary>
    /// Failure texts for creating, modifying and removing single appointments.
    /// </summary>
    public class AppointmentsFailMessages
    {
        public string GeneralErrorCreatingAppointment
        {
            get { return "Could not create Appointment"; }
        }
        public string CouldNotLoadAppointmentsView
        {
            get { return "Could not load Create Appointment view"; }
        }
        public string CouldNotModifyAppointment
        {
            get { return "Could not modify appointment"; }
        }
        public string CouldNotRemoveAppointmentFromDb
        {
            get { return "Could not remove Appointment from local Db"; }
        }
        public string CouldNotRemoveCustomerAppointment
        {
            get { return "Could not remove Appointments from Customer"; }
        }
        public string CouldNotSaveAppointment
        {
            get { return "Appointment could not be saved"; }
        }
        public string CouldNotUpdateAppointment
        {
            get { return "Could not update Appointment"; }
        }
        public string NotInPast
        {
            get { return "Cannot create appointments in the past"; }
        }

        /// <summary>
        /// Same text as RecurringAppointmentsDialogs.RaptDurationError; a change to one leaves the
        /// other unchanged.
        /// </summary>
        public string RaptDurationError
        {
            get { return "Recurring Appointment cannot be created for more than Number of days to sync"; }
        }
    }
}
