using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Dtos;
using Dapper;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    /// <summary>
    /// Store for customer lead types, keyed by the remote-supplied Id.
    /// </summary>
    public class TrackedCustomerLeadTypesRepository : DbBaseRepository
    {
        private const string TableName = "TrackedCustomerLeadTypes";

        /// <summary>
        /// Adds the specified CustomerLeadTypesDto object
        /// </summary>
        /// <param name="customerLeadTypes">The specified CustomerLeadTypesDto object</param>
        /// <returns>True if the CustomerLeadTypesDto is successfully added to the collection, otherwise false</returns>
        public bool Add(CustomerLeadTypesDto customerLeadTypes)
        {
            try
            {
                var sql = string.Format("INSERT INTO {0}(Id,ClientId,Description,SortOrder) VALUES (@Id,@ClientId,@Description,@SortOrder)", TableName);

                var rowsAffected = Db.Execute(sql, customerLeadTypes);

                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Updates an existing CustomerLeadTypesDto
        /// </summary>
        /// <param name="customerLeadTypes">The CustomerLeadTypesDto to update</param>
        /// <returns>True if CustomerLeadTypesDto is updated successfully, otherwise false</returns>
        public bool Update(CustomerLeadTypesDto customerLeadTypes)
        {
            try
            {
                // The Id assignment is a no-op, since the row is matched on the same value; a
                // missing Id updates nothing and returns false.
                var sql = string.Format("UPDATE {0} SET Id = @Id,ClientId = @ClientId,Description = @Description,SortOrder =@SortOrder WHERE Id = @Id", TableName);

                var rowsAffected = Db.Execute(sql, customerLeadTypes);

                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Retrieves a specfic CustomerLeadTypesDto object using a specified id.
        /// </summary>
        /// <param name="id">The specified id</param>
        /// <returns>The CustomerLeadTypesDto object if found, otherwise null</returns>
        public CustomerLeadTypesDto GetItem(int id)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE Id =@Id", TableName);
                var customerLeadTypes = Db.Query<CustomerLeadTypesDto>(sql, new { Id = id }, buffered: true);

                return customerLeadTypes.FirstOrDefault();
            }
            catch(Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Retrieves all CustomerLeadTypesDto objects in the collection
        /// </summary>
        /// <returns>Returns a collection of all CustomerLeadTypesDto objects</returns>
        public IEnumerable<CustomerLeadTypesDto> GetAll()
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0}", TableName);
                var customerLeadTypes = Db.Query<CustomerLeadTypesDto>(sql, null, buffered: true);

                // Null signals a failed query; callers must tell it apart from an empty result.
                return customerLeadTypes;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Removes the CustomerLeadTypesDto objects with the supplied ids.
        /// </summary>
        /// <param name="unTrackIds">The ids to remove</param>
        public void RemoveRange(List<int> unTrackIds)
        {
            try
            {
                // All deletes are committed together or not at all. On an exception the catch
                // closes the connection.
                Db.Open();
                using (IDbTransaction transaction = Db.BeginTransaction())
                {
                    foreach (var id in unTrackIds)
                    {
                        var sql = string.Format("DELETE FROM {0} WHERE Id = @Id", TableName);
                        Dapper.SqlMapper.Execute(Db, sql, new { Id = id });
                    }
                    transaction.Commit();
                }
                Db.Close();
            }
            catch (Exception ex)
            {
                Db.Close();
                ErrorLog.LogTheError(ex);
            }
        }
    }
}
