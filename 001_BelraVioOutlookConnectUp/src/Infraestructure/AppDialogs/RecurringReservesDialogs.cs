namespace BelraVio.OutlookConnectUp.Infraestructure.AppDialogs
{
    /// <summary>
    /// Date validation texts for recurring reserves.
    /// </summary>
    public class RecurringReservesDialogs
    {
        public string ValidateStartAndEndDate
        {
            get { return "Start date must be earlier than end date for recurring reserves"; }
        }
        public string ValidateEndDateAndThisMoment
        {
            get { return "End Date could not be earlier than today"; }
        }
        public string ValidateStartDateAndThisMoment
        {
            get { return "Start Date could not be earlier than today"; }
        }
        public string ValidateStartDateMasterStartDate
        {
            get { return "Occurrence Start Date could not be earlier than Series Start Date"; }
        }
    }
}
