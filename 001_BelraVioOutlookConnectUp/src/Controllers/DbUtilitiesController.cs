namespace BelraVio.OutlookConnectUp.Controllers
{
    /// <summary>
    /// Local database utilities exposed by the application context. The add-in creates it but
    /// calls none of its members.
    /// </summary>
    public class DbUtilitiesController
    {
    }
}
