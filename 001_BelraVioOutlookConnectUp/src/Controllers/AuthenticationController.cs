using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Controllers
{
    /// <summary>
    /// Signs the configured staff member in and tells what the account may do.
    /// </summary>
    public class AuthenticationController
    {
        /// <summary>
        /// Asks for a new token with the stored credentials. The session is marked authenticated
        /// only when the service accepted them; the response code tells why not otherwise.
        /// </summary>
        public void CheckAuthentication()
        {
            var authenticated = Api.Services.Authentication.GetAthenticationToken(false);
            SessionState.SetAuthenticationStatus(authenticated ? AuthenticationStatus.Authenticated : AuthenticationStatus.NotAuthenticated);
        }

        /// <summary>
        /// Account type from the response code of the last token request: 1 for a full account,
        /// 2 for a view-only staff member, 0 for an account that was refused or could not be
        /// checked.
        /// </summary>
        public int CheckStaffMemberAccountType()
        {
            switch (SessionState.ResponseCode)
            {
                case ResponseCodes.Successfull:
                    return 1;
                case ResponseCodes.ViewOnlyUser:
                    return 2;
                default:
                    return 0;
            }
        }
    }
}
