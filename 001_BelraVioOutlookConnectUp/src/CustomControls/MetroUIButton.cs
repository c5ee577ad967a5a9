using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelraVio.OutlookConnectUp.CustomControls
{
    /// <summary>
    /// A flat button that swaps its colours while the mouse is over it ("sobre") and back when it
    /// leaves ("no sobre").
    /// </summary>
    public class MetroUIButton : Button
    {
        public Color BackColorMouseSobre { get; set; } = Color.White;
        public Color BackColorMouseNoSobre { get; set; } = Color.FromArgb(0, 174, 219);
        public Color ForeColorMouseSobre { get; set; } = Color.FromArgb(0, 174, 219);
        public Color ForeColorMouseNoSobre { get; set; } = Color.White;

        protected override void OnMouseEnter(EventArgs e)
        {
            BackColor = BackColorMouseSobre;
            ForeColor = ForeColorMouseSobre;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            BackColor = BackColorMouseNoSobre;
            ForeColor = ForeColorMouseNoSobre;
            base.OnMouseLeave(e);
        }
    }
}
