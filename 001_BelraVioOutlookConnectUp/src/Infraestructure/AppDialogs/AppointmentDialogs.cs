namespace BelraVio.OutlookConnectUp.Infraestructure.AppDialogs
{
    /// <summary>
    /// Progress and validation texts for the appointment dialog.
    /// </summary>
    public class AppointmentDialogs
    {
        public string CreatingAppointment
        {
            get { return "Creating Appointment..."; }
        }
        /// <summary>
        /// Lists every required field at once and includes a line break, so the text is meant for a
        /// multi-line message box.
        /// </summary>
        public string ValidationMessage
        {
            get { return "Please select Customer,Service and Time Slot.\n" +
                                         "The time field should not be less than the current time."; }
        }
        public string SelectedDateAlreadyPassed
        {
            get { return "Please pick a time that has not already passed"; }
        }
        /// <summary>
        /// Same text as SelectedDateAlreadyPassed.
        /// </summary>
        public string ValidateStarDateAndThisMoment
        {
            get { return "Please pick a time that has not already passed"; }
        }
        public string SelectValidTimeSlot
        {
            get { return "Please select a valid Time Slot"; }
        }
        public string CouldNotOpenRecurringWhileOffline
        {
            get { return  "Could not open recurring appointments or occurrences while Outlook Connect-Up is offline"; }
        }
        public string SelectValidCustomer
        {
            get { return "Please select a valid Customer"; }
        }
        public string SelectValidService
        {
            get { return "Please select a valid Service"; }
        }

        public string CanNotCreateReserve
        {
            get { return "Can not create reserve as the appointment is already present for the selected time slot."; }
        }
    }
}
