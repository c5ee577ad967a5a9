/*
 * Reads tracked employees from the database repository, and asks an API service for an ACL group
 * id, setting the session response code to ViewOnlyUser when that id is 5.
 */
using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Views;

namespace BelraVio.OutlookConnectUp.Controllers
{
    public class EmployeesController
    {
        public IEnumerable<EmployeesDto> GetEmployees()
        {
            var returnEmployees = DbRepositories.Db.Tables.TrackedEmployees.GetAll();
            return returnEmployees;
        }

        public void CheckAclGroupId()
        {
            
            try
            {
                int AclGroupId = 0;
                AclGroupId = ApiRepositories.Api.Services.Employees.GetEmployeeDetails();
                // Any other returned value leaves the session response code unchanged.
                if (AclGroupId == 5)
                {
                    SessionState.SetResponseCode(ResponseCodes.ViewOnlyUser);
                }
            }
            catch (Exception ex)
            {
                // Errors from the API call are logged and swallowed, so callers get no exception
                // and the session code is not set.
                ErrorLog.LogTheError(ex);
            }
        }
    }
}
