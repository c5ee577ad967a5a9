/*
 * Mirrors which employees are linked to which client locations in the TrackedEmployeeLocations
 * table, with Dapper mapping EmployeesLocationsDto to the Id, EmployeeID and ClientID columns.
 * Each method logs any exception through ErrorLog.LogTheError and returns false or null, except
 * RemoveRange, which returns nothing. RemoveRange deletes many ids in one transaction on a
 * connection it opens and closes itself.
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
    public class TrackedEmployeeLocationsRepository : DbBaseRepository
    {
        private const string TableName = "TrackedEmployeeLocations";
        /// <summary>
        /// Add employee location
        /// </summary>
        /// <param name="employeeLocation"></param>
        public bool Add(EmployeesLocationsDto employeeLocation)
        {
            try
            {
                // Id is supplied by the caller rather than generated, so it matches the id that
                // Update, GetItem and RemoveRange later use.
                var sql = string.Format("INSERT INTO {0}(Id,EmployeeID,ClientID) VALUES(@Id,@EmployeeID,@ClientID)", TableName);
                var affectedRows = Db.Execute(sql, employeeLocation);
                return affectedRows > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Update employee location
        /// </summary>
        /// <param name="employeeLocation"></param>
        public bool Update(EmployeesLocationsDto employeeLocation)
        {
            try
            {
                // Id is set to its own value, so the row keeps its key and only EmployeeID and
                // ClientID change. False means no row had this Id.
                var sql = string.Format("UPDATE {0} SET EmployeeID =@EmployeeID,ClientID =@ClientID,Id=@Id WHERE Id =@Id;", TableName);
                var affectedRows = Db.Execute(sql, employeeLocation);
                return affectedRows > 0;

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Get Item based on Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public EmployeesLocationsDto GetItem(int id)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE Id = @Id", TableName);
                var items = Db.Query<EmployeesLocationsDto>(sql, new { Id = id }, buffered: true);
                // Null when the id is absent or the query failed.
                return items.FirstOrDefault();
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Get all tracked employee locations
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EmployeesLocationsDto> GetAll()
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0}", TableName);
                var items = Db.Query<EmployeesLocationsDto>(sql, buffered: true);
                return items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// To Remove a range of TrackedEmployeesLocation
        /// </summary>
        /// <param name="unTrackIds"></param>
        public void RemoveRange(List<int> unTrackIds)
        {
            try
            {
                // Opened outside the inner try, so if Open itself throws, the inner finally does
                // not run and the outer catch only logs.
                Db.Open();
                try
                {
                    using (var transaction = Db.BeginTransaction())
                    {
                        // All deletes share the transaction. A failure on any id leaves it
                        // uncommitted, so disposal rolls back the earlier deletes, and the
                        // exception reaches the outer catch after the connection is closed.
                        foreach (var item in unTrackIds)
                        {
                            var sql = string.Format("DELETE FROM {0} WHERE Id = @Id", TableName);
                            Db.Execute(sql, new { Id = item }, transaction);
                        }

                        transaction.Commit();
                    }
                }
                finally
                {
                    // Runs even after an exception, so the connection is always closed.
                    Db.Close();
                }
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
            }
        }

    }
}
