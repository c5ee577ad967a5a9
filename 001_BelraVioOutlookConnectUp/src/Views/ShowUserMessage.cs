using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Shows the message the service sends to the add-in's users.
    /// </summary>
    public class ShowUserMessage : Form
    {
        private readonly Label lbMessage;
        private readonly Button btnOk;

        public ShowUserMessage(string message)
        {
            Name = "ShowUserMessage";
            Text = Session.AppEnviroment.ProductName;
            Icon = Properties.Resources.BelraVioIcon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.White;
            Size = new Size(460, 220);

            lbMessage = new Label
            {
                Text = message,
                Font = new Font("Segoe UI", 10F),
                ForeColor = Color.FromArgb(56, 56, 56),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill,
                Padding = new Padding(12)
            };
            btnOk = new Button
            {
                Text = "Ok",
                DialogResult = DialogResult.OK,
                Dock = DockStyle.Bottom,
                Height = 34,
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(0, 174, 219),
                ForeColor = Color.White
            };
            btnOk.Click += (sender, e) => Close();
            Controls.Add(lbMessage);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
        }
    }
}
