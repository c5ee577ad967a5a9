/*
 * Holds numbered constants shared across the program. Several of them are cast to int and compared
 * with numbers returned by the API, so their explicit values matter more than their names.
 */
namespace BelraVio.OutlookConnectUp.Common.Enums
{
    public enum ActionTypes
    {
        NewAppointment = 1,
        DeleteAppointment = 2,
        UpdateAppointment = 3,
        NewReserve = 4,
        DeleteReserve = 5,
        UpdateReserve = 6,
        NewPrivateAppointment = 7,
        UpdatePrivateAppoinment = 8,
        SetToPrivateAppointment = 9,
        SetToRegularAppointment = 10,
        DeletePrivateAppointment = 11,
        NewCustomer = 12,
        UpdateCustomer = 13,
        DeleteCustomer = 14,
        UpdateRecurringRecurringItem = 15,
        UpdateRecurringReserve = 16,
        DeleteRecurringAppointment = 17, 
        DeleteRecurringReserve = 18
    };

    public enum AppItemTypes
    {
        Outlook = 0,
        BelraVio = 1
    };

    public enum AppointmentsInternalTypeIds
    {

        RegularReserve = 6,
        RecurringReserve = 8
    };

    /// <summary>
    /// NotDefined is 0, so it is the value an unset field of this type holds.
    /// </summary>
    public enum ApptLocalStatus
    {
        NotDefined = 0,
        Modified = 1,
        Exist = 2,
        NotExist = 3
    };

    /// <summary>
    /// NotAuthenticated is 0 and is therefore the default for an unset field of this type.
    /// </summary>
    public enum AuthenticationStatus
    {
        // ReSharper disable once InconsistentNaming
        NotAuthenticated = 0,
        // ReSharper disable once InconsistentNaming
        Authenticated = 1
    };

    public enum CancelAppointment
    {
        Others = 0,
        CancelAppointment = 1
    };

    public enum LocalApptSource
    {
        TrackedAppointments = 1,
        UnSyncItems = 2
    };

    public enum ObjectTypes
    {
        Appointment = 0,
        Reserve = 1,
        PrivateAppointment = 2,
        Customer = 3,
        RecurringAppointment = 4,
        RecurringReserve = 5,
        Recurrence = 6
    };

    public enum OpenApponintmentTypes 
    {
        Series = 1,
        Occurrence = 2,
        Regular = 3
    };

    public enum RecurAtTypes
    {
        Every = 0,
        Number = 1
    };

    public enum RecurEveryClassifications
    {
        Both = 0,
        Reserve = 2,
        Appointment = 3
    };

    public enum RecurrenceTypes
    {
        daily = 0,
        Week = 1,
        Month = 2,
        Year = 3
    };

    public enum RecurringObjectTypes
    {
        Appointment = 1,
        Reserve = 2
    };

    /// <summary>
    /// ResponseHandler's CreateResponse and CreateBooleanResponse compare Successfull, cast to int,
    /// with ResponseDataDto.status, so zero has to stay the success value; any other number is
    /// stored as the status id.
    /// </summary>
    public enum ResponseCodes
    {
        Successfull = 0,
        ErrorOccured = 1,
        AuthenticationFailed = 2,
        AccessNotAllowed = 3,
        ViewOnlyUser = 4
    };

    /// <summary>
    /// Chooses how ResponseHandler's SendResponse and ExtractResponseObject unwrap the stored
    /// object. ReturnNothing is SendResponse's default and makes it return null whenever an object
    /// is stored.
    /// </summary>
    public enum ResponseHandlerResponseOptions
    {
        ReturnDetails = 0,
        ReturnSingle = 1,
        ReturnNull = 2,
        ReturnNothing =3
    };

    /// <summary>
    /// Offline is 0, so an unset field of this type reads as offline.
    /// </summary>
    public enum AppStatus
    {
        // ReSharper disable once InconsistentNaming
        Offline = 0,
        // ReSharper disable once InconsistentNaming
        OnLine = 1
    };
}
