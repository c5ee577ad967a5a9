namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.SucceededMessages
{
    /// <summary>
    /// Success texts for single, non-recurring reserves.
    /// </summary>
    public class ReservesSucceedMessages
    {
        public string CreateRegularReserve
        {
            get { return "Successfully created Reserve"; }
        }

        public string ModifyRegularReserve
        {
            get { return "Successfully modified Reserve"; }
        }
    }
}
