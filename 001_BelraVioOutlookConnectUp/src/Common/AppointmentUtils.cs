using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using System.Net;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Common.Enums;
using AppContext = BelraVio.OutlookConnectUp.Contexts.AppContext;

namespace BelraVio.OutlookConnectUp.Common
{
    public static class AppointmentUtils
    {
        /// <summary>
        /// Builds "Customer Name - Service Title" from session data. It returns "" if either id is
        /// not found, because First throws and the exception is caught.
        /// </summary>
        public static string GetSubject(this int customerId, int serviceId)
        {
            try
            {
                var subJectValue = string.Format("{0} - {1}",
                    SessionState.Customers.First(s => s.Id == customerId).CustomerDetails.FullName,
                    SessionState.Services.First(s => s.id == serviceId).title);

                return subJectValue;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return "";
            }
        }

        /// <summary>
        /// Types with typeId 1 add " Title". All others add " +TitleDuration". For example, a
        /// customer "Ann Lee" with types 1 and 2 gives "Ann Lee  Cut +Color…", with a double space
        /// because addonServices starts with a space.
        /// </summary>
        public static string GetSubData(this int customerId, int serviceId, IEnumerable<ServiceWrapperDto> services)
        {

            var addonServices = "";
            try
            {
                var customerName = string.Format("{0}", SessionState.Customers.First(s => s.Id == customerId).CustomerDetails.FullName);

                foreach (var service in services)
                {
                    // Only typeId 1 shows the plain title. Every other type shows its title with
                    // duration after a plus sign.
                    if (service.serviceDetails.typeId == 1)
                    {
                        addonServices = addonServices + " " + service.serviceDetails.title;
                    }

                    else
                    {
                        addonServices = addonServices + " +" + service.serviceDetails.TitleDuration;
                    }
                }


                return customerName + " " + addonServices;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return "";
            }
        }

        public static string GetAttendies(int customerId)
        {
            try
            {
                // Returns "" when the customer is missing from the session list.
                return SessionState.Customers.First(s => s.Id == customerId).CustomerDetails.Email;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return "";
            }
        }

        public static bool CheckForInternetConnection()
        {
            try
            {
                // Connectivity is tested by resolving a DNS name. Any failure, including a slow
                // timeout, counts as offline.
                Dns.GetHostEntry(new Uri(Session.AppEnviroment.HostToCheckInternetConnection).Host);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void SetSyncState(AppContext appContext)
        {
            try
            {
                var oldState = SessionState.AppointmentsState;
                SessionState.SetAppointmentsState(CheckForInternetConnection() ? SyncResourcesStates.Online : SyncResourcesStates.Offline);

                // Authentication is re-checked only on an offline-to-online transition while not
                // authenticated.
                if (oldState == SyncResourcesStates.Offline && SessionState.AppointmentsState == SyncResourcesStates.Online && SessionState.AuthenticationState == AuthenticationStatus.NotAuthenticated)
                {
                    appContext.Authentication.CheckAuthentication();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// For each addon, typeId 1 adds "-Title" and then every type adds " +TitleDuration". So
        /// for typeId 1 the output is "-Title +Dur", and for other types it is " +Dur".
        /// </summary>
        public static string GetSubMasterData(int customerId, int services,
            List<RecurringMasterDto.AppointmentServiceAddon> appointmentServiceAddon)
        {
            var serviceIdValues = "";
            var addonServices = "";
            string name;
            try
            {
                name = string.Format("{0}", SessionState.Customers.First(s => s.Id == customerId).CustomerDetails.FullName);


                foreach (var service in appointmentServiceAddon)
                {
                    var serviceValue = SessionState.ServicesAddons
    .Where(x => x.id == Convert.ToInt32(service.serviceId)).ToList();

                    // Assumes the addon id exists in ServicesAddons. Otherwise the index throws,
                    // and the method returns "".
                    if (serviceValue[0].serviceDetails.typeId == 1)
                    {

                        addonServices = addonServices + "-" + serviceValue[0].serviceDetails.title;
                    }
                    addonServices = addonServices + " +" + serviceValue[0].serviceDetails.TitleDuration;
                   
                }

               


                return name + " " + addonServices;
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
                return "";
            }
        }
    }
}
