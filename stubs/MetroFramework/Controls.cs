// Stand-in for the MetroFramework.Controls (MetroModernUI) the add-in's views use, written from
// the views and their Designer files. Each control is the closest WinForms control; the Metro
// properties that only style (Style, UseStyleColors, UseSelectable, FontSize, FontWeight,
// DisplayFocus, the custom scrollbar settings) are plain properties.
using System.Windows.Forms;

namespace MetroFramework.Controls
{
    /// <summary>A drop-down list: the user picks one of its items.</summary>
    public class MetroComboBox : ComboBox
    {
        public MetroComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public MetroColorStyle Style { get; set; }

        public bool UseSelectable { get; set; }

        public bool UseStyleColors { get; set; }

        /// <summary>
        /// As on Windows: an object that is not in the list leaves the selection as it is (Mono's
        /// combo box would clear it).
        /// </summary>
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                if (value == null || Items.Contains(value)) base.SelectedItem = value;
            }
        }
    }

    public class MetroDateTime : DateTimePicker
    {
        public bool DisplayFocus { get; set; }
    }

    public class MetroLabel : Label
    {
        public MetroLabelWeight FontWeight { get; set; }

        public MetroColorStyle Style { get; set; }

        public bool UseStyleColors { get; set; }
    }

    public class MetroCheckBox : CheckBox
    {
    }

    public class MetroRadioButton : RadioButton
    {
        public MetroCheckBoxSize FontSize { get; set; }

        public bool UseSelectable { get; set; }
    }

    public class MetroPanel : Panel
    {
        public bool HorizontalScrollbarBarColor { get; set; }

        public bool HorizontalScrollbarHighlightOnWheel { get; set; }

        public int HorizontalScrollbarSize { get; set; }

        public bool VerticalScrollbarBarColor { get; set; }

        public bool VerticalScrollbarHighlightOnWheel { get; set; }

        public int VerticalScrollbarSize { get; set; }
    }

    public class MetroTabControl : TabControl
    {
        public bool UseSelectable { get; set; }
    }

    public class MetroTabPage : TabPage
    {
        public bool HorizontalScrollbarBarColor { get; set; }

        public bool HorizontalScrollbarHighlightOnWheel { get; set; }

        public int HorizontalScrollbarSize { get; set; }

        public bool VerticalScrollbarBarColor { get; set; }

        public bool VerticalScrollbarHighlightOnWheel { get; set; }

        public int VerticalScrollbarSize { get; set; }
    }

    /// <summary>
    /// A busy indicator: while Spinning it runs continuously, otherwise it shows Value out of
    /// Maximum.
    /// </summary>
    public class MetroProgressSpinner : ProgressBar
    {
        public MetroProgressSpinner()
        {
            Spinning = true;
        }

        public bool Spinning
        {
            get { return Style == ProgressBarStyle.Marquee; }
            set { Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous; }
        }

        public bool UseSelectable { get; set; }
    }
}
