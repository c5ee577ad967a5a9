/*
 * Keeps rows of the TrackedServices table, which holds three kinds of entry told apart by TypeId.
 * GetServices and ClearServices use 1, GetServicesAddons and ClearServicesAddons use 2, and
 * GetServicesEvents and ClearEvents use 3. Rows arrive one at a time through Add, or in bulk
 * through AddRange from ServiceWrapperDto items converted by ToTrackedServiceDto. AddRange opens
 * Db, runs its inserts inside a transaction block, and closes Db on both paths. Every exception is
 * logged via ErrorLog.LogTheError and ends as null, false or a silent return.
 */
using System;
using System.Collections.Generic;
using Dapper;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class TrackedServicesRepository : DbBaseRepository
    {
        private const string TableName = "TrackedServices";
        public bool Add(TrackedService service)
        {
            try
            {
                // Writes no Duration column, unlike AddRange.
                string insertText =string.Format("INSERT INTO {0}(Id,ClientId,Title,Description,TypeId) VALUES (@Id,@ClientId,@Title,@Description,@TypeId)",TableName);

                int rows = Db.Execute(insertText, service);

                return rows > 0;

            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);

                return false;
            }
        }

        public IEnumerable<TrackedService> GetServices()
        {
            try
            {
                // Only TypeId 1 rows; addons and events are read by the two methods below.
                string q = string.Format("SELECT * FROM {0} WHERE TypeId = 1",TableName);

                var r = Db.Query<TrackedService>(q);

                return r;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        public IEnumerable<TrackedService> GetService(int Id)
        {
            try
            {
                string q =string.Format("SELECT * FROM {0} WHERE Id = @Id",TableName);

                // The anonymous object takes its property name from the parameter, so Dapper binds
                // it to @Id.
                var r = Db.Query<TrackedService>(q, new { Id });

                return r;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        public IEnumerable<TrackedService> GetServicesAddons()
        {
            try
            {
                string q =string.Format("SELECT * FROM {0} WHERE TypeId = 2",TableName);

                var r = Db.Query<TrackedService>(q);

                return r;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        public IEnumerable<TrackedService> GetServicesEvents()
        {
            try
            {
                string q =string.Format("SELECT * FROM {0} WHERE TypeId = 3",TableName);

                var r = Db.Query<TrackedService>(q);

                return r;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        /// <summary>
        /// Each wrapper is turned into a row by ToTrackedServiceDto before insertion, so the TypeId
        /// set there decides which getter later returns it.
        /// </summary>
        public void AddRange(IEnumerable<ServiceWrapperDto> servicesToInclude)
        {
                try
                {
                    // Unlike Add, this also writes Duration; TypeId is the column the getters and
                    // clear methods filter on.
                    string insertText =string.Format("INSERT INTO {0}(Id,ClientId,Title,Description,Duration,TypeId) VALUES (@Id,@ClientId,@Title,@Description,@Duration,@TypeId)",TableName);

                    // Opened before BeginTransaction is called on it.
                    Db.Open();

                    using ( var transaction = Db.BeginTransaction() )
                    {
                        foreach ( ServiceWrapperDto items in servicesToInclude )
                        {
                            Db.Execute(insertText, items.ToTrackedServiceDto());
                        }

                        // Reached only after every item was inserted without throwing; an empty
                        // sequence commits straight away.
                        transaction.Commit();

                    }
                    // Skipped if an insert throws; the catch then closes the connection.
                    Db.Close();

                    // Forces a full garbage collection after the batch; it runs only on the
                    // success path.
                    GC.Collect();
                }
                catch ( Exception exception )
                {
                Db.Close();
                ErrorLog.LogTheError(exception);

                }
        }

        public void ClearServices()
        {
            try
            {
                // Removes only TypeId 1 rows; addons and events stay.
                string query =string.Format("DELETE FROM {0} WHERE TypeId = 1",TableName);

                Db.Execute(query);
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
            }
        }

        public void ClearServicesAddons()
        {
            try
            {
                string query =string.Format("DELETE FROM {0} WHERE TypeId = 2",TableName);

                Db.Execute(query);
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
            }
        }
        public void ClearEvents()
        {
            try
            {
                string query =string.Format("DELETE FROM {0} WHERE TypeId = 3",TableName);

                Db.Execute(query);
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
            }
        }

        /// <summary>
        /// Both Id and ClientId must match, so an Id stored under another ClientId yields an empty
        /// sequence.
        /// </summary>
        public IEnumerable<TrackedService> GetServices(int ServiceId, int ClientId)
        {
            try
            {
                string query =string.Format("SELECT * FROM {0} WHERE Id=@Id AND ClientId=@ClientId",TableName);

                var r = Db.Query<TrackedService>(query, new { Id = ServiceId, ClientId });

                return r;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

    }
}
