/*
 * Asks the updates API service whether an application update exists and returns its answer
 * unchanged.
 */
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.Updates
{
    public class UpdateApplication
    {
        public UpdateAppDto RunCheckForUpdate()
        {
            return ApiRepositories.Api.Services.Updates.CheckForUpdate();
        }
    }
}
