/*
 * Describes a location by name, master id and a nested time zone that holds a name and an offset
 * string.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class LocationsDto
    {
        public int Id { get; set; }

        /// <summary>
        /// Alias for Id: both names read and write the same value.
        /// </summary>
        public int clientID
        {
            get { return Id; }
            set { Id = value; }
        }

        public string LocationName { get; set; }
        public int clientMasterId { get; set; }
        public TimeZone timeZoneObject { get; set; }
    }

    public class TimeZone
    {
        public int Id { get; set; }
        public string timeZone { get; set; }
        public string offset { get; set; }
    }
}
