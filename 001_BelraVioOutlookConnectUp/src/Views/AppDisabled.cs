namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Tells the user that the add-in is disabled, with the message the service gave.
    /// </summary>
    public class AppDisabled : ShowUserMessage
    {
        public AppDisabled(string message)
            : base(string.IsNullOrEmpty(message) ? Session.AppEnviroment.ProductName + " is disabled." : message)
        {
            Name = "AppDisabled";
        }
    }
}
