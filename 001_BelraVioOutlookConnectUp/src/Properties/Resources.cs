using System.Drawing;
using System.IO;

namespace BelraVio.OutlookConnectUp.Properties
{
    /// <summary>
    /// Strongly-typed access to the add-in's embedded resources: the table scripts under
    /// Resources/*.sql and the images under Resources/Images. Each read loads a new object from
    /// the assembly, as a generated resource class does.
    /// </summary>
    internal class Resources
    {
        private const string Prefix = "BelraVio.OutlookConnectUp.Resources.";

        internal Resources()
        {
        }

        private static Stream GetStream(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream(Prefix + name);
        }

        private static string GetString(string name)
        {
            using (var reader = new StreamReader(GetStream(name + ".sql")))
            {
                return reader.ReadToEnd();
            }
        }

        private static Bitmap GetBitmap(string name)
        {
            // The pixels are copied, so the bitmap does not depend on the stream staying open.
            using (var stream = GetStream("Images." + name + ".png"))
            using (var image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        private static Icon GetIcon(string name)
        {
            using (var stream = GetStream("Images." + name + ".ico"))
            {
                return new Icon(stream);
            }
        }

        #region Table scripts
        internal static string Naps => GetString("Naps");
        internal static string RecurringNapts => GetString("RecurringNapts");
        internal static string DbMigrations => GetString("DbMigrations");
        internal static string TrackedAppointments => GetString("TrackedAppointments");
        internal static string PrivateAppointments => GetString("PrivateAppointments");
        internal static string RaptDetails => GetString("RaptDetails");
        internal static string RaptMaster => GetString("RaptMaster");
        internal static string RaptMasterAddonServices => GetString("RaptMasterAddonServices");
        internal static string TrackedCustomers => GetString("TrackedCustomers");
        internal static string TrackedServices => GetString("TrackedServices");
        internal static string UnSyncItemsPool => GetString("UnSyncItemsPool");
        internal static string TrackedClientPaymentTypes => GetString("TrackedClientPaymentTypes");
        internal static string TrackedCustomerFields => GetString("TrackedCustomerFields");
        internal static string TrackedCustomerLeadTypes => GetString("TrackedCustomerLeadTypes");
        internal static string TrackedCustomerStatus => GetString("TrackedCustomerStatus");
        internal static string TrackedCustomerTypes => GetString("TrackedCustomerTypes");
        internal static string UnSyncedActions => GetString("UnSyncedActions");
        internal static string TrackedEmployees => GetString("TrackedEmployees");
        internal static string TrackedEmployeeLocations => GetString("TrackedEmployeeLocations");
        internal static string TrackedLocations => GetString("TrackedLocations");
        internal static string TrackedAddonServices => GetString("TrackedAddonServices");
        internal static string TrackedAppointmentFieldSet => GetString("TrackedAppointmentFieldSet");
        internal static string TrackedRooms => GetString("TrackedRooms");
        internal static string TrackedRoomServices => GetString("TrackedRoomServices");
        #endregion

        #region Images
        internal static Icon BelraVioIcon => GetIcon("BelraVioIcon");
        internal static Bitmap about => GetBitmap("about");
        internal static Bitmap AppointmentIcon => GetBitmap("AppointmentIcon");
        internal static Bitmap back_chevronbtn => GetBitmap("back_chevronbtn");
        internal static Bitmap calendar_grey => GetBitmap("calendar_grey");
        internal static Bitmap CustomerIcon => GetBitmap("CustomerIcon");
        internal static Bitmap groups_grey => GetBitmap("groups_grey");
        internal static Bitmap icon => GetBitmap("icon");
        internal static Bitmap OutlookAPlogo => GetBitmap("OutlookAPlogo");
        internal static Bitmap ReserveIcon => GetBitmap("ReserveIcon");
        internal static Bitmap reserver_black2 => GetBitmap("reserver_black2");
        internal static Bitmap search_grey => GetBitmap("search_grey");
        internal static Bitmap services_grey => GetBitmap("services_grey");
        internal static Bitmap small_close => GetBitmap("small_close");
        internal static Bitmap synchronize_grey => GetBitmap("synchronize_grey");
        internal static Bitmap Update => GetBitmap("Update");
        #endregion
    }
}
