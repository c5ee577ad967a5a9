/*
 * Maps between the API location DTO and the tracked database location, and compares locations
 * field by field.
 */
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class LocationExtensions
    {
        /// <summary>
        /// The Id comes from the caller, not from the DTO, so the DTO's own Id is dropped.
        /// </summary>
        public static TrackedLocations ToTrackedLocation(this LocationsDto location, int id)
        {
            return new TrackedLocations
            {
                Id = id,
                ClientId = location.clientID,
                LocationName = location.LocationName
            };
        }

        public static LocationsDto ToLocationDto(this TrackedLocations location)
        {
            return new LocationsDto
            {
                Id = location.Id,
                clientID = location.ClientId,
                LocationName = location.LocationName
            };
        }

        /// <summary>
        /// Ignores Id, so two locations with different Ids but the same client and name count as
        /// unchanged.
        /// </summary>
        public static bool HasNotChanged(this TrackedLocations apLocation, TrackedLocations dbLocation)
        {
            return apLocation.ClientId == dbLocation.ClientId && apLocation.LocationName == dbLocation.LocationName;
        }

        /// <summary>
        /// Unlike HasNotChanged, this also requires equal Ids; the name comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public static bool AreEquals(this LocationsDto source, LocationsDto target)
        {
            return source.clientID == target.clientID && 
                   source.LocationName == target.LocationName && source.Id == target.Id;
        }

    }
}
