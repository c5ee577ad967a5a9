using System;
using System.Drawing;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Configuration;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// Shows the product name, the add-in version and the database version.
    /// </summary>
    public class AboutView : Form
    {
        private readonly PictureBox pbLogo;
        private readonly Label lbProduct;
        private readonly Label lbVersion;
        private readonly Label lbDbVersion;
        private readonly Button btnClose;

        public AboutView()
        {
            Name = "AboutView";
            Text = "About " + AppEnviroment.ProductName;
            Icon = Properties.Resources.BelraVioIcon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.White;
            Font = new Font("Segoe UI", 10F);
            ClientSize = new Size(420, 250);

            pbLogo = new PictureBox
            {
                BackgroundImage = Properties.Resources.OutlookAPlogo,
                BackgroundImageLayout = ImageLayout.Stretch,
                Location = new Point(105, 15),
                Size = new Size(210, 45)
            };
            lbProduct = new Label
            {
                Text = AppEnviroment.ProductName,
                Font = new Font("Segoe UI", 12F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(10, 75),
                Size = new Size(400, 28)
            };
            lbVersion = new Label
            {
                Text = "Version " + About.CurrentVersion,
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(10, 110),
                Size = new Size(400, 24)
            };
            lbDbVersion = new Label
            {
                Text = "Database version " + About.DbDelta,
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(10, 136),
                Size = new Size(400, 24)
            };
            btnClose = new Button
            {
                Text = "Close",
                Location = new Point(155, 190),
                Size = new Size(110, 32),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(0, 174, 219),
                ForeColor = Color.White
            };
            btnClose.Click += (sender, e) => Close();

            Controls.AddRange(new Control[] { pbLogo, lbProduct, lbVersion, lbDbVersion, btnClose });
            AcceptButton = btnClose;
        }
    }
}
