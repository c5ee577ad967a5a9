 namespace BelraVio.OutlookConnectUp.Infraestructure.AppDialogs
{
    /// <summary>
    /// Progress and validation texts for single reserves.
    /// </summary>
    public class ReserveDialogs
    {
        public string  SelectedDateAlreadyPassed
        {
            get { return "Please pick a time that has not already passed"; }
        }
        public string ValidateEndDateAndThisMoment
        {
            get { return "Please pick an end time that occurs in the future"; }
        }
        public string ValidateStartDateAndThisMoment
        {
            get{return "Please select an available start time that is not in the past";}
        }
        public string  ValidateEndDateLessThanStartDate
        {
            get { return "Please select an time greater than the start time"; }
        }
        public string  SelectValidTimeSlot
        {
            get { return "Please select a valid Time Slot"; }
        }
        public string CreatingRegularReserve
        {
            get { return "Creating reserve..."; }
        }
        /// <summary>
        /// Plain word rather than a sentence; the property name marks it as a prefix for reserve
        /// entries.
        /// </summary>
        public string ReservePrefix
        {
        get { return "Reserved"; }
        }
    }
}
