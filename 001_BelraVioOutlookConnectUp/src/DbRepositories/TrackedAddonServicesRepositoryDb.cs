/*
 * Stores and removes links between a tracked appointment and its add-on services in the
 * TrackedAddonServices table, using Dapper over the shared Db connection from DbBaseRepository.
 * Rows are keyed by TrackedAppointmentId and ServiceId. They can also carry a RecurringId, so a
 * whole recurring series can be cleared with one statement. Every method catches any exception,
 * logs it through ErrorLog.LogTheError and returns a fallback (false, null or an empty string)
 * instead of throwing, so callers must check results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class TrackedAddonServicesRepositoryDb : DbBaseRepository
    {
        /// <summary>
        /// Spliced into each statement by string.Format. GetTrackedAddons also names
        /// TrackedAddonServices directly in its join condition, so a rename must change both
        /// places.
        /// </summary>
        private const string TableName = "TrackedAddonServices";

        /// <summary>
        /// Add Addon services to track
        /// </summary>
        /// <param name="addonServiceId"></param>
        /// <param name="trackedAppointmentId"></param>
        /// <returns></returns>
        public bool Add(int addonServiceId, int trackedAppointmentId)
        {
            // The argument order here is service id first, while Remove and
            // GetTrackedAddonServices take the appointment id first. This overload writes no
            // RecurringId value.
            try
            {
                var sql = string.Format("INSERT INTO {0}(TrackedAppointmentId,ServiceId) VALUES (@TrackedAppointmentId,@ServiceId)", TableName);

                var affectedRows = Db.Execute(sql, new { TrackedAppointmentId = trackedAppointmentId, ServiceId = addonServiceId });
                // Execute returns the number of inserted rows, so one insert gives 1 and true.
                // False means either nothing was inserted or an exception was logged below.
                return affectedRows > 0;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }

        /// <summary>
        /// Get all Tracked Add on services
        /// </summary>
        /// <param name="trackedAppointmentId"></param>
        /// <param name="addonServiceId"></param>
        public IEnumerable<TrackedAddonService> GetTrackedAddonServices(int trackedAppointmentId, int addonServiceId)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE TrackedAppointmentId = @TrackedAppointmentId and ServiceId=@ServiceId", TableName);
                // buffered: true makes Dapper read all rows into a list before returning, so query
                // errors are caught by this try. No match yields an empty sequence; only a failure
                // yields null.
                var items = Db.Query<TrackedAddonService>(sql, new { TrackedAppointmentId = trackedAppointmentId, ServiceId = addonServiceId }, buffered: true);
                return items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Returns every add-on link for the appointment, whatever the service. As above, null
        /// signals a logged error and an empty sequence signals no rows.
        /// </summary>
        public IEnumerable<TrackedAddonService> GetAddonServices(int trackedAppointmentId)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE TrackedAppointmentId = @TrackedAppointmentId", TableName);
                var items = Db.Query<TrackedAddonService>(sql, new { TrackedAppointmentId = trackedAppointmentId }, buffered: true);
                return items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Remove tracked Addon Services
        /// </summary>
        /// <param name="trackedAppointmentId"></param>
        /// <returns></returns>
        public bool RemoveTrackedAddonServices(int trackedAppointmentId)
        {
            try
            {
                var sql = string.Format("DELETE FROM {0} WHERE TrackedAppointmentId = @TrackedAppointmentId", TableName);
                var affectedRows = Db.Execute(sql, new { TrackedAppointmentId = trackedAppointmentId });
                // False can also mean the appointment simply had no add-on rows, not only that the
                // delete failed.
                return affectedRows > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }


        /// <summary>
        /// Deletes just this appointment/service pair, so other add-ons on the same appointment are
        /// kept.
        /// </summary>
        public bool Remove(int trackedAppointmentId, int addonServiceId)
        {
            try
            {
                var sql = string.Format("DELETE FROM {0} WHERE TrackedAppointmentId = @TrackedAppointmentId AND ServiceId = @ServiceId", TableName);
                var affectedRows = Db.Execute(sql, new { TrackedAppointmentId = trackedAppointmentId, ServiceId = addonServiceId });
                return affectedRows > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Remove all
        /// </summary>
        /// <param name="trackedAppointmentId"></param>
        /// <returns></returns>
        public bool RemoveAll(int trackedAppointmentId)
        {
            try
            {
                var sql = string.Format("DELETE FROM {0} WHERE TrackedAppointmentId = @TrackedAppointmentId", TableName);
                var affectedRows = Db.Execute(sql, new { TrackedAppointmentId = trackedAppointmentId });
                return affectedRows > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes every row tagged with this RecurringId, across all appointments of the series,
        /// as written by the three-argument Add.
        /// </summary>
        public bool RemoveAllOldTrackedAddons(int recId)
        {
            try
            {
                var sql = string.Format("DELETE FROM {0} WHERE RecurringId = @RecurringId", TableName);
                var affectedRows = Db.Execute(sql, new { RecurringId = recId });
                return affectedRows > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }

        }
        public bool RemoveRecAll(int Recurringid)
        {
            try
            {
                var sql = string.Format("DELETE FROM {0} WHERE RecurringId = @Recurringid", TableName);
                var affectedRows = Db.Execute(sql, new { RecurringId = Recurringid });
                return affectedRows > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Builds one display string of add-on titles and durations by joining to TrackedServices
        /// on ServiceId.
        /// </summary>
        public string GetTrackedAddons(int trackedAppointmentId)
        {
            try
            {

                // Each joined service becomes "Title (Duration minutes)", and group_concat joins
                // them with '~'. For example, services "Cut" (30) and "Wash" (15) give "Cut (30
                // minutes)~Wash (15 minutes)". There is no ORDER BY, so the order of the parts is
                // not fixed.
                var sql = string.Format("SELECT group_concat(Title ||\" (\"|| Duration||\" minutes)\",'~') from TrackedServices inner join {0} on TrackedServices.Id=TrackedAddonServices.ServiceId WHERE TrackedAppointmentId = @TrackedAppointmentId;", TableName);
                // With no matching rows group_concat yields NULL, and Convert.ToString turns that
                // into an empty string. This is the same value the catch returns, so an empty
                // result cannot tell "no add-ons" from a logged failure.
                var addons = Convert.ToString(Db.ExecuteScalar(sql, new { TrackedAppointmentId = trackedAppointmentId }));

                return addons;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return string.Empty;
            }

        }

        /// <summary>
        /// Same insert as the two-argument Add plus RecurringId, which lets the RecurringId deletes
        /// clear the series later. Arguments are in the order service id, appointment id, recurring
        /// id.
        /// </summary>
        public bool Add(int addonServiceId, int trackedAppointmentId, int recurringId)
        {
            try
            {
                var sql = string.Format("INSERT INTO {0}(TrackedAppointmentId,ServiceId,RecurringId) VALUES (@TrackedAppointmentId,@ServiceId,@RecurringId)", TableName);

                var affectedRows = Db.Execute(sql, new { TrackedAppointmentId = trackedAppointmentId, ServiceId = addonServiceId, RecurringId = recurringId });
                return affectedRows > 0;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }

    }
}
