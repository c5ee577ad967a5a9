using BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages;

namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages
{
   /// <summary>
   /// Static entry point to the failure message groups, for example
   /// FailMessages.Customers.PasswordLength.
   /// </summary>
   public class FailMessages
   {
       private static ReservesFailMessages _reserves;
       private static AppointmentsFailMessages _appointments;
       private static RecurringAppintmentsFailMessages _recurringAppintments;
       private static OutlookFailMessages _outlook;
       private static RecurringReservesFailMessages _recurringReserves;
       private static UnsyncItemsFailMessages _unsyncItems;
       private static PrivateAppointmentsFailMessages _privateAppointments;
       private static CustomersFailMessages _customers;
       private static AddonServicesFailMessages _addonServices;
       public static ReservesFailMessages Reserves
       {
           // The backing field is never assigned, so every read returns a new instance; none of
           // these getters keeps shared state.
           get { return _reserves ?? new ReservesFailMessages(); }

       }
       public static AppointmentsFailMessages Appointments
       {
           get { return _appointments ?? new AppointmentsFailMessages(); }
       }
       public static RecurringAppintmentsFailMessages RecurringAppointments
       {
           get { return _recurringAppintments ?? new RecurringAppintmentsFailMessages(); }
       }
       public static RecurringReservesFailMessages RecurringReserves
       {
           get { return _recurringReserves ?? new RecurringReservesFailMessages(); }
       }
       public static OutlookFailMessages Outlook
       {
           get { return _outlook ?? new OutlookFailMessages(); }
       }
       public static UnsyncItemsFailMessages UnsyncItems
       {
           get { return _unsyncItems ?? new UnsyncItemsFailMessages(); }
       }
       public static PrivateAppointmentsFailMessages PrivateAppointments
       {
           get { return _privateAppointments ?? new PrivateAppointmentsFailMessages(); }
       }
       public static CustomersFailMessages Customers
       {
           get { return _customers ?? new CustomersFailMessages(); }
       }
       public static AddonServicesFailMessages AddonServices
       {
           get { return _addonServices ?? new AddonServicesFailMessages(); }  
       }
   }
}
