// Stand-in for MetroFramework.Forms.MetroForm and MetroFormShadowType (MetroModernUI), written
// from the add-in's views: a plain Form whose Resizable sets whether the user can resize it and
// whose DisplayHeader draws the form's title in its top padding.
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework.Forms
{
    public enum MetroFormShadowType
    {
        None,
        AeroShadow
    }

    public class MetroForm : Form
    {
        private bool _displayHeader = true;
        private bool _resizable = true;

        public MetroForm()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public MetroFormShadowType ShadowType { get; set; }

        /// <summary>Whether the title is drawn at the top of the form.</summary>
        public bool DisplayHeader
        {
            get { return _displayHeader; }
            set { _displayHeader = value; Invalidate(); }
        }

        /// <summary>Whether the user can resize the form.</summary>
        public bool Resizable
        {
            get { return _resizable; }
            set
            {
                _resizable = value;
                FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
            }
        }

        /// <summary>
        /// Keeps the form at least at its MinimumSize, as Windows does; Mono's AutoSize layout
        /// sets the size from the docked children alone (a few pixels wide) past it.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, System.Math.Max(width, MinimumSize.Width), System.Math.Max(height, MinimumSize.Height), specified);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_displayHeader)
            {
                var header = new Rectangle(Padding.Left, 0, ClientSize.Width - Padding.Horizontal, Padding.Top);
                using (var font = new Font(Font.FontFamily, 18f))
                {
                    TextRenderer.DrawText(e.Graphics, Text, font, header, ForeColor,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }
    }
}
