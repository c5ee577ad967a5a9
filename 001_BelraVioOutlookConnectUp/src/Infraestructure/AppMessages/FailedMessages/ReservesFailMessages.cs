namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages
{
    /// <summary>
    /// Failure texts for single reserves.
    /// </summary>
    public class ReservesFailMessages
    {
        public string CouldNotCreateReserve
        {
            get { return "Could not create Reserve"; }
        }
        public string CouldNotModifyReserve
        {
            get { return "Could not modify Reserve"; }
        }
        public string NotInPast
        {
            get { return "Cannot create reserve in the past"; }
        }
    }
}
