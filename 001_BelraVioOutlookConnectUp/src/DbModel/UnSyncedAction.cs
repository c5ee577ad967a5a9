/*
 * Holds one logged action that failed to sync: its row tracking text, object type, action type,
 * description, error text and creation time. ActionTypeStringValue builds a readable label from
 * ActionType on every read, so the label always follows the current ActionType.
 */
using BelraVio.OutlookConnectUp.Common.Enums;
using System;

namespace BelraVio.OutlookConnectUp.DbModel
{
    public class UnSyncedAction
    {
        public int Id { get; set; }

        public string RowTrack { get; set; }

        public ObjectTypes ObjectType { get; set; }

        public string Description { get; set; }

        public string ErrorDescription { get; set; }

        public ActionTypes ActionType { get; set; }

        private string _actionTypeString;
        public string ActionTypeStringValue
        {
            get
            {
                // Maps each listed ActionType to a fixed label, e.g. ActionTypes.NewReserve reads
                // as "New Reserve"; the four delete actions give labels beginning with
                // "RemoveRecurrences".
                switch (ActionType)
                {
                    case ActionTypes.DeleteAppointment:
                        return "RemoveRecurrences Appointment";
                    case ActionTypes.DeleteCustomer:
                        return "RemoveRecurrences Customer";
                    case ActionTypes.DeletePrivateAppointment:
                        return "RemoveRecurrences Private Appointment";
                    case ActionTypes.DeleteReserve:
                        return "RemoveRecurrences Reserve";
                    case ActionTypes.NewAppointment:
                        return "New Appointment";
                    case ActionTypes.NewCustomer:
                        return "New Customer";
                    case ActionTypes.NewPrivateAppointment:
                        return "New Private Appointment";
                    case ActionTypes.UpdateAppointment:
                        return "Update Appointment";
                    case ActionTypes.NewReserve:
                        return "New Reserve";
                    case ActionTypes.SetToPrivateAppointment:
                        return "Set To Private Appointment";
                    case ActionTypes.SetToRegularAppointment:
                        return "Set To Regular Appointment";
                    case ActionTypes.UpdateCustomer:
                        return "Update Customer";
                    case ActionTypes.UpdatePrivateAppoinment:
                        return "Update Private Appointment";
                    case ActionTypes.UpdateReserve:
                        return "Update Reserve";
                    // Any ActionTypes value without its own case reads as an empty label.
                    default:
                        return "";
                }
            }
            set
            {
                _actionTypeString = value;
            }
        }

        public DateTime DateCreated { get; set; }
    }
}
