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
    /// Store for customer field definitions, keyed by the remote-supplied Id.
    /// </summary>
    public class TrackedCustomerFieldsRepository : DbBaseRepository
    {
        private const string TableName = "TrackedCustomerFields";

        /// <summary>
        /// Adds the specified CustomerFieldsDto object
        /// </summary>
        /// <param name="customerFields">The specified CustomerFieldsDto object</param>
        /// <returns>True if the CustomerFieldsDto is successfully added to the collection, otherwise false</returns>
        public bool Add(CustomerFieldsDto customerFields)
        {
            try
            {
                // Id is written explicitly, so re-adding a known field depends on the table's key
                // rules; any failure is logged and returns false.
                var sql = string.Format("INSERT INTO {0}(Id,FieldName,DisplayName,CustomerViewRegistration,AdminCustomerView,AdminCreateAppointment,FieldType,SortOrder)" +
                                                                             " VALUES(@Id,@FieldName,@DisplayName,@CustomerViewRegistration,@AdminCustomerView,@AdminCreateAppointment,@FieldType,@SortOrder)", TableName);

                var rowsAffected = Db.Execute(sql, customerFields);

                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Updates an existing CustomerFieldsDto
        /// </summary>
        /// <param name="customerFields">The CustomerFieldsDto to update</param>
        /// <returns>True if CustomerFieldsDto is updated successfully, otherwise false</returns>
        public bool Update(CustomerFieldsDto customerFields)
        {
            try
            {
                // Every column except Id is overwritten from the object, so unset properties
                // overwrite the stored values with their defaults.
                var sql = string.Format("UPDATE {0} SET FieldName = @FieldName,DisplayName =@DisplayName,CustomerViewRegistration=@CustomerViewRegistration,AdminCustomerView = @AdminCustomerView,AdminCreateAppointment = @AdminCreateAppointment,FieldType=@FieldType,SortOrder=@SortOrder " +
                                                                             "WHERE Id = @Id", TableName);

                var rowsAffected = Db.Execute(sql, customerFields);

                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Retrieves a specfic CustomerFieldsDto object using a specified id.
        /// </summary>
        /// <param name="id">The specified id</param>
        /// <returns>The CustomerFieldsDto object if found, otherwise null</returns>
        public CustomerFieldsDto GetItem(int id)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE Id = @Id", TableName);
                var customerFields = Db.Query<CustomerFieldsDto>(sql, new { Id = id }, buffered: true);

                return customerFields.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Retrieves all CustomerFieldsDto objects in the collection
        /// </summary>
        /// <returns>Returns a collection of all CustomerFieldsDto objects</returns>
        public IEnumerable<CustomerFieldsDto> GetAll()
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0}", TableName);

                var customerFields = Db.Query<CustomerFieldsDto>(sql, null, buffered: true);

                return customerFields;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }
        
        /// <summary>
        /// Rows come back in ascending SortOrder. Rows with equal SortOrder have no fixed relative
        /// order, and null values sort first under SQLite.
        /// </summary>
        public IEnumerable<CustomerFieldsDto> GetAllCustomerFieldsBySortingOrder()
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} ORDER BY SortOrder", TableName);

                var customerFields = Db.Query<CustomerFieldsDto>(sql, null, buffered: true);

                return customerFields;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Removes the CustomerFieldsDto objects with the supplied ids.
        /// </summary>
        /// <param name="unTrackIds">The ids to remove</param>
        public void RemoveRange(List<int> unTrackIds)
        {
            try
            {
                // The deletes run as one transaction. If any delete throws, none are committed and
                // the catch closes the connection. An empty list just commits nothing.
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
