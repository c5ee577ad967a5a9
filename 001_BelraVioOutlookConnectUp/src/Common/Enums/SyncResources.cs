/*
 * Names the resource a sync is working on. Starting (0) and Completed (18) bracket the resource
 * kinds between them, while NotSyncing and Inactive use 99 and 100, outside that sequence.
 */
namespace BelraVio.OutlookConnectUp.Common.Enums
{
    public enum SyncResources
    {
        Starting = 0,
        Locations = 1,
        Services = 2,
        CustomerFields = 3,
        CustomerStatus = 4,
        CustomerTypes = 5,
        CustomerPaymentTypes = 6,
        CustomerLeadTypes = 7,
        Employees = 8,
        Reserves = 9,
        Appointments = 10,
        UnSyncItems = 11,
        RecurringAppointments = 12,
        RecurringReserves = 13,
        NativeAppointments = 14,
        AppointmentStatuses = 15,
        Rooms = 16,
        RoomServices = 17,
        Completed = 18,
        NotSyncing = 99,
        Inactive = 100
    }
}
