// Stand-in for the Office runtime's (VSTO) Microsoft.Office.Tools.Outlook types: the Outlook
// factory, form region collections and the add-in base class that Outlook's host starts.
// Written from the add-in's Globals.cs, ThisFormRegionCollection.cs and its ThisAddin class.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Office.Tools.Outlook
{
    public interface Factory : Microsoft.Office.Tools.Factory
    {
    }

    /// <summary>The Outlook factory; the host creates it and hands it to the add-in.</summary>
    public class OutlookFactory : Factory
    {
        private readonly Microsoft.Office.Tools.Ribbon.RibbonFactory _ribbonFactory = new Microsoft.Office.Tools.Ribbon.RibbonFactory();

        public Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory()
        {
            return _ribbonFactory;
        }
    }

    public interface IFormRegion
    {
    }

    /// <summary>A read-only list of form regions; the generated collections derive from it.</summary>
    public abstract class FormRegionCollectionBase : ReadOnlyCollection<IFormRegion>
    {
        protected FormRegionCollectionBase(IList<IFormRegion> list) : base(list)
        {
        }
    }

    /// <summary>
    /// Base of the add-in class. The host calls OnStartup, GetRibbonExtensibility and OnShutdown;
    /// the add-in overrides Initialize, FinishInitialization and CreateRibbonExtensibilityObject
    /// and handles Startup and Shutdown.
    /// </summary>
    public abstract class OutlookAddInBase
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly List<IFormRegion> _formRegions = new List<IFormRegion>();

        protected OutlookAddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            _serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        /// <summary>The host object of the given type (the Outlook Application), from the host's services.</summary>
        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)_serviceProvider.GetService(type);
        }

        protected virtual object CreateRibbonExtensibilityObject()
        {
            return null;
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        /// <summary>The add-in's form regions (it declares none).</summary>
        public IList<IFormRegion> GetFormRegions()
        {
            return _formRegions;
        }

        /// <summary>The form regions shown in a window, as the given collection type.</summary>
        public FormRegionCollectionBase GetFormRegions(object window, Type collectionType)
        {
            return (FormRegionCollectionBase)Activator.CreateInstance(collectionType, (IList<IFormRegion>)_formRegions);
        }

        /// <summary>Called by the host when Outlook loads the add-in.</summary>
        public void OnStartup()
        {
            Initialize();
            FinishInitialization();
            Startup?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Called by the host when it asks the add-in for its ribbon.</summary>
        public object GetRibbonExtensibility()
        {
            return CreateRibbonExtensibilityObject();
        }

        /// <summary>Called by the host when Outlook unloads the add-in.</summary>
        public void OnShutdown()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }
    }
}
