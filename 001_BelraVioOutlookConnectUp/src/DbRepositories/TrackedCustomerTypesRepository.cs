/*
 * Keeps customer type rows in the TrackedCustomerTypes table with the same pattern as the status
 * repository: Dapper statements on the inherited Db member, parameters taken from CustomerTypesDto
 * properties. Writes return false and reads return null after any exception, which is logged
 * through ErrorLog.LogTheError rather than rethrown. RemoveRange deletes a list of Ids under one
 * transaction and closes Db on both the success and the error path.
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
    public class TrackedCustomerTypesRepository : DbBaseRepository
    {
        private const string TableName = "TrackedCustomerTypes";

        public bool Add(CustomerTypesDto customerType)
        {
            try
            {
                // The column list has no StatusType, so only Id, ClientId, Description and
                // SortOrder are read from the DTO.
                string insertText =string.Format("INSERT INTO {0}(Id,ClientId,Description,SortOrder) VALUES(@Id,@ClientId,@Description,@SortOrder)",TableName);
                int rows = Db.Execute(insertText, customerType);

                // True when at least one row was inserted; any exception is logged and turned into
                // false.
                return rows > 0;

            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                
                return false;
            }
        }

        public bool Update(CustomerTypesDto customerType)
        {
            try
            {
                // Setting Id to @Id while matching on @Id leaves the key unchanged; only the other
                // three columns can change.
                string query =string.Format("UPDATE {0} SET Id = @Id,ClientId = @ClientId,Description=@Description,SortOrder=@SortOrder WHERE Id =@Id",TableName);

                var rows = Db.Execute(query, customerType);

                return rows > 0;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }
        public CustomerTypesDto GetItem(int id)
        {
            try
            {
                string query =string.Format("SELECT * FROM {0} WHERE Id =@Id",TableName);

                IEnumerable<CustomerTypesDto> employees = Db.Query<CustomerTypesDto>(query, new { Id = id });

                // Returns null when no row has this Id, the same value returned after a logged
                // error.
                return employees.FirstOrDefault();
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        public IEnumerable<CustomerTypesDto> GetAll()
        {
            try
            {
                string query =string.Format("SELECT * FROM {0}",TableName);

                IEnumerable<CustomerTypesDto> employees = Db.Query<CustomerTypesDto>(query);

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
                // Opened before the transaction is begun; the deletes pass that transaction so
                // they commit together after the loop.
                Db.Open();

                using ( var transaction = Db.BeginTransaction() )
                {
                    foreach ( var id in unTrackIds )
                    {
                        string query =string.Format("DELETE FROM {0} WHERE Id = @Id",TableName);
                        Db.Execute(query, new { Id = id }, transaction);
                    }

                    // Runs only if no delete threw; otherwise control goes straight to the catch
                    // with Commit skipped.
                    transaction.Commit();

                }
            
                // Skipped when a delete throws; the catch then closes the connection.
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
