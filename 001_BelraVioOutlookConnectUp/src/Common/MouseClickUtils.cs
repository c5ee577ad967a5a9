namespace BelraVio.OutlookConnectUp.Common
{
    /// <summary>
    /// Mouse event helper held by the ribbon and the customer view. They only create it; none of
    /// its behaviour is called.
    /// </summary>
    public class MouseClickUtils
    {
    }
}
