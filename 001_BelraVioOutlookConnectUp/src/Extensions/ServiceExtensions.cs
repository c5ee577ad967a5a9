/*
 * Maps services in both directions between the API DTO and the tracked local record, copying the
 * same six fields: id, client, description, title, duration and type. Other members of either type
 * are not copied.
 */
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class ServiceExtensions
    {
        public static ServicesDto ToServiceDto(this TrackedService tracked)
        {
            return new ServicesDto
            {
                id = tracked.Id,
                clientId = tracked.ClientId,
                description = tracked.Description,
                title = tracked.Title,
                duration = tracked.Duration,
                typeId = tracked.TypeId,
            };
        }

        public static TrackedService ToTrackedService(this ServicesDto service)
        {
            return new TrackedService
            {
                Id = service.id,
                ClientId = service.clientId,
                Description = service.description,
                Title = service.title,
                Duration = service.duration,
                TypeId = service.typeId,
            };
        }


    }
}
