namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.SucceededMessages
{
    /// <summary>
    /// Success texts for recurring reserves; the text for UpdateRecurringReserve says "modified".
    /// </summary>
    public class RecurringReservesSucceedMessages
    {
        public string  CreateRecurringReserve
        {
            get { return "Successfully created Recurring Reserve"; }
        }
        public string  UpdateRecurringReserve
        {
            get { return "Successfully modified Recurring Reserve"; }
        }
    }
}
