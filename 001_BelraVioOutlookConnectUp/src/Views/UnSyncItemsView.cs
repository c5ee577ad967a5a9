/*
 * Shows two master-detail lists of unsynced records from a UnSyncContext: appointment and reserve
 * DTOs on the first tab, unsynced actions on the second. The constructor loads each list once,
 * binds the labels of each DataRepeater's item template to it, and fills the detail panel from the
 * first record. When the selected row changes, the handler reads that row's hidden id label and
 * finds the matching record in the cached collection to refresh the details. Rows are painted in
 * alternating colors.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.DbModel;
using MetroFramework.Forms;
using Microsoft.VisualBasic.PowerPacks;

namespace BelraVio.OutlookConnectUp.Views
{
    public partial class UnSyncItemsView : MetroForm
    {
        /// <summary>
        /// Created in the constructor and used only to fetch both collections when the form loads.
        /// </summary>
        private readonly UnSyncContext _unSyncContext;
        /// <summary>
        /// Kept so SetDetails can search the same records the repeater shows, by UnSyncItemId.
        /// </summary>
        private System.Collections.Generic.IEnumerable<UnSyncItemDto> _unSyncItems;
        private System.Collections.Generic.IEnumerable<UnSyncedAction> _unSyncedActions;

        public UnSyncItemsView()
        {
            InitializeComponent();
            _unSyncContext = new UnSyncContext();
            // The designer sets SelectedIndex to 1, the Actions tab; resetting it here opens the
            // form on Appointments and Reserves.
            tbUnsyncPages.SelectedIndex = 0;
            LoadAndBindUnSyncItems();
            LoadAndBindUnSyncedActions();
        }

        private void LoadAndBindUnSyncedActions()
        {
            _unSyncedActions = _unSyncContext.UnSyncActions.GetAll();
            // With no actions, nothing is bound and tbActionsContent stays hidden as the designer
            // left it; returning early also avoids First throwing on an empty sequence.
            if(!_unSyncedActions.Any()) {return;}
            lbObjectType.DataBindings.Add("Text", _unSyncedActions, "ObjectType");
            lbActionType.DataBindings.Add("Text", _unSyncedActions, "ActionTypeStringValue");
            lbDateCreated.DataBindings.Add("Text", _unSyncedActions, "DateCreated");
            // The id goes into the hidden label lbActionId, which SetActionDetails reads back to
            // find the selected record.
            lbActionId.DataBindings.Add("Text", _unSyncedActions, "Id");
            drUnsyncedActions.DataSource = _unSyncedActions;
            tbActionsContent.Visible = true;
            // Fills the detail panel directly so the first record shows without depending on a
            // selection change.
            SetActionsFirstItem();
        }

        private void SetActionsFirstItem()
        {
            UnSyncedAction unSyncedAction = _unSyncedActions.First();
            lbDetailsObjectType.Text = unSyncedAction.ObjectType.ToString();
            lbDetailsDescription.Text = unSyncedAction.Description;
            lbDetailsActionsType.Text = unSyncedAction.ActionTypeStringValue;
            // The details show only the short date, while the list label binds the raw DateCreated
            // value.
            lbDetailsDateCreated.Text = unSyncedAction.DateCreated.ToShortDateString();
            rtbErrorDescription.Text = unSyncedAction.ErrorDescription;
        }

        private void LoadAndBindUnSyncItems()
        {
            _unSyncItems = _unSyncContext.UnSyncAppointments.GetAllForView();
            // Same empty-list guard as for actions: the panel stays hidden and SetFirstItem, which
            // calls First, is skipped.
            if(!_unSyncItems.Any()) {return;}
            lbAppointmentOrReserve.DataBindings.Add("Text", _unSyncItems, "AppointmentReserve");
            lbSubjectReason.DataBindings.Add("Text", _unSyncItems, "SubjectReason");
            lbStartTime.DataBindings.Add("Text", _unSyncItems, "StartDate");
            lbUnSyncId.DataBindings.Add("Text", _unSyncItems, "UnSyncItemId");
            drUnSyncItems.DataSource = _unSyncItems;
            tbAppRsvContent.Visible = true;
            SetFirstItem();
        }

        private void SetFirstItem()
        {
            UnSyncItemDto unSyncItemDto = _unSyncItems.First();
            lbDetailsActionType.Text = unSyncItemDto.ActionType;
            lbDetailsAppointmentReserve.Text = unSyncItemDto.AppointmentReserve;
            lbDetailsStartTime.Text = unSyncItemDto.StartDate;
            lbDetailsSubjectReason.Text = unSyncItemDto.SubjectReason;
            rtxDetailProblems.Text = unSyncItemDto.Problems;
        }

        private void drUnSyncItems_CurrentItemIndexChanged(object sender, EventArgs e)
        {
            SetDetails();
        }

        private void SetDetails()
        {
            // Finds the label by its Name in the current row and parses its text, so "42" selects
            // the record whose UnSyncItemId is 42; First throws if no record matches.
            UnSyncItemDto unSyncItemDto = _unSyncItems.First(x=> x.UnSyncItemId == drUnSyncItems.CurrentItem.Controls["lbUnSyncId"].Text.ToInt32());
            lbDetailsActionType.Text = unSyncItemDto.ActionType;
            lbDetailsAppointmentReserve.Text = unSyncItemDto.AppointmentReserve;
            lbDetailsStartTime.Text = unSyncItemDto.StartDate;
            lbDetailsSubjectReason.Text = unSyncItemDto.SubjectReason;
            rtxDetailProblems.Text = unSyncItemDto.Problems;
        }

        private void SetActionDetails()
        {
            // Mirrors SetDetails for the actions list, matching on Id via the hidden lbActionId
            // label.
            UnSyncedAction unSyncedAction = _unSyncedActions.First(x => x.Id == drUnsyncedActions.CurrentItem.Controls["lbActionId"].Text.ToInt32());
            lbDetailsObjectType.Text = unSyncedAction.ObjectType.ToString();
            lbDetailsDescription.Text = unSyncedAction.Description;
            lbDetailsActionsType.Text = unSyncedAction.ActionTypeStringValue;
            lbDetailsDateCreated.Text = unSyncedAction.DateCreated.ToShortDateString();
            rtbErrorDescription.Text = unSyncedAction.ErrorDescription;
        }

        private void drUnSyncItems_DrawItem(object sender, DataRepeaterItemEventArgs e)
        {
            AlternateColor(e);
        }

        private static void AlternateColor(DataRepeaterItemEventArgs e)
        {
            // Odd indexes get AliceBlue and even ones White, so rows 0, 1, 2 are white, blue,
            // white.
            e.DataRepeaterItem.BackColor = e.DataRepeaterItem.ItemIndex % 2 != 0 ? Color.AliceBlue : Color.White;
        }

        private void drUnsyncedActions_CurrentItemIndexChanged(object sender, EventArgs e)
        {
            SetActionDetails();
        }

        private void drUnsyncedActions_DrawItem(object sender, DataRepeaterItemEventArgs e)
        {
            AlternateColor(e);
        }
    }
}
