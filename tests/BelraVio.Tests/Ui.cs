using System.Reflection;
using System.Windows.Forms;

namespace BelraVio.Tests
{
    /// <summary>Reaches a view's controls by their field names, as a user reaches them on screen.</summary>
    public static class Ui
    {
        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public static void Type(object form, string name, string text)
        {
            Field<Control>(form, name).Text = text;
        }

        /// <summary>Clicks a button: raises its Click handlers even when the form is not shown.</summary>
        public static void Click(object form, string name)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Field<Control>(form, name), new object[] { System.EventArgs.Empty });
        }
    }
}
