/*
 * Pairs a display name with an integer value; the parameterless constructor leaves the name null
 * and Value at 0, and ToString shows both, e.g. name: 'Red', value: 3.
 */
using System.Windows.Forms;

namespace CheckComboBoxTest
{
    public class CCBoxItem
    {
        string name;
        public int Value { get; set; }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public CCBoxItem() { }
        public CCBoxItem(string name, int val)
        {
            this.name = name;
            Value = val;
        }

        public override string ToString()
        {
            return string.Format("name: '{0}', value: {1}", name, Value);
        }
    }
}
