/*
 * Reads, creates and updates contacts in Outlook's default Contacts folder from tracked customer
 * records. Add saves an empty contact first so that it gets an EntryID, then passes that ID to
 * Update. Update finds the item through GetItem, copies the customer's fields onto it and saves it
 * again. Update writes its errors to the error log, while GetItem passes its errors on to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using Microsoft.Office.Interop.Outlook;

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    public class OlkContactsRepository : OlkBaseRepository
    {
        #region Public Methods

        public IList<ContactItem> GetContactList()
        {
            var contactList = Globals.ThisAddin.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts);

            // OfType skips any item in the folder that is not a ContactItem.
            var result = contactList.Items.OfType<ContactItem>().ToList();

            return result;
        }

        /// <summary>
        /// Saves a new contact in the default Contacts folder and fills it as Update does; its
        /// EntryID links the tracked customer to it.
        /// </summary>
        public ContactItem Add(TrackedCustomer contact)
        {
            var item = (ContactItem)Globals.ThisAddin.Application.CreateItem(OlItemType.olContactItem);
            // The item must be saved before Update runs, because an unsaved item has no EntryID
            // for GetItem to look up.
            item.Save();
            Update(contact, item.EntryID);
            return item;
        }

        public void Update(TrackedCustomer contact, string entryId = "")
        {
            try
            {
                // An empty entryId means the customer's stored EntryId is used. Add passes the new
                // item's ID instead, because the customer is not yet linked to any contact.
                var item = GetItem(entryId == "" ? contact.EntryId : entryId);

                item.FirstName = contact.FirstName;
                item.LastName = contact.LastName;
                item.MiddleName = contact.MiddleName;
                item.CompanyName = contact.Employer;
                item.JobTitle = contact.Occupation;
                item.Email1Address = contact.Email;
                item.BusinessTelephoneNumber = contact.DaytimePhone;
                item.MobileTelephoneNumber = contact.MobilePhone;
                // Each address part goes to the business field only when the contact already has a
                // business value; otherwise it goes to the home field. For example, a new contact
                // from Add has an empty BusinessAddressCity, so City is written to
                // HomeAddressCity.
                if (item.BusinessAddress == "")
                {
                    item.HomeAddress = contact.Address1;
                }
                else
                {
                    item.BusinessAddress = contact.Address1;
                }

                if (item.BusinessAddressCity == "")
                {
                    item.HomeAddressCity = contact.City;
                }
                else
                {
                    item.BusinessAddressCity = contact.City;
                }

                if (item.BusinessAddressState == "")
                {
                    item.HomeAddressState = contact.State;
                }
                else
                {
                    item.BusinessAddressState = contact.State;
                }

                if (item.BusinessAddressPostalCode == "")
                {
                    item.HomeAddressPostalCode = contact.PostalCode;
                }
                else
                {
                    item.BusinessAddressPostalCode = contact.PostalCode;
                }
                item.Save();
                // The session's customer timer starts only after a successful save; an exception
                // above skips it.
                Session.SessionState.StartDoNotListenTimerCustomer();
            }
            catch (System.Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

        }
        public ContactItem GetItem(string entryId)
        {
            try
            {
                var contacts = Globals.ThisAddin.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                var table = contacts.GetTable();
                table.Columns.Add("http://schemas.microsoft.com/mapi/proptag/0x0FFB0102");
                // The binary column read from the first row of the Contacts table is passed as the
                // store ID, so the entry ID is resolved in the store that holds the Contacts
                // folder.
                var row = table.GetNextRow();
                // The as cast yields null when the ID belongs to an item that is not a contact.
                // Update then fails on its first assignment and logs the error.
                var contact = Globals.ThisAddin.Application.Session.GetItemFromID(entryId, row.BinaryToString("http://schemas.microsoft.com/mapi/proptag/0x0FFB0102")) as ContactItem;
                return contact;
            }
            catch (System.Exception ex)
            {
                // Passing the error on lets Update log a failed lookup and skip the save.
                throw ex;
            }

        }


        #endregion
    }
}
