namespace BelraVio.OutlookConnectUp
{
    using System;
    using BelraVio.OutlookConnectUp.Contexts;
    using BelraVio.OutlookConnectUp.SyncWorker;
    using BelraVio.OutlookConnectUp.ThisAddIn;
    using Outlook = Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// The add-in class that Outlook starts: it creates the local databases, hooks the calendar's
    /// and contacts' item events to ThisAddInMethods, starts the sync and hands Outlook the ribbon.
    /// </summary>
    public sealed partial class ThisAddin : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        internal Outlook.Application Application;

        private ThisAddInMethods _methods;

        // Outlook raises events only while the objects that hold them stay referenced.
        private Outlook.Folder _calendar;
        private Outlook.Items _calendarItems;
        private Outlook.Items _contactItems;

        public ThisAddin(Microsoft.Office.Tools.Outlook.Factory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", "ThisAddin")
        {
            Globals.Factory = factory;
        }

        protected override void Initialize()
        {
            base.Initialize();
            Application = GetHostItem<Outlook.Application>(typeof(Outlook.Application), "Application");
            Globals.ThisAddin = this;
        }

        protected override void FinishInitialization()
        {
            base.FinishInitialization();
            Startup += ThisAddIn_Startup;
            Shutdown += ThisAddIn_Shutdown;
        }

        protected override object CreateRibbonExtensibilityObject()
        {
            return new Ribbons.ApptPlusRibbon();
        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            new NapsContext();
            new LocalDbContext();

            _methods = new ThisAddInMethods();
            var session = Application.Session;
            _calendar = (Outlook.Folder)session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
            _calendarItems = _calendar.Items;
            _calendarItems.ItemAdd += _methods.Item_Add;
            _calendarItems.ItemChange += _methods.Item_Change;
            _calendar.BeforeItemMove += Calendar_BeforeItemMove;
            _contactItems = session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts).Items;
            _contactItems.ItemChange += _methods.ContactChange;

            // The session configuration is loaded from the file a former start left; the update
            // check (which writes into it) decides whether the add-in may run
            // (SessionState.AllowedToRun), as the ribbon's actions check it first; a stored sign-in
            // is restored as the settings view signs in (calendar name, room sharing, appointment
            // method); then the pending migrations are applied, the first sync runs and the sync
            // timer keeps going.
            Session.SessionState.LoadAppConfiguration();
            Session.SessionState.CheckForUpdates();
            if (!string.IsNullOrEmpty(Session.SessionState.AppConfig.UserName))
                new Contexts.AppContext().Authentication.CheckAuthentication();
            SyncApp.InitSyncProcessManually();
            SyncApp.StartKeepTokenAlive();
        }

        /// <summary>
        /// Deleting an item moves it to Deleted Items, or nowhere when it is deleted for good.
        /// </summary>
        private void Calendar_BeforeItemMove(object item, Outlook.MAPIFolder moveTo, ref bool cancel)
        {
            if (moveTo == null || moveTo.Name == Application.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDeletedItems).Name)
                _methods.BeforeDelete(item, ref cancel);
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            SyncApp.StopTimer();
        }
    }

    internal sealed partial class Globals
    {
        private static ThisAddin _ThisAddin;
    }
}
