/*
 * Manages tracked employee rows in the TrackedEmployees table, each holding an Id with a last and
 * first name. Statements run through Dapper on the inherited Db member with values bound from
 * EmployeesDto properties. Any exception is logged via ErrorLog.LogTheError and turned into a
 * false or null result, or silently ends RemoveRange, so callers must check return values rather
 * than catch.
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
    public class TrackedEmployeesRepository : DbBaseRepository
    {
        private const string TableName = "TrackedEmployees";
        public bool Add(EmployeesDto employee)
        {
            try
            {
                // Only Id, LastName and FirstName are written; Dapper binds each from the matching
                // EmployeesDto property.
                string insertText =string.Format("INSERT INTO {0}(Id,LastName,FirstName) VALUES(@Id,@LastName,@FirstName)",TableName);
                int rows = Db.Execute(insertText, employee);

                return rows > 0;

            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                
                return false;
            }
        }

        public bool Update(EmployeesDto employee)
        {
            try
            {
                // Id is reassigned its own value, so only the two name columns change; false means
                // no row matched or the statement threw.
                string query =string.Format("UPDATE {0} SET LastName =@LastName,FirstName =@FirstName,Id=@Id WHERE Id =@Id;",TableName);

                var rows = Db.Execute(query, employee);

                return rows > 0;
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return false;
            }
        }
        public EmployeesDto GetItem(int id)
        {
            try
            {
                string query =string.Format("SELECT * FROM {0} WHERE Id = @Id",TableName);

                IEnumerable<EmployeesDto> employees = Db.Query<EmployeesDto>(query, new { Id = id });

                // Null both when no employee has this Id and when the query failed and was logged.
                return employees.FirstOrDefault();
            }
            catch ( Exception exception )
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }
        public IEnumerable<EmployeesDto> GetAll()
        {
            try
            {
                string query =string.Format("SELECT * FROM {0}",TableName);

                IEnumerable<EmployeesDto> employees = Db.Query<EmployeesDto>(query);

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
                // Opened explicitly before BeginTransaction and closed again on both the normal
                // path and the catch path.
                Db.Open();

                using ( var transaction = Db.BeginTransaction() )
                {
                    foreach ( var id in unTrackIds )
                    {
                        string query =string.Format("DELETE FROM {0} WHERE Id = @Id",TableName);
                        Db.Execute(query, new { Id = id });
                    }

                    // Reached only when every Id in the list was processed without an exception;
                    // an empty list reaches it at once.
                    transaction.Commit();

                }
            
                // Not reached if an exception is thrown inside the loop; the catch closes it then.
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
