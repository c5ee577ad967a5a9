/*
 * Stores customer status rows in the TrackedCustomerStatus table through Dapper calls on the
 * inherited Db member. It offers insert, update, single and full reads, and a batch delete. Every
 * method catches any exception and passes it to ErrorLog.LogTheError, then reports failure through
 * its return value instead of throwing: false for writes, null for reads, and nothing for
 * RemoveRange. Only the constant table name is formatted into the SQL; row values travel as Dapper
 * parameters named after the DTO properties.
 */
using System;
using System.Collections.Generic;
using Dapper;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using System.Linq;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class TrackedCustomerStatusRepository : DbBaseRepository
    {
        private const string TableName = "TrackedCustomerStatus";

        public bool Add(CustomerStatusDto customerLeadTypes)
        {
            try
            {
                // Dapper binds each @ name to the same-named property of the DTO, so the DTO must
                // expose Id, ClientId, Description, SortOrder and StatusType.
                string insertText =string.Format("INSERT INTO {0}(Id,ClientId,Description,SortOrder,StatusType) VALUES (@Id,@ClientId,@Description,@SortOrder,@StatusType)",TableName);
                int rows = Db.Execute(insertText, customerLeadTypes);

                // True when at least one row was written; any exception goes to the catch and
                // yields false instead.
                return rows > 0;

            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                
                return false;
            }
        }

        public bool Update(CustomerStatusDto customerLeadTypes)
        {
            try
            {
                // Id is assigned its own value, so the key never changes; a result of false means
                // no row had that Id or the statement threw.
                string query =string.Format("UPDATE {0} SET Id = @Id,ClientId = @ClientId,Description = @Description,SortOrder =@SortOrder ,StatusType=@StatusType WHERE Id = @Id",TableName);

                var rows = Db.Execute(query, customerLeadTypes);

                return rows > 0;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }
        public CustomerStatusDto GetItem(int id)
        {
            try
            {
                string query =string.Format("SELECT * FROM {0} WHERE Id =@Id",TableName);

                IEnumerable<CustomerStatusDto> employees = Db.Query<CustomerStatusDto>(query, new { Id = id });

                // FirstOrDefault yields null when no row matches, so a null result can mean either
                // not found or a logged error.
                return employees.FirstOrDefault();
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        public IEnumerable<CustomerStatusDto> GetAll()
        {
            try
            {
                string query =string.Format("SELECT * FROM {0}",TableName);

                IEnumerable<CustomerStatusDto> employees = Db.Query<CustomerStatusDto>(query);

                return employees;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        public void RemoveRange(List<int> unTrackIds)
        {

            try
            {
                // Opened before BeginTransaction is called on it. Each delete is given that
                // transaction, and an empty list commits an empty transaction.
                Db.Open();

                using ( var transaction = Db.BeginTransaction() )
                {
                    foreach ( var id in unTrackIds )
                    {
                        string query =string.Format("DELETE FROM {0} WHERE Id = @Id",TableName);
                        Db.Execute(query, new { Id = id }, transaction);
                    }

                    // Reached only when every delete in the loop ran without throwing; a throw
                    // skips Commit and jumps to the catch.
                    transaction.Commit();

                }
            
                // If a delete throws, this line is skipped and the catch closes the connection.
                Db.Close();
            }
            catch ( Exception exception )
            {
                Db.Close();
                ErrorLog.LogTheError(exception);
            }

        }

    }
}
