/*
 * Copies the password panel's visibility onto the retype-password panel so both show or hide
 * together.
 */
using System;
using System.Windows.Forms;
using MetroFramework.Forms;
using BelraVio.OutlookConnectUp.Session;
using MetroFramework;
using System.Timers;

namespace BelraVio.OutlookConnectUp.Views
{
    public partial class CustomerDetails : MetroForm
    {
        private delegate void InvokeDelegate();

        private void PasswordControlVisibleChanged(object sender, EventArgs e)
        {
            // Assigning rather than toggling keeps both panels in step on repeated calls.
            pnretypepassword.Visible = pnpassword.Visible;
        }
    }
}
