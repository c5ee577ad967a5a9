using System.ComponentModel;
using System.Drawing.Text;
using System.Windows.Forms;

namespace BelraVio.OutlookConnectUp.CustomControls
{
    /// <summary>
    /// A label that draws its text with the chosen text rendering hint, so captions look smooth.
    /// </summary>
    public class SmoothLabel : Label
    {
        private TextRenderingHint _textRenderingHint = TextRenderingHint.SystemDefault;

        [DefaultValue(TextRenderingHint.SystemDefault)]
        public TextRenderingHint TextRenderingHint
        {
            get { return _textRenderingHint; }
            set
            {
                _textRenderingHint = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = _textRenderingHint;
            base.OnPaint(e);
        }
    }
}
