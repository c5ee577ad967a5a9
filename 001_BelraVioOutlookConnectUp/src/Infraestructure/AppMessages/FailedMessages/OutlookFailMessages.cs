namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages
{
    /// <summary>
    /// Failures reported by the Outlook calendar layer.
    /// </summary>
    public class OutlookFailMessages
    {
        /// <summary>
        /// The text refers to creating a recurring appointment, whatever the property name says.
        /// </summary>
        public string ResponseFromOutlookNotReceived
        {
            get { return "Error trying to create Recurring Appointment on Outlook Calendar"; }

        }
        public string CouldNotGetAppointmentFromOutlook
        {
            get { return "Could not get Appointment from Outlook"; }
        }
        public string CouldNotGetRecurrenceCollection
        {
            get { return "Could not get recurrence collection"; }
        }
        public string CouldNotRemoveAppointment
        {
            get { return "Could not remove Appointment from Outlook calendar"; }
        }
        public string CouldNotCreateAppointmentInOutlookCalendar
        {
            get { return "Could not create appointment in Outlook calendar"; }
        }
        public string  OfflineModeMessage
        {
            get { return "Microsoft Outlook is not currently connected to the Internet. Please reconnect and try again."; }
        }
    }
}
