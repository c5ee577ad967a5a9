// Stand-in for MetroFramework (MetroModernUI): the style enums and MetroMessageBox, written from
// the add-in's views. The enums only style; the message box shows a real MessageBox.
using System.Windows.Forms;

namespace MetroFramework
{
    public enum MetroColorStyle
    {
        Default,
        Blue
    }

    public enum MetroLabelWeight
    {
        Regular,
        Bold
    }

    public enum MetroCheckBoxSize
    {
        Small,
        Medium
    }

    public static class MetroMessageBox
    {
        /// <summary>Shows the message over the owner window and returns the button the user chose.</summary>
        public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, message, title, buttons, icon);
        }
    }
}
