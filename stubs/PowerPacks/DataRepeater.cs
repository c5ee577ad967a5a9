// Stand-in for Microsoft.VisualBasic.PowerPacks' DataRepeater, DataRepeaterItem,
// DataRepeaterItemEventArgs and DataRepeaterItemEventHandler, written from the add-in's
// UnSyncItemsView. The repeater makes one copy of its ItemTemplate per row of its DataSource:
// the template's controls are copied with their data bindings, and each copy is bound to its
// own row. A click selects a row (CurrentItem) and raises CurrentItemIndexChanged; DrawItem is
// raised for each row shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.PowerPacks
{
    public delegate void DataRepeaterItemEventHandler(object sender, DataRepeaterItemEventArgs e);

    public class DataRepeaterItemEventArgs : EventArgs
    {
        public DataRepeaterItemEventArgs(DataRepeaterItem dataRepeaterItem)
        {
            DataRepeaterItem = dataRepeaterItem;
        }

        public DataRepeaterItem DataRepeaterItem { get; }
    }

    /// <summary>One row of a DataRepeater (or its template): a panel holding the row's controls.</summary>
    public class DataRepeaterItem : Panel
    {
        /// <summary>The row's index in the data source; -1 for the template.</summary>
        public int ItemIndex { get; internal set; } = -1;
    }

    /// <summary>Lays its rows out top to bottom, scrolling when they don't fit.</summary>
    public class DataRepeater : FlowLayoutPanel
    {
        private readonly List<DataRepeaterItem> _items = new List<DataRepeaterItem>();
        private object _dataSource;
        private int _currentItemIndex = -1;

        public DataRepeater()
        {
            ItemTemplate = new DataRepeaterItem();
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
        }

        public event EventHandler CurrentItemIndexChanged;

        public event DataRepeaterItemEventHandler DrawItem;

        /// <summary>The row layout copied for every row.</summary>
        public DataRepeaterItem ItemTemplate { get; }

        // The repeater offers no way to add or delete rows; the add-in sets both to false.
        public bool AllowUserToAddItems { get; set; }

        public bool AllowUserToDeleteItems { get; set; }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                CreateItems();
            }
        }

        public DataRepeaterItem CurrentItem => _currentItemIndex >= 0 && _currentItemIndex < _items.Count ? _items[_currentItemIndex] : null;

        /// <summary>The selected row; a click on a row selects it.</summary>
        public int CurrentItemIndex
        {
            get { return _currentItemIndex; }
            set
            {
                if (value < -1 || value >= _items.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                if (value == _currentItemIndex)
                {
                    return;
                }
                SetCurrent(value);
                if (CurrentItem != null)
                {
                    ScrollControlIntoView(CurrentItem);
                }
                CurrentItemIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void SetCurrent(int index)
        {
            if (CurrentItem != null)
            {
                CurrentItem.BorderStyle = BorderStyle.None;
            }
            _currentItemIndex = index;
            if (CurrentItem != null)
            {
                CurrentItem.BorderStyle = BorderStyle.FixedSingle;
            }
        }

        private void CreateItems()
        {
            SuspendLayout();
            foreach (DataRepeaterItem old in _items)
            {
                Controls.Remove(old);
                old.Dispose();
            }
            _items.Clear();
            _currentItemIndex = -1;

            IList rows = ListOf(_dataSource);
            for (int i = 0; i < rows.Count; i++)
            {
                DataRepeaterItem item = CloneTemplate(i);
                _items.Add(item);
                Controls.Add(item);
                DrawItem?.Invoke(this, new DataRepeaterItemEventArgs(item));
            }
            if (_items.Count > 0)
            {
                SetCurrent(0);
            }
            ResumeLayout(true);
        }

        private static IList ListOf(object dataSource)
        {
            object list = ListBindingHelper.GetList(dataSource);
            if (list is IList rows)
            {
                return rows;
            }
            var copy = new ArrayList();
            if (list is IEnumerable sequence)
            {
                foreach (object row in sequence)
                {
                    copy.Add(row);
                }
            }
            return copy;
        }

        private DataRepeaterItem CloneTemplate(int index)
        {
            var item = new DataRepeaterItem
            {
                ItemIndex = index,
                Size = ItemTemplate.Size,
                Margin = ItemTemplate.Margin,
                BackColor = ItemTemplate.BackColor
            };
            var bindings = new List<Binding>();
            foreach (Control control in ItemTemplate.Controls)
            {
                item.Controls.Add(CloneControl(control, bindings));
            }
            // Each row has its own binding context, set once its controls are in, so the copied
            // bindings follow the row's own position in the data source.
            item.BindingContext = new BindingContext();
            if (_dataSource != null && item.BindingContext[_dataSource] is CurrencyManager rows && index < rows.Count)
            {
                rows.Position = index;
            }
            foreach (Binding binding in bindings)
            {
                binding.ReadValue();
            }
            HookSelection(item, item);
            return item;
        }

        /// <summary>A copy of a template control: its designer-set properties, children and bindings.</summary>
        private static Control CloneControl(Control source, List<Binding> bindings)
        {
            var clone = (Control)Activator.CreateInstance(source.GetType());
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(source))
            {
                if (property.IsReadOnly || !property.IsBrowsable || property.SerializationVisibility == DesignerSerializationVisibility.Hidden
                    || property.Name == "Visible" || !property.ShouldSerializeValue(source))
                {
                    continue;
                }
                property.SetValue(clone, property.GetValue(source));
            }
            clone.Name = source.Name;
            clone.Visible = source.Visible;
            foreach (Control child in source.Controls)
            {
                clone.Controls.Add(CloneControl(child, bindings));
            }
            foreach (Binding binding in source.DataBindings)
            {
                var copy = new Binding(binding.PropertyName, binding.DataSource, binding.BindingMemberInfo.BindingMember,
                    binding.FormattingEnabled, binding.DataSourceUpdateMode, binding.NullValue, binding.FormatString, binding.FormatInfo);
                clone.DataBindings.Add(copy);
                bindings.Add(copy);
            }
            return clone;
        }

        private void HookSelection(DataRepeaterItem item, Control control)
        {
            control.MouseDown += (sender, e) => CurrentItemIndex = item.ItemIndex;
            foreach (Control child in control.Controls)
            {
                HookSelection(item, child);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ItemTemplate.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
