/*
 * Pairs a room's numeric id with the name shown for it.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class RoomsData
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
    }
}
