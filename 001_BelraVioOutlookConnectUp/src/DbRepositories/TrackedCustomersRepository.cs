/*
 * Maintains the local TrackedCustomers table of customer records and their sync markers, using
 * Dapper on the connection inherited from DbBaseRepository. Rows are found three ways: by numeric
 * Id, by RowTrack, and by the Outlook EntryId. Inserts and updates come in pairs, one fed by a
 * TrackedCustomer and one by a CustomersyncDto. Each update has a mode that matches on RowTrack
 * and blanks EntryId, and another that matches on Id. Most methods catch exceptions, log them
 * through ErrorLog and return null or false, so callers must tell a failure from an empty result;
 * AddRange lets exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using Dapper;

namespace BelraVio.OutlookConnectUp.DbRepositories
{
    public class TrackedCustomersRepository : DbBaseRepository
    {
        /// <summary>
        /// Formatted into each statement as {0}, so the statement texts must contain no other
        /// braces.
        /// </summary>
        private const string TableName = "TrackedCustomers";

        public IEnumerable<TrackedCustomer> GetMaxLastUpdateTimestamp()
        {
            try
            {
                // The subquery picks the newest LastUpdateTimestamp and limit 1 keeps a single row
                // when several share it. On an empty table max() is NULL, nothing equals it, and
                // the result is an empty sequence.
                var sql = string.Format("SELECT * from {0} where LastUpdateTimestamp = (SELECT max(LastUpdateTimestamp) from {0}) limit 1", TableName);
                var customers = Db.Query<TrackedCustomer>(sql);
                return customers;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                // Null means the query failed, which is distinct from the empty sequence returned
                // when no row qualifies.
                return null;
            }
        }
        /// <summary>
        /// Unlike Add, this column list leaves out LocationId and Password, so an insert from the
        /// dto writes no values for them.
        /// </summary>
        public bool CustAdd(CustomersyncDto custdto)
        {
            try
            {
                var sqlInsert = string.Format("INSERT INTO {0}(Id,EntryId,ClientId,EmployeeId,FirstName,MiddleName,LastName,Address1,Address2,City,State,PostalCode,DaytimePhone,NighttimePhone,MobilePhone,Email,Login,LeadTypeId,PaymentTypeId,OkayToContact,OkayToCall,OkayToEmail,OkayToMail,NameOnCard,Employer,Occupation,Gender,BirthDate,Gender,CustomerStatusId,AllowLogin,CustomerTypeId,AssignedToEmployeeId,AccountNumber,SpecialNeeds,InternalAlertMessage,ReferredBy,DetailType,LastUpdateTimeStamp,Synced,RowTrack) Values(@Id,@EntryId,@ClientId,@EmployeeId,@FirstName,@MiddleName,@LastName,@Address1,@Address2,@City,@State,@PostalCode,@DaytimePhone,@NighttimePhone,@MobilePhone,@Email,@Login,@LeadTypeId,@PaymentTypeId,@OkayToContact,@OkayToCall,@OkayToEmail,@OkayToMail,@NameOnCard,@Employer,@Occupation,@Gender,@BirthDate,@Gender,@CustomerStatusId,@AllowLogin,@CustomerTypeId,@AssignedToEmployeeId,@AccountNumber,@SpecialNeeds,@InternalAlertMessage,@ReferredBy,@DetailType,@LastUpdateTimeStamp,@Synced,@RowTrack)", TableName);
                var rowsAffected = Db.Execute(sqlInsert, custdto);
                // Any inserted row counts as success; a constraint failure throws, and the catch
                // below turns it into false.
                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Inserts one full record, including LocationId and Password, taken from the
        /// TrackedCustomer properties of the same names.
        /// </summary>
        public bool Add(TrackedCustomer customer)
        {
            try
            {
                var sqlInsert = string.Format("INSERT INTO {0}(Id,EntryId,ClientId,LocationId,EmployeeId,FirstName,MiddleName,LastName,Address1,Address2,City,State,PostalCode,DaytimePhone,NighttimePhone,MobilePhone,Email,Login,LeadTypeId,PaymentTypeId,OkayToContact,OkayToCall,OkayToEmail,OkayToMail,NameOnCard,Employer,Occupation,Gender,BirthDate,Gender,CustomerStatusId,AllowLogin,CustomerTypeId,AssignedToEmployeeId,AccountNumber,Password,SpecialNeeds,InternalAlertMessage,ReferredBy,DetailType,LastUpdateTimeStamp,Synced,RowTrack) Values(@Id,@EntryId,@ClientId,@LocationId,@EmployeeId,@FirstName,@MiddleName,@LastName,@Address1,@Address2,@City,@State,@PostalCode,@DaytimePhone,@NighttimePhone,@MobilePhone,@Email,@Login,@LeadTypeId,@PaymentTypeId,@OkayToContact,@OkayToCall,@OkayToEmail,@OkayToMail,@NameOnCard,@Employer,@Occupation,@Gender,@BirthDate,@Gender,@CustomerStatusId,@AllowLogin,@CustomerTypeId,@AssignedToEmployeeId,@AccountNumber,@Password,@SpecialNeeds,@InternalAlertMessage,@ReferredBy,@DetailType,@LastUpdateTimeStamp,@Synced,@RowTrack)", TableName);
                var rowsAffected = Db.Execute(sqlInsert, customer);
                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Inserts the whole batch inside one transaction, so either every row is committed or none
        /// is.
        /// </summary>
        public IEnumerable<TrackedCustomer> AddRange(IEnumerable<TrackedCustomer> customers)
        {
            var sqlInsert = string.Format("INSERT INTO {0}(Id,EntryId,ClientId,LocationId,EmployeeId,FirstName,MiddleName,LastName,Address1,Address2,City,State,PostalCode,DaytimePhone,NighttimePhone,MobilePhone,Email,Login,LeadTypeId,PaymentTypeId,OkayToContact,OkayToCall,OkayToEmail,OkayToMail,NameOnCard,Employer,Occupation,Gender,BirthDate,Gender,CustomerStatusId,AllowLogin,CustomerTypeId,AssignedToEmployeeId,AccountNumber,Password,SpecialNeeds,InternalAlertMessage,ReferredBy,DetailType,LastUpdateTimeStamp,Synced,RowTrack) Values(@Id,@EntryId,@ClientId,@LocationId,@EmployeeId,@FirstName,@MiddleName,@LastName,@Address1,@Address2,@City,@State,@PostalCode,@DaytimePhone,@NighttimePhone,@MobilePhone,@Email,@Login,@LeadTypeId,@PaymentTypeId,@OkayToContact,@OkayToCall,@OkayToEmail,@OkayToMail,@NameOnCard,@Employer,@Occupation,@Gender,@BirthDate,@Gender,@CustomerStatusId,@AllowLogin,@CustomerTypeId,@AssignedToEmployeeId,@AccountNumber,@Password,@SpecialNeeds,@InternalAlertMessage,@ReferredBy,@DetailType,@LastUpdateTimeStamp,@Synced,@RowTrack)", TableName);

            // BeginTransaction needs an open connection. Opening it here also keeps it open across
            // the loop, so each Execute runs on the same connection.
            Db.Open();
            using (var transaction = Db.BeginTransaction())
            {
                foreach (var item in customers)
                {
                    Db.Execute(sqlInsert, item);
                }
                // If any insert throws, Commit is skipped and disposing the transaction discards
                // all rows inserted so far before the exception reaches the caller.
                transaction.Commit();
            }
            Db.Close();
            // Returns the input sequence as given, not rows read back from the table.
            return customers;
        }

        public IEnumerable<TrackedCustomer> GetAll()
        {
            try
            {
                var sql = string.Format("SELECT * FROM {0}", TableName);
                var customers = Db.Query<TrackedCustomer>(sql);
                return customers;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// This overload matches on the numeric Id. The string overload matches on RowTrack, so the
        /// argument's type decides which column is searched.
        /// </summary>
        public IEnumerable<TrackedCustomer> GetCustomer(int customerId)
        {
            try
            {
                var sql = String.Format("SELECT * FROM {1} WHERE Id = '{0}'", customerId, TableName);
                var customers = Db.Query<TrackedCustomer>(sql);
                return customers;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Updates from a dto in one of two modes. With unsyncedItem set, the row is found by
        /// RowTrack, so its Id can be reassigned from the dto; EntryId is blanked and LocationId,
        /// Login and Password are also written. Otherwise the row is found by Id and those four
        /// columns are left untouched. Both modes stamp LastUpdateTimeStamp.
        /// </summary>
        public bool custUpdate(CustomersyncDto custdto, bool unsyncedItem = false)
        {
            try
            {
                string sql;
                // Once this mode sets EntryId to '', GetCustomerByOutlookId with an empty id will
                // return the row.
                if (unsyncedItem)
                {
                    sql = "UPDATE {0} SET Id=@Id,EntryId='', ClientId=@ClientId,LocationId=@LocationId,EmployeeId=@EmployeeId,FirstName=@FirstName,MiddleName=@MiddleName,LastName=@LastName,Address1=@Address1,Address2=@Address2,City=@City,State=@State,PostalCode=@PostalCode,DaytimePhone=@DaytimePhone,NighttimePhone=@NighttimePhone,MobilePhone=@MobilePhone,Email=@Email,Login=@Login,LeadTypeId=@LeadTypeId,PaymentTypeId=@PaymentTypeId,OkayToContact=@OkayToContact,OkayToCall=@OkayToCall,OkayToEmail=@OkayToEmail,OkayToMail=@OkayToMail,NameOnCard=@NameOnCard,Employer=@Employer,Occupation=@Occupation,BirthDate= @BirthDate,Gender=@Gender,CustomerStatusId=@CustomerStatusId,AllowLogin=@AllowLogin,CustomerTypeId=@CustomerTypeId,AssignedToEmployeeId=@AssignedToEmployeeId,AccountNumber=@AccountNumber,Password=@Password,SpecialNeeds=@SpecialNeeds,InternalAlertMessage=@InternalAlertMessage,ReferredBy=@ReferredBy,Synced=@Synced,LastUpdateTimeStamp=@LastUpdateTimeStamp WHERE RowTrack=@RowTrack";
                }
                else
                {
                    // Id is both set and matched by @Id, so it keeps its value.
                    sql = "UPDATE {0} SET Id=@Id,ClientId=@ClientId,EmployeeId=@EmployeeId,FirstName=@FirstName,MiddleName=@MiddleName,LastName=@LastName,Address1=@Address1,Address2=@Address2,City=@City,State=@State,PostalCode=@PostalCode,DaytimePhone=@DaytimePhone,NighttimePhone=@NighttimePhone,MobilePhone=@MobilePhone,Email=@Email,LeadTypeId=@LeadTypeId,PaymentTypeId=@PaymentTypeId,OkayToContact=@OkayToContact,OkayToCall=@OkayToCall,OkayToEmail=@OkayToEmail,OkayToMail=@OkayToMail,NameOnCard=@NameOnCard,Employer=@Employer,Occupation=@Occupation,BirthDate= @BirthDate,Gender=@Gender,CustomerStatusId=@CustomerStatusId,AllowLogin=@AllowLogin,CustomerTypeId=@CustomerTypeId,AssignedToEmployeeId=@AssignedToEmployeeId,AccountNumber=@AccountNumber,SpecialNeeds=@SpecialNeeds,InternalAlertMessage=@InternalAlertMessage,ReferredBy=@ReferredBy,Synced=@Synced,LastUpdateTimeStamp=@LastUpdateTimeStamp WHERE Id =@Id";
                }
                // Only the table name is formatted in; every value is a Dapper parameter taken
                // from the dto's properties.
                var sqlInsert = string.Format(sql, TableName);
                var rowsAffected = Db.Execute(sqlInsert, custdto);
                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Has the same two modes as custUpdate, but never writes LastUpdateTimeStamp. Its
        /// Id-matched mode does write LocationId, Login and Password, which custUpdate's Id-matched
        /// mode skips.
        /// </summary>
        public bool UpdateCustomer(TrackedCustomer trackedCustomer, bool unsyncedItem = false)
        {
            try
            {
                string sql;
                // RowTrack mode: the row is found by RowTrack and EntryId is cleared, as in
                // custUpdate.
                if (unsyncedItem)
                {
                    sql = "UPDATE {0} SET Id=@Id,EntryId='', ClientId=@ClientId,LocationId=@LocationId,EmployeeId=@EmployeeId,FirstName=@FirstName,MiddleName=@MiddleName,LastName=@LastName,Address1=@Address1,Address2=@Address2,City=@City,State=@State,PostalCode=@PostalCode,DaytimePhone=@DaytimePhone,NighttimePhone=@NighttimePhone,MobilePhone=@MobilePhone,Email=@Email,Login=@Login,LeadTypeId=@LeadTypeId,PaymentTypeId=@PaymentTypeId,OkayToContact=@OkayToContact,OkayToCall=@OkayToCall,OkayToEmail=@OkayToEmail,OkayToMail=@OkayToMail,NameOnCard=@NameOnCard,Employer=@Employer,Occupation=@Occupation,BirthDate= @BirthDate,Gender=@Gender,CustomerStatusId=@CustomerStatusId,AllowLogin=@AllowLogin,CustomerTypeId=@CustomerTypeId,AssignedToEmployeeId=@AssignedToEmployeeId,AccountNumber=@AccountNumber,Password=@Password,SpecialNeeds=@SpecialNeeds,InternalAlertMessage=@InternalAlertMessage,ReferredBy=@ReferredBy,Synced=@Synced WHERE RowTrack=@RowTrack";
                }
                else
                {
                    // Id mode: EntryId is preserved and Id keeps its value, because it is both set
                    // and matched by @Id.
                    sql = "UPDATE {0} SET Id=@Id,ClientId=@ClientId,LocationId=@LocationId,EmployeeId=@EmployeeId,FirstName=@FirstName,MiddleName=@MiddleName,LastName=@LastName,Address1=@Address1,Address2=@Address2,City=@City,State=@State,PostalCode=@PostalCode,DaytimePhone=@DaytimePhone,NighttimePhone=@NighttimePhone,MobilePhone=@MobilePhone,Email=@Email,Login=@Login,LeadTypeId=@LeadTypeId,PaymentTypeId=@PaymentTypeId,OkayToContact=@OkayToContact,OkayToCall=@OkayToCall,OkayToEmail=@OkayToEmail,OkayToMail=@OkayToMail,NameOnCard=@NameOnCard,Employer=@Employer,Occupation=@Occupation,BirthDate= @BirthDate,Gender=@Gender,CustomerStatusId=@CustomerStatusId,AllowLogin=@AllowLogin,CustomerTypeId=@CustomerTypeId,AssignedToEmployeeId=@AssignedToEmployeeId,AccountNumber=@AccountNumber,Password=@Password,SpecialNeeds=@SpecialNeeds,InternalAlertMessage=@InternalAlertMessage,ReferredBy=@ReferredBy,Synced=@Synced WHERE Id =@Id";
                }
                var sqlInsert = string.Format(sql, TableName);
                var rowsAffected = Db.Execute(sqlInsert, trackedCustomer);
                // True when at least one row matched; no match and a caught exception both give
                // false.
                return rowsAffected > 0;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes each given customer by Id within one transaction. An empty sequence commits an
        /// empty transaction.
        /// </summary>
        public void RemoveRange(IEnumerable<TrackedCustomer> notFoundCustomers)
        {
            try
            {


                // Opened explicitly so that the transaction and every delete share one connection.
                Db.Open();
                using (var transaction = Db.BeginTransaction())
                {
                    foreach (var item in notFoundCustomers)
                    {
                        // Issues one DELETE per item, matching on the row's numeric Id.
                        var sql = String.Format("DELETE FROM {0} Where Id = {1}", TableName, item.Id);
                        Db.Execute(sql);
                    }
                    // Reached only when every delete succeeded; an exception skips it, and
                    // disposing the transaction undoes the deletes already run.
                    transaction.Commit();
                }
                Db.Close();
            }
            catch (Exception ex)
            {
                // Closes the connection that was opened above, because the Close in the try block
                // is skipped when an exception occurs.
                Db.Close();
                ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// RowTrack is bound as a parameter. The result is empty when nothing matches and null only
        /// when the query threw.
        /// </summary>
        public IEnumerable<TrackedCustomer> GetCustomer(string rowTrack)
        {
            try
            {
                var sql = String.Format("SELECT * FROM {0} WHERE RowTrack = @RowTrack", TableName);
                var customers = Db.Query<TrackedCustomer>(sql, new { RowTrack = rowTrack });
                return customers;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Looks rows up by Outlook entry id; returns an empty sequence when none match and null on
        /// error.
        /// </summary>
        public IEnumerable<TrackedCustomer> GetCustomerByOutlookId(string entryId)
        {
            try
            {
                var sql = String.Format("SELECT * FROM {0} WHERE EntryId = @EntryId", TableName);
                var customers = Db.Query<TrackedCustomer>(sql, new { EntryId = entryId });
                return customers;
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                return null;
            }
        }
    }
}
