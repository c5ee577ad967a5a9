/*
 * Drives the Outlook Explorer ribbon and its context menus: it serves the ribbon XML from an
 * embedded resource, returns icons and labels, and opens WinForms views from clicks. Most click
 * handlers first run the same gate (token refresh, account type, update check, allowed-to-run,
 * authentication) and then open one view, reusing a window already open under the same form name.
 * Visibility callbacks look up the selected item's EntryID in local tables and store menu text in
 * _label or _labelCancel, which the text callbacks return afterwards. Ribbon_Load must run first,
 * because it creates the static _appContext that the handlers need.
 */
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Extensions;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BelraVio.OutlookConnectUp.Ribbons
{

    /// <summary>
    /// Exposed to COM so that Office can call IRibbonExtensibility.GetCustomUI and the callbacks
    /// named in the ribbon XML. Those callbacks find their targets by name, so renaming a public
    /// method here changes what the XML can bind to.
    /// </summary>
    [ComVisible(true)]
    public class ApptPlusRibbon : IRibbonExtensibility
    {
        /// <summary>
        /// Holds the result of the last ShowUpdateCustomer lookup. It is null when the selection is
        /// not a contact.
        /// </summary>
        private IEnumerable<TrackedCustomer> _isTracked;
        private readonly Common.MouseClickUtils objMouseEventHandler = new Common.MouseClickUtils();
        /// <summary>
        /// Set of string pairs. Ribbon_Load replaces it with an empty set.
        /// </summary>
        private HashSet<Tuple<string, string>> _appointments;
        /// <summary>
        /// Written by the visibility callbacks and read back by GetMenuCalendarText,
        /// GetMenuCancelCalendarText and GetCancelAppointment. A callback that returns without
        /// assigning leaves the previous selection's text in place.
        /// </summary>
        private string _label, _labelCancel;
        /// <summary>
        /// Static, so it is shared by every instance of this ribbon. It is null until Ribbon_Load
        /// runs, and CheckStaffMemberAccountType and SetSyncState both depend on it.
        /// </summary>
        private static Contexts.AppContext _appContext;
        /// <summary>
        /// The dated Search form most recently opened by OpenCreateAppointmentView.
        /// appointmentFormClosed reads its boolBackToSearch flag.
        /// </summary>
        private Views.Search apptForm;
        /// <summary>
        /// A plain field, not Control.InvokeRequired. ShowProgress uses it to tell its first run,
        /// on the calling thread, apart from its second run on the thread it starts.
        /// </summary>
        bool InvokeRequired = false;
        /// <summary>
        /// The loading panel currently shown. StartProgress replaces it and CloseProgress closes
        /// it.
        /// </summary>
        private Views.LoadingPanel loadingPanel = null;

        #region IRibbonExtensibility Members

        /// <summary>
        /// Office passes the id of the window being built. Only the Explorer gets the ribbon XML.
        /// Any other id, such as an inspector window, gets null, which leaves that window's ribbon
        /// unchanged.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            if (ribbonID == "Microsoft.Outlook.Explorer")
                return GetResourceText(
                    "BelraVio.OutlookConnectUp.Ribbons.ApptPlusRibbon.xml");

            // Null is also what GetResourceText returns when no embedded resource matches the
            // name, so a missing resource shows up as a ribbon with no customization.
            return null;
        }

        #endregion

        /// <summary>
        /// The on load.
        /// </summary>
        /// <param name="ribbonUI">
        /// The ribbon ui.
        /// </param>
        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            // Resets the cancel flag, so a cancel flow starts only when OnCancelAppointment sets
            // it again.
            Session.SessionState.CancelApt = Common.Enums.CancelAppointment.Others;

            // Per-load state. _appContext is static, so each call to Ribbon_Load replaces the
            // context for every instance.
            _appointments = new HashSet<Tuple<string, string>>();
            _appContext = new Contexts.AppContext();
        }

        public Image GetIcon(IRibbonControl control)
        {
            return Properties.Resources.icon;
        }

        /// <summary>
        /// The label is fixed; it does not read the sync state.
        /// </summary>
        public string GetSynchronisationLabel(IRibbonControl control)
        {
            return "Synchronize";
        }

        /// <summary>
        /// The show message click.
        /// </summary>
        /// <param name="control">
        /// The control.
        /// </param>
        public void ShowMessageClick(IRibbonControl control)
        {
            // Shows a fixed informational message and nothing else.
            MessageBox.Show("You've clicked the synchronize context menu item", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Called when [new appointment].
        /// </summary>
        /// <param name="control">The control.</param>
        public void OnNewApointment(IRibbonControl control)
        {
            // Gate shared with the other main buttons. Account type 1 or 2 goes on to the update
            // check and authentication. An AccessNotAllowed response reopens settings in a
            // restricted mode. Any other result opens plain settings.
            try
            {
                // Refreshes the API token before the account type is read, since that check goes
                // through the same authentication context.
                ApiRepositories.Api.Services.Authentication.GetAthenticationToken(false);

                // Example: a result of 0 or 3 skips the whole update and authentication path and
                // ends in the ApplicationSetting window.
                int intAccountType = CheckStaffMemberAccountType();

                if (intAccountType == 1 || intAccountType == 2)
                {
                    // Must run before AllowedToRun is read, because it refreshes AllowedToRun,
                    // UpdateExist and UserMessage in the session state.
                    CheckForUpdates();
                    // Only this handler and OnAppSettings activate the Outlook explorer before
                    // opening a form.
                    Globals.ThisAddin.Application.ActiveExplorer().Activate();

                    if (Session.SessionState.AllowedToRun)
                    {
                        // Refreshes the session's sync state from _appContext before deciding
                        // which view to open.
                        Common.AppointmentUtils.SetSyncState(_appContext);

                        if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
                        {
                            // NoAuthenticationMessage always returns true, so an unauthenticated
                            // user is sent straight to the settings window.
                            if (NoAuthenticationMessage())
                            {

                                // When settings is already open, CheckWindowOpen has just restored
                                // it and brought it forward, so nothing new is created.
                                if (CheckWindowOpen("ApplicationSetting"))
                                    return;

                                new Views.ApplicationSetting().Show();
                            }
                        }
                        else
                            OpenCreateAppointmentView();
                    }
                    else
                    {
                        // When the add-in is not allowed to run, a pending update takes
                        // precedence; otherwise the disabled view shows the server's user message.
                        if (Session.SessionState.UpdateExist)
                            OpenUpdateView();
                        else
                            OpenDisabledView();
                    }
                }else if(Session.SessionState.ResponseCode == Common.Enums.ResponseCodes.AccessNotAllowed){
                    // An open settings window is closed first, so that the window opened next is
                    // created with the restricted constructor arguments instead of the existing
                    // one being reused.
                    if (CheckWindowOpen("ApplicationSetting"))
                    {

                        Application.OpenForms["ApplicationSetting"].Close();
                    }

                    new Views.ApplicationSetting(true,false).Show();
                }
                else
                {
                    // Other account types fall through to plain settings, reusing a window if one
                    // is open.
                    if (CheckWindowOpen("ApplicationSetting"))
                        return;

                    new Views.ApplicationSetting().Show();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the gate or from opening a view is logged and swallowed, so
                // the click has no visible effect.
                Common.ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// The disabled view takes the session's UserMessage, as last refreshed by CheckForUpdates.
        /// </summary>
        private void OpenDisabledView()
        {
            // The empty branch is intended: CheckWindowOpen has already restored the open window.
            if (CheckWindowOpen("AppDisabled")) { }
            else
            {
                var objDisabled = new Views.AppDisabled(Session.SessionState.UserMessage);

                // Form.Show throws on a form that is already disposed, so the form is only shown
                // while it is still alive.
                if (!objDisabled.IsDisposed)
                {
                    objDisabled.Show();
                }
            }
        }

        private void OpenCreateAppointmentView()
        {
            try
            {
                // Read before the window check, so the date comes from whatever the calendar
                // selection is at the moment of the click.
                DateTime selectedDate = GetSelectedCalendarDate();

                if (CheckWindowOpen("Search"))
                    return;

                // Kept in a field so the Closed handler can read the form's back-to-search flag.
                apptForm = new Views.Search(selectedDate);
                // The handler opens a plain customer search after this form closes, when the user
                // asked to go back.
                apptForm.Closed += new EventHandler(appointmentFormClosed);


                apptForm.Show();

                if (!apptForm.IsDisposed)
                {
                    apptForm.Show();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        /// Runs for each close of the dated search form. Only when boolBackToSearch is true does it
        /// open an undated search.
        /// </summary>
        private void appointmentFormClosed(object sender, EventArgs e)
        {
            if (apptForm.boolBackToSearch == true)
            {
                // The closing search stays among the open forms until it is disposed, so the
                // window check would find it and open no new search.
                apptForm.Dispose();
                OpenSearchCustomerView();
            }

        }

        /// <summary>
        /// Gets the date selected in the calendar view, or the current date otherwise.
        /// </summary>
        /// <returns></returns>
        private static DateTime GetSelectedCalendarDate()
        {
            try
            {
                // Outlook runs one instance, the one hosting the add-in, so its Application is
                // asked. Any failure, or a view that is not a calendar, falls back to the
                // current local time.
                Microsoft.Office.Interop.Outlook.Application app = null;
                app = Globals.ThisAddin.Application;
                Microsoft.Office.Interop.Outlook.Explorer objExplorer = app.ActiveExplorer();
                Microsoft.Office.Interop.Outlook.View objView = objExplorer.CurrentView as Microsoft.Office.Interop.Outlook.View;

                // Any view that is not a calendar, such as mail or contacts, falls through to
                // DateTime.Now.
                if (objView.ViewType == Microsoft.Office.Interop.Outlook.OlViewType.olCalendarView)
                {
                    var objCalendarView = objView as Microsoft.Office.Interop.Outlook.CalendarView;
                    // The start of the selected time range. Example: selecting the 10:00–10:30
                    // slot on a given day returns 10:00 on that day, and the dated Search form
                    // receives it.
                    DateTime selectedDate = objCalendarView.SelectedStartTime;
                    return selectedDate;
                }
                return DateTime.Now;
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
                return DateTime.Now;
            }
        }

        public Bitmap GetNewAppointmentIcon(IRibbonControl control)
        {
            return Properties.Resources.calendar_grey;
        }

        /// <summary>
        /// Called when [create reserve].
        /// </summary>
        /// <param name="control">The control.</param>
        public void OnCreateReserve(IRibbonControl control)
        {
            // Same gate as OnNewApointment, without activating the explorer. It ends in the
            // ModifyReserve form for the selected calendar date.
            try
            {
                ApiRepositories.Api.Services.Authentication.GetAthenticationToken(false);

                int intAccountType = CheckStaffMemberAccountType();

                if (intAccountType == 1 || intAccountType == 2)
                {
                    // Refreshes the session flags before AllowedToRun is read.
                    CheckForUpdates();

                    if (Session.SessionState.AllowedToRun)
                    {
                        // Sync state is refreshed only on the allowed-to-run path.
                        Common.AppointmentUtils.SetSyncState(_appContext);

                        if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
                        {
                            if (NoAuthenticationMessage())
                            {

                                if (CheckWindowOpen("ApplicationSetting"))
                                    return;

                                new Views.ApplicationSetting().Show();
                            }
                        }
                        else
                            OpenCreateReserveView();
                    }
                    else
                    {
                        if (Session.SessionState.UpdateExist)
                            OpenUpdateView();
                        else
                            OpenDisabledView();
                    }
                }
                else if (Session.SessionState.ResponseCode == Common.Enums.ResponseCodes.AccessNotAllowed)
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                    {

                        Application.OpenForms["ApplicationSetting"].Close();
                    }

                    new Views.ApplicationSetting(true, false).Show();
                }
                else
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                        return;

                    new Views.ApplicationSetting().Show();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        ///     Opens the create window view.
        /// </summary>
        private void OpenCreateReserveView()
        {
            try
            {
                DateTime selectedDate = GetSelectedCalendarDate();

                // Only one ModifyReserve window exists at a time; an open one is brought forward
                // instead of a second being created with the new date.
                if (CheckWindowOpen("ModifyReserve"))
                    return;

                // The date constructor is used for a new reserve; opening an existing reserve goes
                // through the constructors that take an id or a series type.
                var objAppForm = new Views.ModifyReserve(selectedDate);
                if (!objAppForm.IsDisposed)
                {
                    objAppForm.Show();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        public Bitmap GetNewReserveIcon(IRibbonControl control)
        {
            return Properties.Resources.reserver_black2;
        }

        /// <summary>The on search customer.</summary>
        /// <param name="control">The control.</param>
        public void OnSearchCustomer(IRibbonControl control)
        {
            // Same gate as the other main buttons. It ends in the undated Search form.
            try
            {
                ApiRepositories.Api.Services.Authentication.GetAthenticationToken(false);

                int intAccountType = CheckStaffMemberAccountType();

                if (intAccountType == 1 || intAccountType == 2)
                {
                    CheckForUpdates();

                    if (Session.SessionState.AllowedToRun)
                    {
                        // Sync state is refreshed before the authentication check.
                        Common.AppointmentUtils.SetSyncState(_appContext);
                        if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
                        {
                            if (NoAuthenticationMessage())
                            {
                                if (CheckWindowOpen("ApplicationSetting"))
                                    return;

                                new Views.ApplicationSetting().Show();
                            }
                        }
                        else
                            OpenSearchCustomerView();          
                    }
                    else
                    {
                        if (Session.SessionState.UpdateExist)
                            OpenUpdateView();
                        else
                            OpenDisabledView();
                    }

                }else if (Session.SessionState.ResponseCode == Common.Enums.ResponseCodes.AccessNotAllowed)
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                    {

                        Application.OpenForms["ApplicationSetting"].Close();
                    }

                    new Views.ApplicationSetting(true, false).Show();
                }
                else
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                        return;

                    new Views.ApplicationSetting().Show();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        ///     Opens the search customer view.
        /// </summary>
        private void OpenSearchCustomerView()
        {
            try
            {
                // The undated and dated search forms share the form name "Search", so at most one
                // search of either kind is open at a time.
                if (CheckWindowOpen("Search"))
                    return;

                // No date is passed, unlike OpenCreateAppointmentView.
                var objAppForm = new Views.Search();

                if (!objAppForm.IsDisposed)
                {
                    objAppForm.Show();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        public Bitmap GetSearchCustomerIcon(IRibbonControl control)
        {
            return Properties.Resources.search_grey;
        }

        /// <summary>
        /// Called when [new customer].
        /// </summary>
        /// <param name="control">The control.</param>
        public void OnNewCustomer(IRibbonControl control)
        {
            // Same gate as the other main buttons. It ends in a new, empty CustomerDetails form.
            try
            {
                ApiRepositories.Api.Services.Authentication.GetAthenticationToken(false);

                int intAccountType = CheckStaffMemberAccountType();

                if (intAccountType == 1 || intAccountType == 2)
                {
                    CheckForUpdates();

                    if (Session.SessionState.AllowedToRun)
                    {
                        Common.AppointmentUtils.SetSyncState(_appContext);

                        if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
                        {
                            if (NoAuthenticationMessage())
                            {

                                if (CheckWindowOpen("ApplicationSetting"))
                                    return;

                                new Views.ApplicationSetting().Show();
                            }
                        }
                        else
                            OpenCreateCustomerView();
                    }
                    else
                    {
                        if (Session.SessionState.UpdateExist)
                            OpenUpdateView();
                        else
                            OpenDisabledView();
                    }

                }
                else if (Session.SessionState.ResponseCode == Common.Enums.ResponseCodes.AccessNotAllowed)
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                    {

                        Application.OpenForms["ApplicationSetting"].Close();
                    }

                    new Views.ApplicationSetting(true, false).Show();
                }
                else
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                        return;

                    new Views.ApplicationSetting().Show();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        ///     Opens the create customer view.
        /// </summary>
        private void OpenCreateCustomerView()
        {
            try
            {
                // An open CustomerDetails window, whether new or editing, blocks this one and is
                // brought forward.
                if (CheckWindowOpen("CustomerDetails"))
                    return;

                Views.CustomerDetails objAppForm = new Views.CustomerDetails(false);

                // A process-wide static setting. It turns off the WinForms check that throws when
                // a control is touched from a thread other than its own, which matters because the
                // loading panel runs on a separate thread. It stays off for the rest of the
                // process.
                Control.CheckForIllegalCrossThreadCalls = false;

                // Starts the loading panel on its own thread and hands it the form being prepared.
                StartProgress("Loading Customer Details...", objAppForm);

                if (!objAppForm.IsDisposed)
                {
                    objAppForm.Show();

                    // Activate and BringToFront put the new form in front of the loading panel,
                    // which is still open at this point.
                    objAppForm.Activate();
                    objAppForm.BringToFront();
                }

                // Waits until the panel thread has created its handle, then closes the panel on
                // that thread.
                CloseProgress();
            }
            catch (Exception ex)
            {
                // An exception before CloseProgress runs leaves the panel open on its thread.
                Common.ErrorLog.LogTheError(ex);
            }
        }

        public Bitmap GetNewCustomerIcon(IRibbonControl control)
        {
            return Properties.Resources.groups_grey;
        }

        /// <summary>
        /// Opens without the token, account or update checks that the main buttons run.
        /// </summary>
        public void OpenUnSyncedItemsView(IRibbonControl control)
        {
            if (CheckWindowOpen("UnSyncItemsView"))
                return;

            new Views.UnSyncItemsView().Show();
        }

        public Bitmap GetUnSyncItemsIcon(IRibbonControl control)
        {
            return Properties.Resources.synchronize_grey;
        }

        /// <summary>
        /// Called when [app settings].
        /// </summary>
        /// <param name="control">The control.</param>
        public void OnAppSettings(IRibbonControl control)
        {
            // Differs from the other main handlers: it does not refresh sync state. An
            // authenticated user only reaches settings once syncing has finished.
            try
            {
                ApiRepositories.Api.Services.Authentication.GetAthenticationToken(false);

                int intAccountType = CheckStaffMemberAccountType();

                if (intAccountType == 1 || intAccountType == 2)
                {
                    // Refreshes the session flags before AllowedToRun is read.
                    CheckForUpdates();

                    Globals.ThisAddin.Application.ActiveExplorer().Activate();

                    if (Session.SessionState.AllowedToRun)
                    {
                        if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
                        {
                            if (NoAuthenticationMessage())
                            {

                                if (CheckWindowOpen("ApplicationSetting"))
                                    return;

                                new Views.ApplicationSetting().Show();
                                // This return keeps the unauthenticated path from also reaching
                                // the sync-state check below.
                                return;
                            }
                        }

                        // Example: while SyncState is anything but Done, the click shows the
                        // SyncState window instead of settings.
                        if (Session.SessionState.SyncState == Common.Enums.SyncStatus.Done)
                        {
                            if (CheckWindowOpen("ApplicationSetting"))
                                return;

                            new Views.ApplicationSetting().Show();
                        }
                        else
                        {
                            // Despite its name, this opens the SyncState window rather than a
                            // message box.
                            StillSyncingMessage();
                        }
                    }
                    else
                    {
                        if (Session.SessionState.UpdateExist)
                            OpenUpdateView();
                        else
                            OpenDisabledView();
                    }
                }
                else if (Session.SessionState.ResponseCode == Common.Enums.ResponseCodes.AccessNotAllowed)
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                    {

                        Application.OpenForms["ApplicationSetting"].Close();
                    }

                    new Views.ApplicationSetting(true, false).Show();
                }
                else
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                        return;

                    new Views.ApplicationSetting().Show();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        public Bitmap GetAppSettingsIcon(IRibbonControl control)
        {
            return Properties.Resources.services_grey;
        }

        public void OnSyncProcessState(IRibbonControl control)
        {
            // Same gate as the other main buttons. It ends in the SyncState window.
            try
            {
                ApiRepositories.Api.Services.Authentication.GetAthenticationToken(false);

                int intAccountType = CheckStaffMemberAccountType();

                if (intAccountType == 1 || intAccountType == 2)
                {
                    CheckForUpdates();

                    if (Session.SessionState.AllowedToRun)
                    {
                        // Sync state is refreshed before the window that displays it opens.
                        Common.AppointmentUtils.SetSyncState(_appContext);
                        if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
                        {
                            if (NoAuthenticationMessage())
                            {

                                if (CheckWindowOpen("ApplicationSetting"))
                                    return;

                                new Views.ApplicationSetting().Show();
                            }
                        }
                        else
                            OpenSyncProcessStateView();
                    }
                    else
                    {
                        if (Session.SessionState.UpdateExist)
                            OpenUpdateView();
                        else
                            OpenDisabledView();
                    }
                }
                else if (Session.SessionState.ResponseCode == Common.Enums.ResponseCodes.AccessNotAllowed)
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                    {

                        Application.OpenForms["ApplicationSetting"].Close();
                    }

                    new Views.ApplicationSetting(true, false).Show();
                }
                else
                {
                    if (CheckWindowOpen("ApplicationSetting"))
                        return;

                    new Views.ApplicationSetting().Show();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        ///     Opens the sync process state view.
        /// </summary>
        private void OpenSyncProcessStateView()
        {
            // Shares the form name "SyncState" with StillSyncingMessage, so the two paths reuse
            // one window.
            if (CheckWindowOpen("SyncState"))
                return;

            new Views.SyncState().Show();
        }

        public Bitmap GetSyncInfoIcon(IRibbonControl control)
        {
            return Properties.Resources.synchronize_grey;
        }

        /// <summary>
        /// Visibility callback for the update button. It reflects UpdateExist as of the last
        /// CheckForUpdates call at the time Office asks.
        /// </summary>
        public bool UpdateVisisble(IRibbonControl control)
        {
            return Session.SessionState.UpdateExist;
        }

        /// <summary>
        /// Opened from the update button with false. The gated paths that find the add-in not
        /// allowed to run use OpenUpdateView, which passes true.
        /// </summary>
        public void OnUpdateExist(IRibbonControl control)
        {
            if (CheckWindowOpen("UpdateAppView"))
                return;

            new Views.UpdateAppView(false).Show();
        }

        /// <summary>
        /// Used by every handler that finds the add-in not allowed to run while an update exists.
        /// </summary>
        public void OpenUpdateView()
        {
            if (CheckWindowOpen("UpdateAppView"))
                return;

            new Views.UpdateAppView(true).Show();
        }

        public Bitmap GetUpdateIcon(IRibbonControl control)
        {
            return Properties.Resources.Update;
        }

        /// <summary>
        /// Called when [click about].
        /// </summary>
        /// <param name="control">The control.</param>
        public void OnClickAbout(IRibbonControl control)
        {
            // Opens without any gate, reusing an open About window.
            if (CheckWindowOpen("AboutView"))
                return;

            new Views.AboutView().Show();
        }

        public Bitmap GetAboutIcon(IRibbonControl control)
        {
            return Properties.Resources.about;
        }

        /// <summary>
        /// Called when [modify appointment].
        /// </summary>
        /// <param name="control">The control.</param>
        public void OnModifyAppointment(IRibbonControl control)
        {
            // Runs no token, account or update check. It only refreshes sync state before opening
            // the selected item.
            Common.AppointmentUtils.SetSyncState(_appContext);

            // Both branches open the view, since NoAuthenticationMessage returns true.
            if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
            {
                if (NoAuthenticationMessage())
                    OpenModifyAppointmentView(control);
            }
            else
                OpenModifyAppointmentView(control);
        }

        /// <summary>
        /// Called when [cancel appointment].
        /// </summary>
        /// <param name="control">The control.</param>
        public void OnCancelAppointment(IRibbonControl control)
        {
            // Refreshes the session flags, but AllowedToRun is not checked on this path.
            CheckForUpdates();
            // Stays set until OpenModifyAppointmentView, OpenReccurringOcurrence or Ribbon_Load
            // resets it to Others; CancelModifyAppointmentView leaves it as is.
            Session.SessionState.CancelApt = Common.Enums.CancelAppointment.CancelAppointment;

            // Sync state is refreshed before the item is looked up.
            Common.AppointmentUtils.SetSyncState(_appContext);

            if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
            {
                if (NoAuthenticationMessage())
                    CancelModifyAppointmentView(control);
            }
            else
                CancelModifyAppointmentView(control);

        }

        /// <summary>
        ///     Method to open the ModifyAppointment View.
        /// </summary>
        /// <param name="control">The control.</param>
        private void OpenModifyAppointmentView(IRibbonControl control)
        {
            // Marks this as a modify flow, overriding a cancel flag left by OnCancelAppointment.
            Session.SessionState.CancelApt = Common.Enums.CancelAppointment.Others;

            // Context-menu callbacks receive the current selection as their context; any other
            // context ends the call with no effect.
            if (!(control.Context is Microsoft.Office.Interop.Outlook.Selection))
                return;

            var objSelectedContext = control.Context as Microsoft.Office.Interop.Outlook.Selection;

            // Outlook collections are 1-based, so this is the first selected item; any other
            // selected items are ignored.
            Microsoft.Office.Interop.Outlook.AppointmentItem obj = objSelectedContext[1];

            var objTrackedApptSource = Common.Enums.LocalApptSource.TrackedAppointments;
            // The tracked table is searched first. ToList runs the query once, so the Any and
            // First calls below reuse the same rows.
            IEnumerable<TrackedAppointment> objCurrentTrackedAppt = DbRepositories.Db.Tables.TrackedAppointments.GetAppts(obj.EntryID).ToList<TrackedAppointment>();

            if (!objCurrentTrackedAppt.Any())
            {
                // Items not yet synced are searched next and converted to TrackedAppointment rows.
                // The source is switched so the form knows which table the id came from.
                objCurrentTrackedAppt = DbRepositories.Db.Tables.UnSyncItems.GetItem(obj.EntryID).Select(x => x.ToTrackedAppointment());

                if (objCurrentTrackedAppt.Any())
                    objTrackedApptSource = Common.Enums.LocalApptSource.UnSyncItems;
            }
            
            if (objCurrentTrackedAppt.Any())
            {
                // Only the first row's API id is passed on, even when several rows share the
                // EntryID.
                var objApptId = objCurrentTrackedAppt.Select(a => a.ApiId).First();

                // Appointment rows are tested before reserve rows, so an entry id with both kinds
                // opens the appointment form.
                if (objCurrentTrackedAppt.Any(a => a.TrackAppointmentType == Common.Enums.TrackAppointmentTypes.Appointment))
                {
                    // A recurring item cannot be opened while appointments are offline; the user
                    // gets an error dialog instead.
                    if (obj.IsRecurring &&
                        Session.SessionState.AppointmentsState == Common.Enums.SyncResourcesStates.Offline)
                    {
                        ShowCouldNotOpenRecurringWhileOffline();
                    }
                    else
                    {
                        if (CheckWindowOpen("ModifyAppointment"))
                            return;

                        var objAppForm = new Views.ModifyAppointment(obj, objApptId, objTrackedApptSource);

                        if (!objAppForm.IsDisposed)
                        {
                            objAppForm.Show();
                        }
                    }
                }
                else if (objCurrentTrackedAppt.Any(a => a.TrackAppointmentType == Common.Enums.TrackAppointmentTypes.Reserve))
                {
                    // A private reserve opens in the appointment form, and is not blocked by the
                    // offline check.
                    if (objCurrentTrackedAppt.Any(a => a.IsPrivate == true))
                    {
                        if (CheckWindowOpen("ModifyAppointment"))
                            return;

                        var objAppForm = new Views.ModifyAppointment(obj, objApptId, objTrackedApptSource);

                        if (!objAppForm.IsDisposed)
                        {
                            objAppForm.Show();
                        }
                    }
                    else
                    {
                        if (obj.IsRecurring &&
                           Session.SessionState.AppointmentsState == Common.Enums.SyncResourcesStates.Offline)
                        {
                            ShowCouldNotOpenRecurringWhileOffline();

                        }
                        else
                        {
                            // The item's data is copied before the COM object goes to
                            // ShutDownAllInstances. ModifyReserve receives only the copy, and obj
                            // is not used afterwards on this path.
                            var appointment = obj.ToMockAppointmentItem();

                            Extensions.MarshalExtensions.ShutDownAllInstances(obj);

                            if (CheckWindowOpen("ModifyReserve"))
                                return;

                            var objAppForm = new Views.ModifyReserve(appointment, objApptId, objTrackedApptSource);

                            if (!objAppForm.IsDisposed)
                            {
                                objAppForm.Show();
                            }
                        }
                    }
                }
                else
                {
                    // Rows exist, but none is an appointment or a reserve.
                    NotTrackedMessage();
                }
            }
            else
            {
                NotTrackedMessage();
            }
        }

        /// <summary>
        ///     Method to open the cancel modify appointment view.
        /// </summary>
        /// <param name="control">The control.</param>
        private void CancelModifyAppointmentView(IRibbonControl control)
        {
            if (!(control.Context is Microsoft.Office.Interop.Outlook.Selection))
                return;

            var selection = control.Context as Microsoft.Office.Interop.Outlook.Selection;


            // Both variables take the same first selected item. obj goes to the form on the
            // regular tracked path, and objItem is used for the recurrence tests.
            Microsoft.Office.Interop.Outlook.AppointmentItem obj = selection[1];

            Microsoft.Office.Interop.Outlook.AppointmentItem objItem = selection[1];

            // The copy's ItemType picks the branch below. Types other than Occurrence and Regular
            // open nothing.
            var obCancelAppointment =objItem?.ToMockCancelAppointmentItem();


            if (obCancelAppointment.ItemType == Common.Enums.OpenApponintmentTypes.Occurrence)
            {
                var objRecPattern = DbRepositories.Db.Tables.RaptDetail.GetItem(obCancelAppointment);

                if (CheckWindowOpen("ModifyAppointment"))
                    return;

                // For an occurrence item, IsRecurring picks whether the form opens as an
                // occurrence or as a regular item.
                if (objItem.IsRecurring)
                {
                    var objAppForm = new Views.ModifyAppointment(obCancelAppointment, Common.Enums.OpenApponintmentTypes.Occurrence);

                    if (!objAppForm.IsDisposed) { objAppForm.Show(); }
                }
                else
                {
                    var objAppForm = new Views.ModifyAppointment(obCancelAppointment, Common.Enums.OpenApponintmentTypes.Regular);

                    if (!objAppForm.IsDisposed) { objAppForm.Show(); }
                }
            }
            else if (obCancelAppointment.ItemType == Common.Enums.OpenApponintmentTypes.Regular)
            {
                var objTrackedAppt = DbRepositories.Db.Tables.TrackedAppointments.GetItem(obCancelAppointment.EntryId);

                if (CheckWindowOpen("ModifyAppointment"))
                    return;

                // A recurring item in the regular branch still opens in occurrence mode.
                if (objItem.IsRecurring)
                {
                    var objAppForm = new Views.ModifyAppointment(obCancelAppointment, Common.Enums.OpenApponintmentTypes.Occurrence);

                    if (!objAppForm.IsDisposed) { objAppForm.Show(); }
                }
                else
                {
                    var objTrackedApptSource = Common.Enums.LocalApptSource.TrackedAppointments;
                    // First requires at least one tracked row for the entry id. With none it
                    // throws InvalidOperationException, and OnCancelAppointment has no try block
                    // around this call.
                    var objCurrentTrackedAppt = DbRepositories.Db.Tables.TrackedAppointments.GetAppts(obCancelAppointment.EntryId).ToList();
                    var objApptId = objCurrentTrackedAppt.Select(a => a.ApiId).First();
                    // Only appointment rows open a form here. Reserve rows fall through and open
                    // nothing, which matches the cancel menu being hidden for reserves.
                    if (objCurrentTrackedAppt.Any(a => a.TrackAppointmentType == Common.Enums.TrackAppointmentTypes.Appointment))
                    {
                        // Checked on the copy: a recurring appointment cannot be opened while
                        // appointments are offline.
                        if (obCancelAppointment.IsRecurring &&
                            Session.SessionState.AppointmentsState == Common.Enums.SyncResourcesStates.Offline)
                        {
                            ShowCouldNotOpenRecurringWhileOffline();
                            return;
                        }

                        if (CheckWindowOpen("ModifyAppointment"))
                            return;

                        // The live item is passed here, not the cancel copy.
                        var objAppForm = new Views.ModifyAppointment(obj, objApptId, objTrackedApptSource);

                        if (!objAppForm.IsDisposed)
                        {
                            objAppForm.Show();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to check whether modify menu will be visible.
        /// </summary>
        /// <param name="control">The control.</param>
        public bool IsModifyAppointmentVisible(IRibbonControl control)
        {
            // Visibility callback for the modify entry. It is shown only for reserves, tracked or
            // not yet synced, that are not recurring. Appointments use the cancel menu and
            // recurring items use the recurring menu.
            if (!(control.Context is Microsoft.Office.Interop.Outlook.Selection))
                return false;

            var objSelectedContext = control.Context as Microsoft.Office.Interop.Outlook.Selection;

            Microsoft.Office.Interop.Outlook.AppointmentItem obj = objSelectedContext[1];

            // Recurring items belong to IsRecurringMenuVisible.
            if (obj.IsRecurring)
            {
                return false;
            }
            else
            {
                // Looks up a single tracked row, while OpenModifyAppointmentView reads every row
                // for the EntryID.
                var objCurrentTrackedAppt = DbRepositories.Db.Tables.TrackedAppointments.GetItem(obj.EntryID);

                if (objCurrentTrackedAppt == null)
                {
                    // Falls back to the not-yet-synced items when the tracked table has no row.
                    var objCurrentUnSyncedItem = DbRepositories.Db.Tables.UnSyncItems.GetItem(obj.EntryID).FirstOrDefault();

                    // The item's EntryID has been read, so the COM reference is handed off before
                    // the label is chosen.
                    Extensions.MarshalExtensions.ShutDownAllInstances(obj);

                    if (objCurrentUnSyncedItem != null)
                    {
                        if (objCurrentUnSyncedItem.TrackAppointmentType == Common.Enums.TrackAppointmentTypes.Reserve)
                        {
                            _label = "Edit Reserve";
                            return true;
                        }
                    }

                    // The label is set even though the entry is hidden.
                    _label = "Open BelraVio Item";
                    return false;
                }
                Extensions.MarshalExtensions.ShutDownAllInstances(obj);

                if (objCurrentTrackedAppt != null)
                {
                    if (objCurrentTrackedAppt.TrackAppointmentType == Common.Enums.TrackAppointmentTypes.Reserve)
                    {
                        _label = "Edit Reserve";
                        return true;
                    }
                }

                // Example: a tracked Appointment row returns false here, while
                // IsCancelAppointmentVisible shows "Edit/Cancel Appointment" for the same item.
                // _label keeps its previous value.
                return false;
            }
        }

        /// <summary>
        /// Method to check whether cancel menu will be visible.
        /// </summary>
        /// <param name="control">The control.</param>
        public bool IsCancelAppointmentVisible(IRibbonControl control)
        {
            // Visibility callback for the cancel entry. Reserves are hidden. Other tracked items
            // and any not-yet-synced item are shown.
            if (!(control.Context is Microsoft.Office.Interop.Outlook.Selection))
                return false;

            var objSelectedContext = control.Context as Microsoft.Office.Interop.Outlook.Selection;

            Microsoft.Office.Interop.Outlook.AppointmentItem obj = objSelectedContext[1];

            var objCurrentTrackedAppt = DbRepositories.Db.Tables.TrackedAppointments.GetItem(obj.EntryID);

            if (objCurrentTrackedAppt != null)
            {
                // Convert.ToString on an enum gives its member name, so this compares the type's
                // name case-insensitively with "reserve".
                if (Convert.ToString(objCurrentTrackedAppt.TrackAppointmentType).ToLower() == "reserve")
                {
                    return false;
                }
            }
            // Any not-yet-synced item shows the entry, whatever its appointment type.
            if (objCurrentTrackedAppt == null)
            {
                var objCurrentUnSyncedItem = DbRepositories.Db.Tables.UnSyncItems.GetItem(obj.EntryID).FirstOrDefault();

                if (objCurrentUnSyncedItem != null)
                {
                    Extensions.MarshalExtensions.ShutDownAllInstances(obj);
                    _labelCancel = "Edit/Cancel Appointment";
                    return true;
                }

                return false;
            }
            Extensions.MarshalExtensions.ShutDownAllInstances(obj);

            // Reaching here means a tracked row that is not a reserve.
            if (objCurrentTrackedAppt != null)
            {
                _labelCancel = "Edit/Cancel Appointment";
                return true;
            }

            GetCancelAppointment(control);

            return true;
        }

        /// <summary>
        /// Method to get the menu text for modify appointment.
        /// </summary>
        /// <param name="control">The control.</param>
        public string GetMenuCalendarText(IRibbonControl control)
        {
            // Returns whatever IsModifyAppointmentVisible or IsRecurringMenuVisible stored last.
            // The two menus share this one label.
            return _label;
        }

        /// <summary>
        /// Method to get the menu text for cancel appointment.
        /// </summary>
        /// <param name="control">The control.</param>
        public string GetMenuCancelCalendarText(IRibbonControl control)
        {
            // Returns whatever IsCancelAppointmentVisible or IsCancelRecurringMenuVisible stored
            // last.
            return _labelCancel;
        }

        /// <summary>
        /// Method to get the menu text for cancel appointment.
        /// </summary>
        /// <param name="control">The control.</param>
        public string GetCancelAppointment(IRibbonControl control)
        {
            // Returns the same stored text as GetMenuCancelCalendarText.
            return _labelCancel;
        }

        public Bitmap GetAccountIcon(IRibbonControl control)
        {
            return Properties.Resources.icon;
        }

        /// <summary>
        /// Runs no token or account check. When unauthenticated, it shows the cannot-connect
        /// message rather than the settings window.
        /// </summary>
        public void OnOpenSeries(IRibbonControl control)
        {
            // Refreshes the session flags before AllowedToRun is read.
            CheckForUpdates();

            if (Session.SessionState.AllowedToRun)
            {
                // Sync state is refreshed before OpenReccurringSeries reads SyncState.
                Common.AppointmentUtils.SetSyncState(_appContext);
                if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
                {
                    ShowCantConnectToAPMessage();
                }
                else
                    OpenReccurringSeries(control);
            }
            else
            {
                if (Session.SessionState.UpdateExist)
                    OpenUpdateView();
                else
                    OpenDisabledView();
            }
        }

        private void OpenReccurringSeries(IRibbonControl control)
        {
            // A series opens only after syncing is done; otherwise the SyncState window shows.
            if (Session.SessionState.SyncState == Common.Enums.SyncStatus.Done)
            {
                if (!(control.Context is Microsoft.Office.Interop.Outlook.Selection))
                    return;

                var objSelectedContext = control.Context as Microsoft.Office.Interop.Outlook.Selection;

                Microsoft.Office.Interop.Outlook.AppointmentItem obj = objSelectedContext[1];

                // The copy is made before the COM reference goes to ShutDownAllInstances, and only
                // the copy is used afterwards.
                var objItem = obj.ToMockAppointmentItem();

                Extensions.MarshalExtensions.ShutDownAllInstances(obj);

                // The series master row for the EntryID decides the form. Any object type other
                // than Appointment opens the reserve form.
                var objCurrentRaptMaster = DbRepositories.Db.Tables.RaptMaster.GetItem(objItem.EntryId);

                if (objCurrentRaptMaster.ObjectType == Common.Enums.RecurringObjectTypes.Appointment)
                {
                    if (CheckWindowOpen("ModifyAppointment"))
                        return;

                    // The copy opens in Series mode.
                    var objAppForm = new Views.ModifyAppointment(objItem, Common.Enums.OpenApponintmentTypes.Series);

                    if (!objAppForm.IsDisposed)
                    {
                        objAppForm.Show();
                    }
                }
                else
                {
                    if (CheckWindowOpen("ModifyReserve"))
                        return;

                    var objAppForm = new Views.ModifyReserve(objItem, Common.Enums.OpenApponintmentTypes.Series);

                    if (!objAppForm.IsDisposed)
                    {
                        objAppForm.Show();
                    }
                }
            }
            else
            {
                StillSyncingMessage();
            }
        }

        /// <summary>
        /// Same flow as OnOpenSeries, but it opens the selected occurrence instead of the whole
        /// series.
        /// </summary>
        public void OnOpenOcurrence(IRibbonControl control)
        {
            // Refreshes the session flags before AllowedToRun is read.
            CheckForUpdates();

            if (Session.SessionState.AllowedToRun)
            {
                // Sync state is refreshed before OpenReccurringOcurrence reads SyncState.
                Common.AppointmentUtils.SetSyncState(_appContext);
                if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
                {
                    ShowCantConnectToAPMessage();
                }
                else
                    OpenReccurringOcurrence(control);
            }
            else
            {
                if (Session.SessionState.UpdateExist)
                    OpenUpdateView();
                else
                    OpenDisabledView();
            }
        }

        private void OpenReccurringOcurrence(IRibbonControl control)
        {
            // Marks this as a modify flow, clearing any cancel flag left by OnCancelAppointment.
            Session.SessionState.CancelApt = Common.Enums.CancelAppointment.Others;

            // An occurrence opens only after syncing is done; otherwise the SyncState window
            // shows.
            if (Session.SessionState.SyncState == Common.Enums.SyncStatus.Done)
            {
                if (!(control.Context is Microsoft.Office.Interop.Outlook.Selection))
                    return;

                var objSelectedContext = control.Context as Microsoft.Office.Interop.Outlook.Selection;

                Microsoft.Office.Interop.Outlook.AppointmentItem obj = objSelectedContext[1];

                // The copy is made before the COM reference is handed off; only the copy is used
                // below.
                var objItem = obj?.ToMockAppointmentItem();

                Extensions.MarshalExtensions.ShutDownAllInstances(obj);

                // The occurrence shares its series' entry id, so the series master tells whether
                // it is an appointment or a reserve (reserve occurrences are kept as RaptDetail
                // rows, not in the tracked table). Any type other than Appointment opens the
                // reserve view.
                var objCurrentRecurringItem = DbRepositories.Db.Tables.RaptMaster.GetItem(objItem.EntryId);

                if (objCurrentRecurringItem.ObjectType == Common.Enums.RecurringObjectTypes.Appointment)
                {
                    if (CheckWindowOpen("ModifyAppointment"))
                        return;

                    var objAppForm = new Views.ModifyAppointment(objItem, Common.Enums.OpenApponintmentTypes.Occurrence);

                    if (!objAppForm.IsDisposed)
                    {
                        objAppForm.Show();
                    }
                }
                else
                {
                    if (CheckWindowOpen("ModifyReserve"))
                        return;

                    var objAppForm = new Views.ModifyReserve(objItem, Common.Enums.OpenApponintmentTypes.Occurrence);

                    if (!objAppForm.IsDisposed)
                    {
                        objAppForm.Show();
                    }
                }
            }
            else
            {
                StillSyncingMessage();
            }
        }

        /// <summary>
        /// Visibility callback for the recurring entry. It is shown for recurring items that have a
        /// series master row or a not-yet-synced row.
        /// </summary>
        public bool IsRecurringMenuVisible(IRibbonControl control)
        {
            if (!(control.Context is Microsoft.Office.Interop.Outlook.Selection))
                return false;

            var objSelectedContext = control.Context as Microsoft.Office.Interop.Outlook.Selection;

            Microsoft.Office.Interop.Outlook.AppointmentItem obj = objSelectedContext[1];

            // Non-recurring items are handled by IsModifyAppointmentVisible.
            if (!obj.IsRecurring)
                return false;

            // The series master is looked up by the item's EntryID.
            var objCurrentRaptMaster = DbRepositories.Db.Tables.RaptMaster.GetItem(obj.EntryID);

            if (objCurrentRaptMaster == null)
            {
                var objCurrentUnSyncedItem = DbRepositories.Db.Tables.UnSyncItems.GetItem(obj.EntryID).FirstOrDefault();

                Extensions.MarshalExtensions.ShutDownAllInstances(obj);

                if (objCurrentUnSyncedItem != null)
                {
                    // Private is checked before type. Example: a not-yet-synced private reserve
                    // gets "Modify Private Appointment", a non-private reserve gets "Edit
                    // Reserve", and anything else gets "Open Appointment".
                    _label = objCurrentUnSyncedItem.IsPrivate ? "Modify Private Appointment" : objCurrentUnSyncedItem.TrackAppointmentType == Common.Enums.TrackAppointmentTypes.Reserve ? "Edit Reserve" : "Open Appointment";
                    return true;
                }

                // Set even though the entry is hidden.
                _label = "Open BelraVio Item";

                return false;
            }
            Extensions.MarshalExtensions.ShutDownAllInstances(obj);
            if (objCurrentRaptMaster != null)
            {
                // Any object type other than Reserve is labelled as a recurring appointment.
                _label = objCurrentRaptMaster.ObjectType == Common.Enums.RecurringObjectTypes.Reserve ? "Recurring Reserve" : "Recurring Appointment";
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true for every recurring selection that does not throw; only the label varies.
        /// It is "Cancel Appointment" only for a not-yet-synced item without a series master row.
        /// </summary>
        public bool IsCancelRecurringMenuVisible(IRibbonControl control)
        {
            try
            {
                if (!(control.Context is Microsoft.Office.Interop.Outlook.Selection))
                    return false;

                var objSelectedContext = control.Context as Microsoft.Office.Interop.Outlook.Selection;

                Microsoft.Office.Interop.Outlook.AppointmentItem obj = objSelectedContext[1];

                // Non-recurring selections hide this entry.
                if (!obj.IsRecurring)
                    return false;

                // The series master row decides between the two labels.
                var objCurrentRaptMaster = DbRepositories.Db.Tables.RaptMaster.GetItem(obj.EntryID);

                if (objCurrentRaptMaster == null)
                {
                    var objCurrentUnSyncedItem = DbRepositories.Db.Tables.UnSyncItems.GetItem(obj.EntryID).FirstOrDefault();

                    Extensions.MarshalExtensions.ShutDownAllInstances(obj);

                    if (objCurrentUnSyncedItem != null)
                    {
                        _labelCancel = "Cancel Appointment";
                        return true;
                    }
                    else
                    {
                        // Without a master row or a not-yet-synced row, the entry still shows.
                        _labelCancel = "Cancel BelraVio";
                        return true;
                    }

                }
                else
                {
                    Extensions.MarshalExtensions.ShutDownAllInstances(obj);

                    if (objCurrentRaptMaster != null)
                    {
                        _labelCancel = "Cancel BelraVio";
                        return true;
                    }

                    _labelCancel = "Cancel BelraVio";
                    return true;
                }
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and the entry stays visible with whatever
                // label was stored before.
                Common.ErrorLog.LogTheError(ex);
                return true;
            }
        }

        public bool ShowUpdateCustomer(IRibbonControl control)
        {
            // The selected contact is looked up among the tracked customers, so the menu shows
            // only for a tracked contact.
            _isTracked = control.Context is Microsoft.Office.Interop.Outlook.Selection selection && selection[1] is Microsoft.Office.Interop.Outlook.ContactItem contact
                ? DbRepositories.Db.Tables.TrackedCustomers.GetCustomerByOutlookId(contact.EntryID)
                : null;
            // A null result (not a contact) or an empty result (an untracked contact) hides the
            // entry.
            return _isTracked != null && _isTracked.Any();
        }

        /// <summary>
        /// Runs no token or account check. It refreshes the session flags, then opens the selected
        /// tracked customer.
        /// </summary>
        public void OnUpdateCustomer(IRibbonControl control)
        {
            try
            {
                // Refreshes the session flags before AllowedToRun is read.
                CheckForUpdates();

                if (Session.SessionState.AllowedToRun)
                {
                    if (Session.SessionState.AuthenticationState != Common.Enums.AuthenticationStatus.Authenticated)
                    {
                        // Both branches open the view, since NoAuthenticationMessage returns true.
                        if (NoAuthenticationMessage())
                            OpenUpdateCustomerView(control);
                    }
                    else
                        OpenUpdateCustomerView(control);
                }
                else
                {
                    if (Session.SessionState.UpdateExist)
                        OpenUpdateView();
                    else
                        OpenDisabledView();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        private void OpenUpdateCustomerView(IRibbonControl control)
        {
            try
            {
                // A tracked customer opens only after syncing is done; otherwise the SyncState
                // window shows.
                if (Session.SessionState.SyncState == Common.Enums.SyncStatus.Done)
                {
                    if (!(control.Context is Microsoft.Office.Interop.Outlook.Selection))
                        return;

                    var objSelectedContext = control.Context as Microsoft.Office.Interop.Outlook.Selection;

                    // The first selected item is taken as a contact, as ShowUpdateCustomer found
                    // it.
                    Microsoft.Office.Interop.Outlook.ContactItem obj = objSelectedContext[1];

                    // Looked up again rather than taken from _isTracked, so the rows reflect the
                    // table at the time of the click.
                    var objTrackedCustomers = DbRepositories.Db.Tables.TrackedCustomers.GetCustomerByOutlookId(obj.EntryID);

                    // When several tracked rows share the contact's EntryID, only the first is
                    // edited. With none, nothing opens.
                    if (objTrackedCustomers.Any())
                    {
                        if (CheckWindowOpen("CustomerDetails"))
                            return;

                        // An open CustomerDetails window blocks this one, even when it shows a
                        // different customer.
                        new Views.CustomerDetails(false, objTrackedCustomers.First()).Show();
                    }
                }
                else
                {
                    StillSyncingMessage();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }

        /// <summary>
        ///     Tells whether to go on when the user is not authenticated.
        /// </summary>
        private bool NoAuthenticationMessage()
        {
            // Always true, so every caller goes on as if the user had confirmed.
            return true;
        }

        /// <summary>
        /// Opens or restores the SyncState window instead of showing a message box.
        /// </summary>
        private void StillSyncingMessage()
        {
            if (CheckWindowOpen("SyncState"))
                return;

            new Views.SyncState().Show();
        }

        /// <summary>
        /// Displays not tracked message.
        /// </summary>
        private void NotTrackedMessage()
        {
            // Shown when no local row tracks the selected item as an appointment or a reserve.
            MessageBox.Show("This is not a tracked Appointment",
                Session.AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void ShowCantConnectToAPMessage()
        {
            // The message text and caption come from the app environment settings.
            MessageBox.Show(Session.AppEnviroment.CantConnectToApMessage,
                Session.AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Used to load c# resource for the Outlook ribbon.
        /// </summary>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns></returns>
        private static string GetResourceText(string resourceName)
        {
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                // Manifest names are walked so the match can ignore case;
                // GetManifestResourceStream needs the exact stored name, which is why
                // resourceNames[i] is passed to it.
                string[] resourceNames = asm.GetManifestResourceNames();
                for (int i = 0; i < resourceNames.Length; ++i)
                {
                    if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                        {
                            if (resourceReader != null)
                            {
                                // The first name that matches wins, and its whole text is
                                // returned.
                                return resourceReader.ReadToEnd();
                            }
                        }
                    }
                }
                // No match gives null, which GetCustomUI passes on to Office.
                return null;
            }
            catch (Exception ex)
            {
                // A failed read is logged and also gives null, leaving the ribbon unchanged.
                Common.ErrorLog.LogTheError(ex);
                return null;
            }
        }

        /// <summary>
        /// Shows message when Recurring item can's es open due to no online mode
        /// </summary>
        private static void ShowCouldNotOpenRecurringWhileOffline()
        {
            // Used by the modify and cancel paths when a recurring item is opened while
            // appointments are offline.
            MessageBox.Show(
            Infraestructure.AppDialogs.Dialogs.Appointments.CouldNotOpenRecurringWhileOffline,
            Session.AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        ///     Checks to see if the window is already open.
        /// </summary>
        /// <param name="windowName">Name of the window.</param>
        /// <returns></returns>
        private static bool CheckWindowOpen(string windowName)
        {
            try
            {
                // Matches on Form.Name, the designer name, and not on the caption or type. The
                // comparison is ordinal and case-sensitive, and the first match wins.
                for (int intIndexCtr = 0; intIndexCtr < Application.OpenForms.Count; intIndexCtr++)
                {
                    if(Application.OpenForms[intIndexCtr].Name.Equals(windowName))
                    {
                        // A minimized or maximized window is set back to normal size before it is
                        // brought forward.
                        Application.OpenForms[intIndexCtr].WindowState = FormWindowState.Normal;
                        Application.OpenForms[intIndexCtr].BringToFront();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception while scanning is logged and reported as no open window, so the
                // caller goes on to create a new form.
                Common.ErrorLog.LogTheError(ex);
            }

            return false;
        }

        /// <summary>
        ///     Checks the type of the staff member account.
        /// </summary>
        /// <returns></returns>
        private static int CheckStaffMemberAccountType()
        {
            // Reads through the static _appContext, so Ribbon_Load must have run. Callers go on
            // only for results 1 and 2.
            var intStaffMemberAccountType = 0;

            intStaffMemberAccountType = _appContext.Authentication.CheckStaffMemberAccountType();

            return intStaffMemberAccountType;
        }

        /// <summary>
        /// Asks the API for the room-sharing status and returns "no" when it returns null.
        /// </summary>
        private static string CheckStaffMemberRoomStatus()
        {
            string strStaffMemberRoomStatus = "no";

            strStaffMemberRoomStatus = ApiRepositories.Api.Services.AppointmentsGrid.GetRoomsSharingStatus();

            if (strStaffMemberRoomStatus == null)
            {
                strStaffMemberRoomStatus = "no";
            }

            return strStaffMemberRoomStatus;
        }

        /// <summary>
        ///     Checks the fo updates.
        /// </summary>
        private static void CheckForUpdates()
        {
            // Refreshes AllowedToRun, UpdateExist, UserMessage and the related flags that every
            // gated handler reads right after this call.
            Session.SessionState.CheckForUpdates();

            // A non-empty message pops up only when the add-in may run and the message is not
            // turned off. When the add-in may not run, the disabled view shows the same text
            // instead.
            if (Session.SessionState.UserMessage != "")
            {
                if (Session.SessionState.AllowedToRun && !Session.SessionState.UserMesageDisable)
                    new Views.ShowUserMessage(Session.SessionState.UserMessage).Show();
            }
        }

        /// <summary>
        /// The form is passed as dynamic, so the panel binds to its members at run time.
        /// </summary>
        private void StartProgress(string strStatusText, dynamic formObject)
        {
            // Each call replaces the previous panel reference; CloseProgress acts only on the
            // newest panel.
            loadingPanel = new Views.LoadingPanel(strStatusText, formObject);
            ShowProgress();
        }

        private void CloseProgress()
        {
            // The panel thread is given time to create the panel before it is closed: until it
            // has, Invoke has no window handle to marshal the close onto.
            while (!loadingPanel.IsHandleCreated && !loadingPanel.IsDisposed)
                System.Threading.Thread.Sleep(10);
            // Invoke runs Close on the panel's own thread and blocks until it has run. That ends
            // the panel's ShowDialog loop and so lets the panel thread finish.
            if (!loadingPanel.IsDisposed)
                loadingPanel.Invoke(new Action(loadingPanel.Close));
        }

        /// <summary>
        /// Runs twice per StartProgress. The first call, with the flag false, starts a new thread
        /// that calls this method again. That second run sees the flag true, clears it and runs
        /// ShowDialog there until CloseProgress closes the panel.
        /// </summary>
        private void ShowProgress()
        {
            try
            {
                // Example: StartProgress runs on the Outlook thread with the flag false, so the
                // else branch starts thread t. On t the flag is now true, so the panel's modal
                // loop runs on t while the Outlook thread goes on to show the form.
                if (InvokeRequired)
                {
                    try
                    {
                        // Cleared before the dialog blocks, so the next StartProgress starts a
                        // fresh thread again.
                        InvokeRequired = false;
                        loadingPanel.ShowDialog();
                    }
                    catch
                    {
                        // Rethrown so the outer catch logs it; the error is logged on the panel
                        // thread, not returned to the caller.
                        throw;
                    }
                }
                else
                {
                    System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(this.ShowProgress));
                    // A foreground thread, so the process does not end while the panel dialog is
                    // still open.
                    t.IsBackground = false;
                    // Set before Start, so the new thread sees true when it re-enters this method
                    // and shows the dialog instead of starting another thread.
                    InvokeRequired = true;
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                Common.ErrorLog.LogTheError(ex);
            }
        }
    }
}
