using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelraVio.OutlookConnectUp.Common
{
    /// <summary>
    /// Renumbers the tab order of a container's controls, and of their children, from their
    /// positions on screen.
    /// </summary>
    public class TabOrderManager
    {
        public enum TabScheme
        {
            None,
            AcrossFirst,
            DownFirst
        }

        private readonly Control _container;

        public TabOrderManager(Control container)
        {
            _container = container;
        }

        /// <summary>
        /// AcrossFirst orders row by row (top, then left); DownFirst column by column (left, then
        /// top). None leaves the order as it is.
        /// </summary>
        public void SetTabOrder(TabScheme scheme)
        {
            if (scheme == TabScheme.None) return;
            SetTabOrder(_container, scheme);
        }

        private static void SetTabOrder(Control parent, TabScheme scheme)
        {
            IEnumerable<Control> children = parent.Controls.Cast<Control>();
            children = scheme == TabScheme.AcrossFirst
                ? children.OrderBy(c => c.Top).ThenBy(c => c.Left)
                : children.OrderBy(c => c.Left).ThenBy(c => c.Top);

            var index = 0;
            foreach (var child in children.ToList())
            {
                child.TabIndex = index++;
                if (child.Controls.Count > 0)
                    SetTabOrder(child, scheme);
            }
        }
    }
}
