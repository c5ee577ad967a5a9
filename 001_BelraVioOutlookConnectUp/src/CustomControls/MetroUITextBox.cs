using System;
using System.Windows.Forms;

namespace BelraVio.OutlookConnectUp.CustomControls
{
    /// <summary>
    /// A bordered text box. CustomText is its value; the Metro* properties are passed to the inner
    /// box, and its key events are raised by this control.
    /// </summary>
    public class MetroUITextBox : UserControl
    {
        private readonly TextBox _textBox;
        private bool _activatePasswordChar;
        private char _passwordChar;

        public MetroUITextBox()
        {
            _textBox = new TextBox
            {
                BorderStyle = BorderStyle.FixedSingle,
                Dock = DockStyle.Fill
            };
            _textBox.KeyUp += (sender, e) => OnKeyUp(e);
            _textBox.KeyDown += (sender, e) => OnKeyDown(e);
            _textBox.KeyPress += (sender, e) => OnKeyPress(e);
            _textBox.TextChanged += (sender, e) => OnTextChanged(e);
            Controls.Add(_textBox);
        }

        public string CustomText
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value ?? ""; }
        }

        public string MetroText
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value ?? ""; }
        }

        public bool MetroMultine
        {
            get { return _textBox.Multiline; }
            set { _textBox.Multiline = value; }
        }

        public ScrollBars MetroScrollBars
        {
            get { return _textBox.ScrollBars; }
            set { _textBox.ScrollBars = value; }
        }

        public bool ActivatePasswordChar
        {
            get { return _activatePasswordChar; }
            set
            {
                _activatePasswordChar = value;
                _textBox.PasswordChar = value ? _passwordChar : '\0';
            }
        }

        public char PasswordChar
        {
            get { return _passwordChar; }
            set
            {
                _passwordChar = value;
                _textBox.PasswordChar = _activatePasswordChar ? value : '\0';
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            _textBox.Enabled = Enabled;
            base.OnEnabledChanged(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _textBox.Focus();
        }
    }
}
