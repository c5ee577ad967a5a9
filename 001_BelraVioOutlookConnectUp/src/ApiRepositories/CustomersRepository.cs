using System;
using System.Collections.Generic;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using RestSharp;

namespace BelraVio.OutlookConnectUp.ApiRepositories
{
    /// <summary>
    /// Customers of the configured client master and the lookup lists that describe them (fields,
    /// statuses, types, lead types and payment types). Every method logs and returns null on an
    /// exception.
    /// </summary>
    public class CustomersRepository : BaseRepository
    {
        private const string ResourceName = "customers";

        /// <summary>
        /// Reads the listed customers in one page; null on a failed call or a non-zero status.
        /// </summary>
        public IEnumerable<CustomerDto> GetCustomersByIds(int[] customerIds)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET);
                builder.Resource(ResourceName)
                    .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                    .DataIntegerArrayParameter(ApiRequest.Ids, customerIds)
                    .DataIntegerParameter(ApiRequest.DataItemsPerPage, customerIds.Length)
                    .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                if (response.Data == null) return null;
                if (response.Data.status != 0) return null;
                var items = JsonConvert.DeserializeObject<ResponseDto<BaseDto<CustomerDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                return items.Details.Items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// One page of up to 100 customers whose searchField holds searchCriteria, narrowed by
        /// searchField2 when searchCriteria2 is not empty. The three phone fields share one search
        /// key. Null on a failed call or a non-zero status.
        /// </summary>
        public IEnumerable<CustomerDto> SearchCustomers(string searchField, string searchCriteria, string searchField2, string searchCriteria2, int page = 0)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET);
                builder.Resource(ResourceName)
                    .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                    .DataIntegerParameter(ApiRequest.DataItemsPerPage, 100)
                    .DataIntegerParameter(ApiRequest.DataPageOffset, page)
                    .DataStringParameter(SearchKey(searchField), searchCriteria.EncodeToJson());
                if (!string.IsNullOrEmpty(searchCriteria2))
                {
                    builder.DataStringParameter(SearchKey(searchField2), searchCriteria2.EncodeToJson());
                }
                builder.DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                if (response.Data == null) return null;
                if (response.Data.status != 0) return null;
                var items = JsonConvert.DeserializeObject<ResponseDto<BaseDto<CustomerDto>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                return items.Details.Items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        private static string SearchKey(string searchField)
        {
            switch (searchField.ToLower())
            {
                case "firstname": return ApiRequest.SearchFirstName;
                case "lastname": return ApiRequest.SearchLastname;
                case "middlename": return ApiRequest.SearchMiddleName;
                case "email": return ApiRequest.SearchEmail;
                case "postalcode": return ApiRequest.SearchPostalCode;
                case "state": return ApiRequest.SearchState;
                case "address1": return ApiRequest.SearchAddress1;
                case "daytimephone":
                case "mobilephone":
                case "nighttimephone": return ApiRequest.SearchPhone;
                default: return searchField;
            }
        }

        /// <summary>
        /// Creates the customer; on success the result holds the created customer with the id
        /// the service gave it.
        /// </summary>
        public ResponseHandlerDto<CustomerDto> Add(CustomerDetailsDto customer)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.CreateItem, Method.GET);
                builder.Resource(ResourceName)
                    .DataFullObjectParameter(SerializeCustomer(customer))
                    .DataBooleanParameter(ApiRequest.DataReturnRecursive, true)
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                var handler = new ResponseHandler<CustomerDto>();
                return handler.CreateResponse<ResponseDto<CustomerDto>>(response)
                    .SendResponse(ResponseHandlerResponseOptions.ReturnSingle);
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Writes the details onto the customer with the given id; the boolean result carries the
        /// service's status and message.
        /// </summary>
        public ResponseHandlerStructDto<bool> Update(CustomerDetailsDto customer, int customerId)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.UpdateItem, Method.GET);
                builder.Resource(ResourceName)
                    .DataIntegerParameter(ApiRequest.DataId, customerId)
                    .DataFullObjectParameter(SerializeCustomer(customer))
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                var handler = new ResponseHandler<object>();
                return handler.CreateBooleanResponse(response);
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        public ResponseHandlerStructDto<bool> Remove(int customerId)
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.DeleteItem, Method.GET);
                builder.Resource(ResourceName)
                    .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                    .DataIntegerParameter(ApiRequest.DataId, customerId)
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                var handler = new ResponseHandler<object>();
                return handler.CreateBooleanResponse(response);
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        public IEnumerable<CustomerFieldsDto> GetCustomerFields()
        {
            return GetLookup<CustomerFieldsDto>("customerfieldset");
        }

        public IEnumerable<CustomerStatusDto> GetCustomerStatus()
        {
            return GetLookup<CustomerStatusDto>("customerstatuses");
        }

        public IEnumerable<CustomerTypesDto> GetCustomerTypes()
        {
            return GetLookup<CustomerTypesDto>("customertypes");
        }

        public IEnumerable<CustomerLeadTypesDto> GetCustomerLeadTypes()
        {
            return GetLookup<CustomerLeadTypesDto>("customerleadtypes");
        }

        public IEnumerable<ClientPaymentTypesDto> GetClientPaymentTypes()
        {
            return GetLookup<ClientPaymentTypesDto>("clientpaymenttypes");
        }

        /// <summary>
        /// Reads every item of a lookup resource of the client master; null on a failed call, a
        /// non-zero status or an exception.
        /// </summary>
        private IEnumerable<T> GetLookup<T>(string resource) where T : class
        {
            try
            {
                var builder = new RequestBuilder(AppEnviroment.GetItemsByFilter, Method.GET);
                builder.Resource(resource)
                    .DataIntegerParameter(ApiRequest.DataClientMasterId, AppConfig.ClientMasterId)
                    .EndRequest();

                var response = RestClient.Execute<ResponseDataDto>(builder.Request);
                if (response.Data == null || response.Data.status != 0) return null;
                var items = JsonConvert.DeserializeObject<ResponseDto<BaseDto<T>>>(response.Content, AppEnviroment.JsonIgnoreMissingMembers);
                return items.Details.Items;
            }
            catch (Exception exception)
            {
                ErrorLog.LogTheError(exception);
                return null;
            }
        }

        /// <summary>
        /// Only the fields the service keeps for a customer are sent; the local tracking fields
        /// (Id, RowTrack, Synced, timestamps) stay out.
        /// </summary>
        private static string SerializeCustomer(CustomerDetailsDto customer)
        {
            return JsonConvert.SerializeObject(new
            {
                customer.ClientId,
                customer.EmployeeId,
                customer.FirstName,
                customer.MiddleName,
                customer.LastName,
                customer.Address1,
                customer.Address2,
                customer.City,
                customer.State,
                customer.PostalCode,
                customer.DaytimePhone,
                customer.NighttimePhone,
                customer.MobilePhone,
                customer.Email,
                customer.Login,
                customer.Password,
                customer.LeadTypeId,
                customer.PaymentTypeId,
                customer.OkayToContact,
                customer.OkayToCall,
                customer.OkayToEmail,
                customer.OkayToMail,
                customer.NameOnCard,
                customer.Employer,
                customer.Occupation,
                customer.BirthDate,
                customer.Gender,
                customer.CustomerStatusId,
                customer.AllowLogin,
                customer.CustomerTypeId,
                customer.AssignedToEmployeeId,
                customer.AccountNumber,
                customer.SpecialNeeds,
                customer.InternalAlertMessage,
                customer.ReferredBy
            }, AppEnviroment.JsonIgnoreMissingMembers);
        }
    }
}
