/*
 * Replays queued customer creations and updates against the customers API. The current customer
 * data is read from the tracked-customers table using the action's RowTrack. On success, Add
 * stores the API's version of the customer locally and marks it synced. On an API failure, both
 * methods copy the API message into the action's ErrorDescription, save the action through the
 * unsync context and return false.
 */
using System.Linq;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Extensions;

namespace BelraVio.OutlookConnectUp.UnSyncRepositories
{
    public class CustomersUnSyncRepository
    {
        private static ApiRepositories.CustomersRepository Customers => ApiRepositories.Api.Services.Customers;
        private static DbRepositories.TrackedCustomersRepository TrackedCustomers => DbRepositories.Db.Tables.TrackedCustomers;
        private readonly UnSyncContext _unSyncContext;

        public CustomersUnSyncRepository()
        {
            _unSyncContext = new UnSyncContext();
        }

        /// <summary>
        /// Returns false without touching the action when no tracked customer matches RowTrack.
        /// Otherwise, a successful API call returns UpdateCustomer's result.
        /// </summary>
        public bool Add(UnSyncedAction action)
        {
            var trackedCustomer = TrackedCustomers.GetCustomer(action.RowTrack).FirstOrDefault();
            if (trackedCustomer == null) return false;

            var createResponse = Customers.Add(trackedCustomer.ToCustomerDetailsDto());

            if (createResponse.ResponseObject != null)
            {
                // The record is rebuilt from the API response with the new API Id. EntryId and
                // RowTrack are then copied from the old local row so the update lands on that same
                // row.
                var trackedCustomerDetails = createResponse.ResponseObject.CustomerDetails.ToTrackedCustomer(createResponse.ResponseObject.Id);

                trackedCustomerDetails.Synced = true;
                trackedCustomerDetails.EntryId = trackedCustomer.EntryId;
                trackedCustomerDetails.RowTrack = action.RowTrack;

                return TrackedCustomers.UpdateCustomer(trackedCustomerDetails, true);
            }

            action.ErrorDescription = createResponse.ResponseMessage;

            _unSyncContext.UnSyncActions.Update(action);

            return false;
        }

        /// <summary>
        /// Sends the tracked customer's current details under its stored Id. It returns true as
        /// soon as the API reports success, and writes nothing locally in that case.
        /// </summary>
        public bool Update(UnSyncedAction action)
        {
            var trackedCustomer = TrackedCustomers.GetCustomer(action.RowTrack).FirstOrDefault();
            if (trackedCustomer == null) return false;

            var createResponse = Customers.Update(trackedCustomer.ToCustomerDetailsDto(), trackedCustomer.Id);

            if (createResponse.ResponseObject) return true;

            action.ErrorDescription = createResponse.ResponseMessage;

            _unSyncContext.UnSyncActions.Update(action);

            return false;
        }
    }
}
