// Stand-in for the Office runtime's (VSTO) Microsoft.Office.Tools.Factory and
// Microsoft.Office.Tools.Ribbon types, written from the add-in's Globals.cs and
// ThisRibbonCollection.cs.
using System.Collections.Generic;

namespace Microsoft.Office.Tools
{
    /// <summary>Hands out the runtime's factories; Globals.Ribbons asks it for the ribbon factory.</summary>
    public interface Factory
    {
        Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory();
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>The ribbon factory a ribbon collection is built with.</summary>
    public class RibbonFactory
    {
    }

    /// <summary>
    /// Base of the generated ribbon collection: one collection for the add-in, and one per
    /// window (explorer or inspector) asked for through GetRibbonContextCollection.
    /// </summary>
    public abstract class RibbonCollectionBase
    {
        private readonly RibbonFactory _factory;
        private readonly Dictionary<object, RibbonCollectionBase> _contextCollections = new Dictionary<object, RibbonCollectionBase>();

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            _factory = factory;
        }

        /// <summary>The collection of the ribbons shown in the given window, made on first use.</summary>
        protected T GetRibbonContextCollection<T>(object context) where T : RibbonCollectionBase
        {
            lock (_contextCollections)
            {
                RibbonCollectionBase collection;
                if (!_contextCollections.TryGetValue(context, out collection))
                {
                    collection = (T)System.Activator.CreateInstance(typeof(T),
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                        null, new object[] { _factory }, null);
                    _contextCollections.Add(context, collection);
                }
                return (T)collection;
            }
        }
    }
}
