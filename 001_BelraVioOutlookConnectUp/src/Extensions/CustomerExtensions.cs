/*
 * Converts customers between the API's detail DTO and the locally tracked record, and compares
 * records and lookup DTOs field by field to decide whether anything changed. The two
 * ToTrackedCustomer overloads go in opposite directions: one builds a TrackedCustomer and takes
 * its Id as an argument, the other builds a CustomerDetailsDto carrying RowTrack and Synced but no
 * Id. ToCustomerDetailsDto is a separate outbound mapping that swaps nulls for empty strings on
 * several text fields, and ToCustomerDto wraps its result with the tracked Id. Every comparison
 * uses ==, so strings match ordinally and case-sensitively, and null differs from an empty string.
 */
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class CustomerExtensions
    {

        /// <summary>
        /// Copies every detail field plus Synced into a new TrackedCustomer; the key comes from the
        /// id argument, not the DTO. Password and RowTrack are not set here, so they keep whatever
        /// initial value TrackedCustomer gives them.
        /// </summary>
        public static TrackedCustomer ToTrackedCustomer(this CustomerDetailsDto customer,int id)
        {
            return new TrackedCustomer
            {
                Id = id,
                FirstName = customer.FirstName,
                LastName = customer.LastName,
                EmployeeId = customer.EmployeeId,
                ClientId = customer.ClientId,
                CustomerTypeId = customer.CustomerTypeId,
                Email = customer.Email,
                LocationId = customer.LocationId,
                CustomerStatusId = customer.CustomerStatusId,
                OkayToContact = customer.OkayToContact,
                PostalCode = customer.PostalCode,
                AssignedToEmployeeId = customer.AssignedToEmployeeId,
                BirthDate = customer.BirthDate,
                City = customer.City,
                DaytimePhone = customer.DaytimePhone,
                Employer = customer.Employer,
                Gender = customer.Gender,
                LeadTypeId = customer.LeadTypeId, 
                Login = customer.Login,
                MiddleName = customer.MiddleName,
                MobilePhone = customer.MobilePhone,
                OkayToCall = customer.OkayToCall, 
                OkayToEmail = customer.OkayToEmail, 
                OkayToMail = customer.OkayToMail, 
                PaymentTypeId = customer.PaymentTypeId,
                SpecialNeeds = customer.SpecialNeeds, 
                State = customer.State,
                Address1 = customer.Address1,
                AllowLogin = customer.AllowLogin, 
                DetailType = customer.DetailType,
                LastUpdateTimeStamp = customer.LastUpdateTimeStamp,
                Occupation = customer.Occupation,
                AccountNumber = customer.AccountNumber,
                Address2 = customer.Address2,
                InternalAlertMessage = customer.InternalAlertMessage,
                NameOnCard = customer.NameOnCard,
                NighttimePhone = customer.NighttimePhone, 
                ReferredBy = customer.ReferredBy,
                Synced =  customer.Synced

            };
        }

        /// <summary>
        /// Shares its name with the method above but maps the other way and returns a
        /// CustomerDetailsDto; it copies Synced and RowTrack, leaves Id out, and passes null
        /// strings through unchanged, unlike ToCustomerDetailsDto.
        /// </summary>
        public static CustomerDetailsDto ToTrackedCustomer(this TrackedCustomer customer)
        {
            return new CustomerDetailsDto
            {
                
                FirstName = customer.FirstName,
                LastName = customer.LastName,
                EmployeeId = customer.EmployeeId,
                ClientId = customer.ClientId,
                CustomerTypeId = customer.CustomerTypeId,
                Email = customer.Email,
                LocationId = customer.LocationId,
                CustomerStatusId = customer.CustomerStatusId,
                OkayToContact = customer.OkayToContact,
                PostalCode = customer.PostalCode,
                AssignedToEmployeeId = customer.AssignedToEmployeeId,
                BirthDate = customer.BirthDate,
                City = customer.City,
                DaytimePhone = customer.DaytimePhone,
                Employer = customer.Employer,
                Gender = customer.Gender,
                LeadTypeId = customer.LeadTypeId,
                Login = customer.Login,
                MiddleName = customer.MiddleName,
                MobilePhone = customer.MobilePhone,
                OkayToCall = customer.OkayToCall,
                OkayToEmail = customer.OkayToEmail,
                OkayToMail = customer.OkayToMail,
                PaymentTypeId = customer.PaymentTypeId,
                SpecialNeeds = customer.SpecialNeeds,
                State = customer.State,
                Address1 = customer.Address1,
                AllowLogin = customer.AllowLogin,
                DetailType = customer.DetailType,
                LastUpdateTimeStamp = customer.LastUpdateTimeStamp,
                Occupation = customer.Occupation,
                AccountNumber = customer.AccountNumber,
                Address2 = customer.Address2,
                InternalAlertMessage = customer.InternalAlertMessage,
                NameOnCard = customer.NameOnCard,
                NighttimePhone = customer.NighttimePhone,
                ReferredBy = customer.ReferredBy,
                Synced = customer.Synced,
                RowTrack  = customer.RowTrack
                
            };
        }
        
        /// <summary>
        /// Returns true only if every listed field is equal between the two records. Id, Synced and
        /// RowTrack are not compared, so records differing only in those count as unchanged, while
        /// LastUpdateTimeStamp is compared, so a new timestamp alone counts as a change. Password
        /// is compared here, though neither mapping in this class sets it.
        /// </summary>
        public static bool HasNotChanged(this TrackedCustomer apCustomer, TrackedCustomer dbCustomer)
        {

            // The && chain stops at the first unequal field; for example, a record whose
            // MiddleName is null and one whose MiddleName is "" are reported as changed, because
            // == treats null and empty differently.
            return apCustomer.ClientId == dbCustomer.ClientId && apCustomer.LocationId == dbCustomer.LocationId && apCustomer.EmployeeId == dbCustomer.EmployeeId
            && apCustomer.FirstName == dbCustomer.FirstName && apCustomer.LastName == dbCustomer.LastName
            && apCustomer.EmployeeId == dbCustomer.EmployeeId 
            && apCustomer.ClientId == dbCustomer.ClientId 
            && apCustomer.CustomerTypeId == dbCustomer.CustomerTypeId 
            && apCustomer.Email == dbCustomer.Email  
            && apCustomer.LocationId == dbCustomer.LocationId 
            && apCustomer.CustomerStatusId == dbCustomer.CustomerStatusId 
            && apCustomer.OkayToContact == dbCustomer.OkayToContact 
            && apCustomer.Password == dbCustomer.Password 
            && apCustomer.PostalCode == dbCustomer.PostalCode 
            && apCustomer.AssignedToEmployeeId == dbCustomer.AssignedToEmployeeId 
            && apCustomer.BirthDate == dbCustomer.BirthDate 
            && apCustomer.City == dbCustomer.City 
            && apCustomer.DaytimePhone == dbCustomer.DaytimePhone 
            && apCustomer.Employer == dbCustomer.Employer 
            && apCustomer.Gender == dbCustomer.Gender 
            && apCustomer.LeadTypeId == dbCustomer.LeadTypeId 
            && apCustomer.Login == dbCustomer.Login 
            && apCustomer.MiddleName == dbCustomer.MiddleName 
            && apCustomer.MobilePhone == dbCustomer.MobilePhone 
            && apCustomer.OkayToCall == dbCustomer.OkayToCall 
            && apCustomer.OkayToEmail == dbCustomer.OkayToEmail 
            && apCustomer.OkayToMail == dbCustomer.OkayToMail 
            && apCustomer.PaymentTypeId == dbCustomer.PaymentTypeId 
            && apCustomer.SpecialNeeds == dbCustomer.SpecialNeeds 
            && apCustomer.State == dbCustomer.State 
            && apCustomer.Address1 == dbCustomer.Address1 
            && apCustomer.AllowLogin == dbCustomer.AllowLogin 
            && apCustomer.DetailType == dbCustomer.DetailType 
            && apCustomer.LastUpdateTimeStamp == dbCustomer.LastUpdateTimeStamp 
            && apCustomer.Occupation == dbCustomer.Occupation 
            && apCustomer.AccountNumber == dbCustomer.AccountNumber 
            && apCustomer.Address2 == dbCustomer.Address2 
            && apCustomer.InternalAlertMessage == dbCustomer.InternalAlertMessage 
            && apCustomer.NameOnCard == dbCustomer.NameOnCard 
            && apCustomer.NighttimePhone == dbCustomer.NighttimePhone
            && apCustomer.ReferredBy == dbCustomer.ReferredBy; 



        }

        /// <summary>
        /// Builds the outbound detail DTO with null replaced by "" for FirstName, LastName, Email,
        /// PostalCode, MiddleName, MobilePhone, Address1, Address2 and NighttimePhone; other
        /// strings such as City or Login can still be null. Id, Synced and RowTrack are not copied.
        /// Passing a record through this method and then ToTrackedCustomer can turn null text into
        /// empty text, which makes HasNotChanged return false against the original.
        /// </summary>
        public static CustomerDetailsDto ToCustomerDetailsDto(this TrackedCustomer tracked)
        {
            return new CustomerDetailsDto
            {
                FirstName = tracked.FirstName ?? "",
                LastName = tracked.LastName ?? "",
                EmployeeId = tracked.EmployeeId,
                ClientId = tracked.ClientId,
                CustomerTypeId = tracked.CustomerTypeId,
                Email = tracked.Email ?? "",
                LocationId = tracked.LocationId, 
                CustomerStatusId = tracked.CustomerStatusId,
                OkayToContact = tracked.OkayToContact,
                PostalCode = tracked.PostalCode ?? "", 
                AssignedToEmployeeId = tracked.AssignedToEmployeeId, 
                BirthDate = tracked.BirthDate,
                City = tracked.City, 
                DaytimePhone = tracked.DaytimePhone, 
                Employer = tracked.Employer, 
                Gender = tracked.Gender, 
                LeadTypeId = tracked.LeadTypeId,
                Login = tracked.Login, 
                MiddleName = tracked.MiddleName ?? "", 
                MobilePhone = tracked.MobilePhone ?? "", 
                OkayToCall = tracked.OkayToCall,
                OkayToEmail = tracked.OkayToEmail, 
                OkayToMail = tracked.OkayToMail, 
                PaymentTypeId = tracked.PaymentTypeId ,
                SpecialNeeds = tracked.SpecialNeeds, 
                State = tracked.State,
                Address1 = tracked.Address1 ?? "", 
                AllowLogin = tracked.AllowLogin,
                DetailType = tracked.DetailType,
                LastUpdateTimeStamp = tracked.LastUpdateTimeStamp, 
                Occupation = tracked.Occupation, 
                AccountNumber = tracked.AccountNumber, 
                Address2 = tracked.Address2 ?? "",
                InternalAlertMessage = tracked.InternalAlertMessage, 
                NameOnCard = tracked.NameOnCard,
                NighttimePhone = tracked.NighttimePhone ?? "", 
                ReferredBy = tracked.ReferredBy 
            };
        }

        /// <summary>
        /// Combines the tracked Id with the DTO from ToCustomerDetailsDto, so the result gets the
        /// same null-to-empty substitutions and lacks Synced and RowTrack.
        /// </summary>
        public static CustomerDto ToCustomerDto(this TrackedCustomer tracked)
        {
            var customerDetails = tracked.ToCustomerDetailsDto();
            var resul = new CustomerDto
            {
                Id = tracked.Id,
                CustomerDetails = customerDetails
            };
            return resul;
        }



        /// <summary>
        /// Compares the eight listed settings including Id, so two entries with identical settings
        /// but different ids are unequal; a null argument throws NullReferenceException on the
        /// first member access, as in every overload below.
        /// </summary>
        public static bool AreEquals(this CustomerFieldsDto source, CustomerFieldsDto target)
        {
            return source.AdminCreateAppointment == target.AdminCreateAppointment &&
                   source.AdminCustomerView == target.AdminCustomerView &&
                   source.CustomerViewRegistration == target.CustomerViewRegistration &&
                   source.DisplayName == target.DisplayName && source.FieldName == target.FieldName &&
                   source.FieldType == target.FieldType && source.Id == target.Id &&
                   source.SortOrder == target.SortOrder;
        }

        /// <summary>
        /// Checks all five status fields, so a change in wording or sort position alone counts as a
        /// difference.
        /// </summary>
        public static bool AreEquals(this CustomerStatusDto source, CustomerStatusDto target)
        {
            return source.ClientId == target.ClientId && source.Description == target.Description &&
                   source.Id == target.Id && source.SortOrder == target.SortOrder &&
                   source.StatusType == target.StatusType;
        }

        /// <summary>
        /// Uses the status field set minus StatusType: client, description, id and sort order.
        /// </summary>
        public static bool AreEquals(this CustomerTypesDto source, CustomerTypesDto target)
        {
            return source.ClientId == target.ClientId && source.Description == target.Description &&
                   source.Id == target.Id && source.SortOrder == target.SortOrder;
        }

        /// <summary>
        /// Adds Display and TypeId to the client, description, id and sort-order checks.
        /// </summary>
        public static bool AreEquals(this ClientPaymentTypesDto source, ClientPaymentTypesDto target)
        {
            return source.Display == target.Display && source.ClientId == target.ClientId &&
                   source.Description == target.Description && source.Id == target.Id &&
                   source.SortOrder == target.SortOrder && source.TypeId == target.TypeId;
        }

        /// <summary>
        /// Uses the same four fields as the customer type comparison.
        /// </summary>
        public static bool AreEquals(this CustomerLeadTypesDto source, CustomerLeadTypesDto target)
        {
            return source.ClientId == target.ClientId && source.Description == target.Description &&
                   source.Id == target.Id && source.SortOrder == target.SortOrder;
        }

        /// <summary>
        /// Only first and last names are compared, so two employees with the same name but
        /// different ids are reported as equal.
        /// </summary>
        public static bool AreEquals(this EmployeesDto source, EmployeesDto target)
        {
            return source.LastName == target.LastName && source.FirstName == target.FirstName;
        }

    }
}
