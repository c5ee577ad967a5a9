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
    /// Store for account payment types. Its Id comes from the remote service and is inserted
    /// explicitly, not generated.
    /// </summary>
    public class TrackedClientPaymentTypesRepository : DbBaseRepository
    {
        private const string TableName = "TrackedClientPaymentTypes";

        /// <summary>
        /// Adds the specified ClientPaymentTypesDto object
        /// </summary>
        /// <param name="clientPaymentType">The specified ClientPaymentTypesDto object</param>
        /// <returns>True if the ClientPaymentTypesDto is successfully added to the collection, otherwise false</returns>
        public bool Add(ClientPaymentTypesDto clientPaymentType)
        {
            try
            {
                // Id is supplied by the caller, so adding an Id that already exists fails the
                // insert if the column is unique, and that returns false.
                var sql = string.Format("INSERT INTO {0}(Id,ClientId,Description,SortOrder,Display,TypeId)" + 
                                                                               " VALUES(@Id,@ClientId,@Description,@SortOrder,@Display,@TypeId)", TableName);

                var rowsAffected = Db.Execute(sql, clientPaymentType);

                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Updates an existing ClientPaymentTypesDto
        /// </summary>
        /// <param name="clientPaymentType">The ClientPaymentTypesDto to update</param>
        /// <returns>True if ClientPaymentTypesDto is updated successfully, otherwise false</returns>
        public bool Update(ClientPaymentTypesDto clientPaymentType)
        {
            try
            {
                // Setting Id to itself changes nothing. The row is still found by the old Id, so
                // this cannot renumber a record.
                var sql = string.Format("UPDATE {0} Set Id = @Id,ClientId=@ClientId,Description= @Description,SortOrder = @SortOrder,Display=@Display,TypeId=@TypeId " +
                                                                               "WHERE Id =@Id", TableName);

                var rowsAffected = Db.Execute(sql, clientPaymentType);

                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Retrieves a specfic ClientPaymentTypesDto object using a specified id.
        /// </summary>
        /// <param name="id">The specified id</param>
        /// <returns>The ClientPaymentTypesDto object if found, otherwise null</returns>
        public ClientPaymentTypesDto GetItem(int id)
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0} WHERE Id = @Id", TableName);
                var clientPaymentType = Db.Query<ClientPaymentTypesDto>(sql, new { Id = id }, buffered: true);

                return clientPaymentType.FirstOrDefault();
            }
            catch(Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Retrieves all ClientPaymentTypesDto objects in the collection
        /// </summary>
        /// <returns>Returns a collection of all ClientPaymentTypesDto objects</returns>
        public IEnumerable<ClientPaymentTypesDto> GetAll()
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0}", TableName);
                var clientPaymentType = Db.Query<ClientPaymentTypesDto>(sql, null, buffered: true);

                // A null result means the query failed; an empty table gives an empty sequence.
                return clientPaymentType;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Removes the ClientPaymentTypesDto objects with the supplied ids.
        /// </summary>
        /// <param name="unTrackIds">The ids to remove</param>
        public void RemoveRange(List<int> unTrackIds)
        {
            try
            {
                // The connection is opened by hand so the transaction and all deletes share it. If
                // a delete throws, the transaction is disposed without a commit, which rolls back
                // every delete in the batch, and the catch closes the connection.
                Db.Open();
                using (IDbTransaction transaction = Db.BeginTransaction())
                {
                    foreach (var id in unTrackIds)
                    {
                        var sql = string.Format("DELETE FROM {0} WHERE Id = @Id", TableName);
                        // The command is not given the transaction object; the deletes run on the
                        // open connection inside it.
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
