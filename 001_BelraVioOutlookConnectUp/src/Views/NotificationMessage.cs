using System;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// A tray notification of the sync process. Created with a message, it shows that message as
    /// a balloon at once; Close removes the tray icon. It is created on the sync worker thread,
    /// so it never shows a window of its own.
    /// </summary>
    public class NotificationMessage : Form
    {
        private readonly NotifyIcon notifyIconSync;

        public NotificationMessage()
        {
            Name = "NotificationMessage";
            Text = AppEnviroment.ProductName;
            ShowInTaskbar = false;
            notifyIconSync = new NotifyIcon
            {
                Icon = Properties.Resources.BelraVioIcon,
                Text = AppEnviroment.ProductName
            };
        }

        public NotificationMessage(string message) : this()
        {
            try
            {
                notifyIconSync.Visible = true;
                notifyIconSync.ShowBalloonTip(5000, AppEnviroment.ProductName, message, ToolTipIcon.Info);
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                notifyIconSync.Visible = false;
                notifyIconSync.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
