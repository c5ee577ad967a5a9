using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelraVio.OutlookConnectUp.Common
{
    /// <summary>
    /// Small modal dialogs used by the views. Sizes follow the calling form: width is the caller's
    /// width, height (where given) the caller's height.
    /// </summary>
    public static class Prompt
    {
        private static readonly Color Blue = Color.FromArgb(0, 174, 219);

        /// <summary>
        /// Shows a message with one button on a blue band.
        /// </summary>
        public static void BlueShowDialog(string text, string caption, string buttonText, int height, int width)
        {
            using (var form = NewDialog(caption, Math.Max(height, 160), width))
            {
                var label = NewMessage(text, form);
                label.BackColor = Blue;
                label.ForeColor = Color.White;
                var button = NewButton(buttonText, DialogResult.OK, form, 0);
                form.AcceptButton = button;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Shows an error message with one button. Returns true when the button was pressed.
        /// </summary>
        public static bool errorForm(string text, string buttonText, int width)
        {
            using (var form = NewDialog(Session.AppEnviroment.ProductName, 160, width))
            {
                var label = NewMessage(text, form);
                label.ForeColor = Color.FromArgb(200, 92, 92);
                var button = NewButton(buttonText, DialogResult.OK, form, 0);
                form.AcceptButton = button;
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// Asks whether to save. Returns (int)DialogResult.OK (1) for the first button,
        /// (int)DialogResult.Cancel (2) for the second one and 0 when the dialog is closed
        /// otherwise.
        /// </summary>
        public static int CancelDialog(string caption, string text, string okText, string cancelText, int height, int width)
        {
            using (var form = NewDialog(caption, Math.Min(Math.Max(height / 3, 160), 240), width))
            {
                NewMessage(text, form);
                var ok = NewButton(okText, DialogResult.OK, form, 1);
                NewButton(cancelText, DialogResult.Cancel, form, 0);
                form.AcceptButton = ok;
                return ToResult(form.ShowDialog(), form);
            }
        }

        /// <summary>
        /// Asks whether to cancel the appointment. Returns 1 for the cancel-appointment button, 2
        /// for the close button and 0 when the dialog is closed otherwise.
        /// </summary>
        public static int CancelAppointmentMsg(string caption, string text, string buttonText, int height, int width)
        {
            using (var form = NewDialog(caption, Math.Min(Math.Max(height / 3, 160), 240), width))
            {
                NewMessage(text, form);
                NewButton(buttonText, DialogResult.OK, form, 1);
                NewButton("Close", DialogResult.Cancel, form, 0);
                return ToResult(form.ShowDialog(), form);
            }
        }

        private static int ToResult(DialogResult result, Form form)
        {
            // Closing the window without a button gives Cancel too, so the pressed button is
            // recorded in Tag and only that counts.
            if (form.Tag is DialogResult pressed && pressed == result)
                return (int)result;
            return 0;
        }

        private static Form NewDialog(string caption, int height, int width)
        {
            return new Form
            {
                Text = caption,
                Width = Math.Max(Math.Min(width, 520), 320),
                Height = height,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterScreen,
                MaximizeBox = false,
                MinimizeBox = false,
                ShowInTaskbar = false,
                TopMost = true,
                BackColor = Color.White,
                Font = new Font("Segoe UI", 9F)
            };
        }

        private static Label NewMessage(string text, Form form)
        {
            var label = new Label
            {
                Text = text,
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                TextAlign = ContentAlignment.MiddleCenter
            };
            form.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// Buttons sit in a bottom strip, right to left by position.
        /// </summary>
        private static Button NewButton(string text, DialogResult result, Form form, int position)
        {
            var strip = form.Controls["strip"] as Panel;
            if (strip == null)
            {
                strip = new Panel { Name = "strip", Dock = DockStyle.Bottom, Height = 44 };
                form.Controls.Add(strip);
            }
            var button = new Button
            {
                Text = text,
                DialogResult = result,
                Width = 110,
                Height = 28,
                FlatStyle = FlatStyle.Flat,
                BackColor = Blue,
                ForeColor = Color.White,
                Top = 8,
                Left = form.ClientSize.Width - (position + 1) * 122
            };
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.Click += (sender, e) => form.Tag = result;
            strip.Controls.Add(button);
            return button;
        }
    }
}
