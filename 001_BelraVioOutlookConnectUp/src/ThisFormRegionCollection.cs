/*
 * Wraps the add-in's form regions in typed collections. The outer collection holds the list passed
 * to its constructor. Its two indexers ask the add-in, reached through the static
 * Globals.ThisAddin, for the regions tied to one Outlook explorer or inspector window, and return
 * them as a WindowFormRegionCollection. Globals.ThisAddin must be set before either indexer is
 * read.
 */
namespace BelraVio.OutlookConnectUp
{
    using Office = Microsoft.Office.Core;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using Microsoft.Office.Tools.Outlook;
    using System.Collections.Generic;
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ThisFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionCollectionBase
    {
        
        public ThisFormRegionCollection(IList<IFormRegion> list) : 
                base(list)
        {
        }
        
        /// <summary>
        /// The typeof argument names the collection type GetFormRegions should build, and the cast
        /// expects exactly that type back.
        /// </summary>
        internal WindowFormRegionCollection this[Outlook.Explorer explorer]
        {
            get
            {
                return ((WindowFormRegionCollection)(Globals.ThisAddin.GetFormRegions(explorer, typeof(WindowFormRegionCollection))));
            }
        }
        
        internal WindowFormRegionCollection this[Outlook.Inspector inspector]
        {
            get
            {
                return ((WindowFormRegionCollection)(Globals.ThisAddin.GetFormRegions(inspector, typeof(WindowFormRegionCollection))));
            }
        }
    }
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class WindowFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionCollectionBase
    {
        
        public WindowFormRegionCollection(IList<IFormRegion> list) : 
                base(list)
        {
        }
    }
}
