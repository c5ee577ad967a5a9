using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelraVio.OutlookConnectUp.Views
{
    /// <summary>
    /// A small "please wait" window with a status text. It is shown modally on its own thread
    /// while a view loads, centred over that view, and closed through Invoke.
    /// </summary>
    public class LoadingPanel : Form
    {
        private readonly Label lbStatus;
        private readonly ProgressBar pbLoading;
        private readonly Form _formObject;

        public LoadingPanel(string statusText, dynamic formObject)
        {
            _formObject = formObject as Form;

            Name = "LoadingPanel";
            Text = Session.AppEnviroment.ProductName;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            Size = new Size(320, 90);

            lbStatus = new Label
            {
                Text = statusText,
                Font = new Font("Segoe UI", 10F),
                ForeColor = Color.FromArgb(56, 56, 56),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Top,
                Height = 50
            };
            pbLoading = new ProgressBar
            {
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 30,
                Dock = DockStyle.Bottom,
                Height = 16
            };
            Controls.Add(pbLoading);
            Controls.Add(lbStatus);
        }

        /// <summary>
        /// The text shown while waiting.
        /// </summary>
        public string StatusText
        {
            get { return lbStatus.Text; }
            set { lbStatus.Text = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Centred over the view it waits for, or over the screen when there is none.
            var area = _formObject != null && !_formObject.IsDisposed
                ? _formObject.Bounds
                : Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Left + (area.Width - Width) / 2, area.Top + (area.Height - Height) / 2);
        }
    }
}
