/*
 * Extension methods that fill an appointment-like object's TrackedAddonServices list from a
 * database table keyed by the object's Id, with one overload per model type. Each overload appends
 * to the existing list instead of replacing it, so calling it twice on the same object adds the
 * rows twice. A failed read is logged and swallowed, and the list keeps whatever it held before.
 */
using System;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;

namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class AddonServicesExtensions
    {
        public static void LoadAddonServices(this TrackedAppointment trackedappointment)
        {
            try
            {
                trackedappointment.TrackedAddonServices.AddRange(DbRepositories.Db.Tables.TrackedAddonServices.GetAddonServices(trackedappointment.Id));
            }
            catch (Exception ex)
            {
                EventLogger.Error(FailMessages.AddonServices.CouldNotLoadAddonServices, ex);
            }
        }


        public static void LoadAddonServices(this RaptMaster trackedappointment)
        {
            try
            {
                // This overload reads the RaptMaster add-on table, while the other two overloads
                // read the TrackedAddonServices table.
                trackedappointment.TrackedAddonServices.AddRange(DbRepositories.Db.Tables.RaptMasterAddonServices.GetAddonServices(trackedappointment.Id));
            }
            catch(Exception ex)
            {
               EventLogger.Error(FailMessages.AddonServices.CouldNotLoadAddonServices, ex);
            }

        }


        public static void LoadAddonServices(this RaptDetail trackedappointment)
        {
            try
            {
                trackedappointment.TrackedAddonServices.AddRange(DbRepositories.Db.Tables.TrackedAddonServices.GetAddonServices(trackedappointment.Id));
            }
            catch (Exception ex)
            {
                EventLogger.Error(FailMessages.AddonServices.CouldNotLoadAddonServices, ex);
            }
        }


    }
}
