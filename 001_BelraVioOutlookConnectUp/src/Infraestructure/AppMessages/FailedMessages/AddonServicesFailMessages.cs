namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages
{
    /// <summary>
    /// Text shown when addon services fail to load.
    /// </summary>
    public class AddonServicesFailMessages
    {
        public string CouldNotLoadAddonServices
        {
            get { return "Could not load Addon Services" ; }
        }
    }
}
