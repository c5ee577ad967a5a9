namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.SucceededMessages
{
    /// <summary>
    /// Text shown after a customer has been saved.
    /// </summary>
    public class CustomerSucceedMessages
    {
        public string  CustomerSaved
        {
            get { return "Customer Saved Successfully"; }
        }
    }
}
