/*
 * Keeps a local copy of customer field definitions in the TrackedAppointmentFieldSet table, mapped
 * to CustomerFieldsDto by Dapper through matching property and column names. Rows are inserted
 * with the caller's own Id, which Update, GetItem and RemoveRange later use to find them. Most
 * methods log errors and return false, null or 0. Update has no catch, so its exceptions reach the
 * caller. RemoveRange opens the shared connection itself and deletes a list of ids inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Common;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class TrackedAppointmentFieldSetRepository : DbBaseRepository
    {
        private const string TableName = "TrackedAppointmentFieldSet";

        /// <summary>
        /// Add customer field
        /// </summary>
        /// <param name="customerFields"></param>
        public bool Add(CustomerFieldsDto customerFields)
        {
            try
            {
                // Dapper reads each @name from the matching CustomerFieldsDto property, so
                // renaming a property breaks this insert. The Id comes from the DTO, not from the
                // database.
                var sql = string.Format("INSERT INTO {0}(Id,FieldName,DisplayName,CustomerViewRegistration,AdminCustomerView,AdminCreateAppointment,FieldType,SortOrder) VALUES(@Id,@FieldName,@DisplayName,@CustomerViewRegistration,@AdminCustomerView,@AdminCreateAppointment,@FieldType,@SortOrder)", TableName);
                var affectedRows = Db.Execute(sql, customerFields);
                return affectedRows > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Update client field
        /// </summary>
        /// <param name="customerFields"></param>
        public bool Update(CustomerFieldsDto customerFields)
        {
            // No try/catch here, so a database error propagates to the caller instead of being
            // logged. False means no row had this Id.
            var sql = string.Format("UPDATE {0} SET FieldName = @FieldName,DisplayName =@DisplayName,CustomerViewRegistration=@CustomerViewRegistration,AdminCustomerView = @AdminCustomerView,AdminCreateAppointment = @AdminCreateAppointment,FieldType=@FieldType,SortOrder=@SortOrder WHERE Id = @Id", TableName);
            var affectedRows = Db.Execute(sql, customerFields);
            return affectedRows > 0;
        }

        /// <summary>
        /// Get Client fields Item based on Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public CustomerFieldsDto GetItem(int id)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE Id = @Id", TableName);
                var items = Db.Query<CustomerFieldsDto>(sql, new { Id = id }, buffered: true);
                // Null when no row has this Id, the same value returned after a logged error.
                return items.FirstOrDefault();
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Get all Tracked Client Fields
        /// </summary>
        public IEnumerable<CustomerFieldsDto> GetAll()
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0}", TableName);
                var items = Db.Query<CustomerFieldsDto>(sql, buffered: true);
                return items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        public IEnumerable<CustomerFieldsDto> GetAllAppointmentFieldsBySortOrder()
        {
            try
            {
                // Same rows as GetAll, ordered by SortOrder ascending.
                var sql = string.Format("SELECT * FROM {0} ORDER BY SortOrder", TableName);
                var items = Db.Query<CustomerFieldsDto>(sql, buffered: true);
                return items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        public void RemoveRange(List<int> unTrackIds)
        {
            try
            {
                // Opened explicitly because BeginTransaction needs an open connection.
                Db.Open();
                using (var transaction = Db.BeginTransaction())
                {
                    // Each delete is passed the transaction, so all ids are removed together on
                    // Commit. If one fails, the transaction is disposed without a commit, which
                    // rolls back the earlier deletes, and the error is only logged. An empty list
                    // commits an empty transaction.
                    foreach (var item in unTrackIds)
                    {
                        var sql = string.Format("DELETE FROM {0} WHERE Id = @Id", TableName);
                        Db.Execute(sql, new { Id = item }, transaction);
                    }

                    transaction.Commit();
                }

            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
            }
            finally
            {
                // Runs even when an exception is thrown, so the connection is closed after an
                // error.
                Db.Close();
            }
        }

        /// <summary>
        /// To Remove all TrackedAppointmentFieldSet rows
        /// </summary>
        /// <returns></returns>
        public int removeAll()
        {
            try
            {
                var sql = string.Format("Delete From {0}", TableName);
                // Execute returns the number of deleted rows. Zero means either the table was
                // already empty or the delete failed and was logged.
                var FieldSetTable = Db.Execute(sql);
                return FieldSetTable;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return 0;
            }
        }

    }
}
