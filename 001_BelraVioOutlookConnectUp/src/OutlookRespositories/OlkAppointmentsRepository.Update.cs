/*
 * Copies an edited appointment record into an existing Outlook calendar item. Update fetches the
 * item again by its EntryID and converts start and end through the location's time offset. It
 * builds the subject from the session's cached customer and service lists and regenerates a
 * plain-text block of customer and appointment details. Two field lists read from the local tables
 * decide which details appear and in what order, while the name checks in the loops only pick the
 * value for each field. The new block replaces any earlier block in the body, the configured
 * category is set and the item is saved; any exception is logged and the method returns null.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbRepositories;
using Convert = System.Convert;

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    /// <summary>
    /// Repository for Outlook calendar items. The shared item access, such as GetItem, comes from
    /// the other parts of this partial class.
    /// </summary>
    public partial class OlkAppointmentsRepository : OlkBaseRepository
    {
        /// <summary>
        /// Writes osAppt onto the Outlook item that has olkItem's EntryID and returns olkItem
        /// itself, not the object fetched inside. It needs osAppt.CustomerId to exist in
        /// SessionState.Customers, osAppt.Services to hold at least one id, and that id to exist in
        /// SessionState.Services. If any of these fails, First throws, the catch logs it, and the
        /// caller gets null. Callers must therefore treat null as "not updated".
        /// </summary>
        public AppointmentItem Update(AppointmentItem olkItem, AppointmentSingleDto osAppt)
        {
            // One try spans everything through Save. A failed lookup, a failed conversion or an
            // error raised by Outlook all end in the single catch below, so no exception leaves
            // this method.
            try
            {
                // The offset is chosen by the appointment's own ClientId. Start and End both use
                // this one value, so the two times always go through the same conversion.
                var myTimeZone = Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(osAppt.ClientId);

                // This is called before any property of the item is written, so the timer is
                // already running when the property writes and the Save at the end happen. What
                // the argument 5 measures and what the timer suppresses are defined by
                // SessionState.
                SessionState.StartDoNotListenTimer(5);

                // The item is read again by EntryID, and every change below goes to this fetched
                // object. The olkItem argument supplies the EntryID and is also the value
                // returned.
                var olkAppt = GetItem(olkItem.EntryID);

                // The body is read before anything is written. Its text up to the details header
                // is the only part of the old body that survives into the new one.
                var body = olkAppt.Body;

                // The client-side start timestamp is converted with the location offset and then
                // turned into a DateTime through the ToDateTime extension before Outlook receives
                // it.
                olkAppt.Start = (TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(osAppt.StartTimestamp, myTimeZone)).ToDateTime();

                // End is assigned after Start. So the converted End is the value that stays, even
                // if Outlook moves End to keep the old duration when Start changes.
                olkAppt.End = (TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(osAppt.EndTimestamp, myTimeZone)).ToDateTime();

                // The subject is "customer full name - first service title". For example, the
                // customer FullName "Ann Lee" and a first service whose title is "Tire Change"
                // give "Ann Lee - Tire Change". Only the first id in osAppt.Services is used. If
                // the appointment has more services, none of them appears in the subject.
                olkAppt.Subject = string.Format("{0} - {1}", SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FullName,
                        SessionState.Services.First(s => s.id == osAppt.Services.Select(sx => sx).First()).title);

                // appBody is scratch space for a single "Label : value" line. Each block fills it,
                // appends it if it is not empty, and clears it again before the next field.
                var appBody = string.Empty;

                var clientLocation = Db.Tables.TrackedLocations.GetItem(osAppt.ClientId);

                // Each iteration matches at most one of the distinct names tested below. So the
                // line order of the details follows the order of this list, not the order of the
                // checks. A name listed twice produces its line twice, and a name that matches no
                // check produces nothing.
                var custFields = Db.Tables.TrackedCustomerFields.GetAllCustomerFieldsBySortingOrder();
                // The header text must stay identical to the separator used when the final body is
                // assembled. Otherwise a rerun would no longer find the old block and the old
                // details would pile up. Together with the "\r\n" placed before the first appended
                // line, the trailing "\r\n" leaves one blank line under the header.
                var apptBody = "Appointment Details :\r\n";

                // Every block follows the same shape. If apptBody already has text, a non-empty
                // line is appended after "\r\n". Otherwise the line becomes apptBody. Since
                // apptBody starts with the header, the appending path is the one these blocks
                // take.
                foreach (var custFld in custFields)
                {
                    // The stored field name is lowercased before the comparison, so "ClientId" and
                    // "CLIENTID" both match. The location shown here comes from the customer's own
                    // ClientId, not from osAppt.ClientId, which was used for the time offset.
                    if (custFld.FieldName.ToLower() == "clientid")
                    {

                        var clientLoc = string.Empty;
                        // A ClientId of 0 or less skips this field entirely, so no location line
                        // is written.
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ClientId > 0)
                        {
                            var locationsDto = new LocationsDto();
                            // The location row is loaded by the customer's ClientId. If that id
                            // does not fit in an int, Convert.ToInt32 throws and the whole update
                            // returns null.
                            locationsDto = Db.Tables.TrackedLocations.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ClientId));

                            // The line is written only when LocationName is non-empty. An empty
                            // name adds nothing to the block.
                            clientLoc = locationsDto.LocationName;
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                // For example, the display name "Location" and the LocationName
                                // "North Shop" give the line "Location : North Shop".
                                appBody = !string.IsNullOrEmpty(clientLoc) ? custFld.DisplayName + " : " + clientLoc : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                // Clearing the scratch line here keeps an old value from leaking
                                // into the next field's check.
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(clientLoc) ? custFld.DisplayName + " : " + clientLoc : "";
                            }
                        }
                    }
                    // Plain text fields like this one are read straight from the cached customer.
                    // Null or empty values produce no line, so the body never shows a label
                    // without a value.
                    if (custFld.FieldName.ToLower() == "firstname")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            // With the display name "First Name" and FirstName "Ann", this appends
                            // "\r\nFirst Name : Ann". After the header, the block then reads
                            // "Appointment Details :\r\n\r\nFirst Name : Ann".
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FirstName) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FirstName : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FirstName) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FirstName : "";
                        }
                    }
                    // An empty MiddleName is skipped, so there is no stray "Middle Name :" line
                    // between first and last name.
                    if (custFld.FieldName.ToLower() == "middlename")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MiddleName) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MiddleName : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MiddleName) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MiddleName : "";
                        }
                    }
                    // The last name is written as its own line, separate from the FullName already
                    // used in the subject.
                    if (custFld.FieldName.ToLower() == "lastname")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LastName) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LastName : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LastName) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LastName : "";
                        }
                    }
                    // Address1 and Address2 are separate lines. Each appears only when its own
                    // value is non-empty, in whatever order the field list gives them.
                    if (custFld.FieldName.ToLower() == "address1")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address1) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address1 : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address1) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address1 : "";
                        }
                    }
                    // If the field list has Address2 without a value, nothing is added for it.
                    if (custFld.FieldName.ToLower() == "address2")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address2) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address2 : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address2) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address2 : "";
                        }
                    }
                    // City, state and postal code are copied as stored, with no formatting or
                    // validation.
                    if (custFld.FieldName.ToLower() == "city")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.City) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.City : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.City) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.City : "";
                        }
                    }
                    // State is text and passes through unchanged when it is non-empty.
                    if (custFld.FieldName.ToLower() == "state")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.State) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.State : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.State) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.State : "";
                        }
                    }
                    // The postal code is treated as text, so leading zeros stay as stored.
                    if (custFld.FieldName.ToLower() == "postalcode")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PostalCode) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PostalCode : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PostalCode) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PostalCode : "";
                        }
                    }
                    // Each of the three phone fields is its own configurable line, and each number
                    // is copied as stored, without formatting.
                    if (custFld.FieldName.ToLower() == "daytimephone")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.DaytimePhone) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.DaytimePhone : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.DaytimePhone) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.DaytimePhone : "";
                        }
                    }
                    // The night-time phone follows the same skip-if-empty rule as the other text
                    // fields.
                    if (custFld.FieldName.ToLower() == "nighttimephone")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.NighttimePhone) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.NighttimePhone : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.NighttimePhone) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.NighttimePhone : "";
                        }
                    }
                    // The mobile phone is written only when present.
                    if (custFld.FieldName.ToLower() == "mobilephone")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MobilePhone) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MobilePhone : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MobilePhone) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MobilePhone : "";
                        }
                    }
                    // The email is copied as stored, with no validation.
                    if (custFld.FieldName.ToLower() == "email")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Email) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Email : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Email) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Email : "";
                        }
                    }
                    // cItem starts as a freshly constructed DTO. So when LeadTypeId is 0 or less,
                    // no table lookup happens and the text shown depends on that fresh object's
                    // Description.
                    if (custFld.FieldName.ToLower() == "leadtypeid")
                    {
                        var cItem = new CustomerLeadTypesDto();
                        // A positive LeadTypeId replaces the fresh DTO with the stored lead-type
                        // row.
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LeadTypeId > 0)
                        {
                            cItem = Db.Tables.TrackedCustomerLeadTypes.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LeadTypeId));
                        }

                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            // The lead type appears by its Description, not by its numeric id. An
                            // empty description adds no line.
                            appBody = !string.IsNullOrEmpty(cItem.Description) ? custFld.DisplayName + " : " + cItem.Description : "";
                            if (!string.IsNullOrEmpty(appBody))
                            {
                                apptBody = apptBody + "\r\n" + appBody;
                            }
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(cItem.Description) ? custFld.DisplayName + " : " + cItem.Description : "";
                        }
                    }

                    // Flags like this one have three outcomes: null writes no line, true writes
                    // "Yes" and false writes "No". For example, OkayToContact = false with the
                    // display name "OK to Contact" gives "OK to Contact : No".
                    if (custFld.FieldName.ToLower() == "okaytocontact")
                    {
                        var oktoContact = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToContact != null)
                        {
                            // This runs only after the null check above, so the conversion always
                            // sees a value. The text that results is never empty, so a line is
                            // always written past this point.
                            oktoContact = Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToContact) ? "Yes" : "No";
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(oktoContact) ? custFld.DisplayName + " : " + oktoContact : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(oktoContact) ? custFld.DisplayName + " : " + oktoContact : "";
                            }
                        }
                    }

                    // Same three-way rule for OkayToCall: null is left out, and otherwise "Yes" or
                    // "No".
                    if (custFld.FieldName.ToLower() == "okaytocall")
                    {
                        var oktoCall = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToCall != null)
                        {
                            oktoCall = Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToCall) ? "Yes" : "No";
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(oktoCall) ? custFld.DisplayName + " : " + oktoCall : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(oktoCall) ? custFld.DisplayName + " : " + oktoCall : "";
                            }
                        }
                    }

                    // Same three-way rule for OkayToEmail.
                    if (custFld.FieldName.ToLower() == "okaytoemail")
                    {
                        var oktoEmail = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToEmail != null)
                        {
                            oktoEmail = Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToEmail) ? "Yes" : "No";
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(oktoEmail) ? custFld.DisplayName + " : " + oktoEmail : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(oktoEmail) ? custFld.DisplayName + " : " + oktoEmail : "";
                            }
                        }
                    }

                    // Same three-way rule for OkayToMail.
                    if (custFld.FieldName.ToLower() == "okaytomail")
                    {
                        var oktoMail = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToMail != null)
                        {
                            oktoMail = Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToMail) ? "Yes" : "No";
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(oktoMail) ? custFld.DisplayName + " : " + oktoMail : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(oktoMail) ? custFld.DisplayName + " : " + oktoMail : "";
                            }
                        }
                    }

                    // A PaymentTypeId of 0 or less writes nothing. A positive id is looked up in
                    // the payment-types table and shown by its Description.
                    if (custFld.FieldName.ToLower() == "paymenttypeid")
                    {
                        var description = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PaymentTypeId > 0)
                        {
                            var cpItem = new ClientPaymentTypesDto();
                            // The id goes through Convert.ToInt32 first, so an id outside the int
                            // range throws and the update returns null.
                            cpItem = Db.Tables.TrackedClientPaymentTypes.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PaymentTypeId));
                            // A stored payment type with an empty Description still adds no line.
                            description = cpItem.Description;
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(description) ? custFld.DisplayName + " : " + description : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(description) ? custFld.DisplayName + " : " + description : "";
                            }
                        }
                    }

                    // Employer and occupation are free text copied from the cached customer when
                    // non-empty.
                    if (custFld.FieldName.ToLower() == "employer")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Employer) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Employer : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Employer) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Employer : "";
                        }
                    }
                    // Occupation follows the same skip-if-empty rule.
                    if (custFld.FieldName.ToLower() == "occupation")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Occupation) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Occupation : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Occupation) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Occupation : "";
                        }
                    }
                    // BirthDate is text here, so it is written exactly as stored, with no date
                    // formatting applied.
                    if (custFld.FieldName.ToLower() == "birthdate")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.BirthDate) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.BirthDate : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.BirthDate) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.BirthDate : "";
                        }
                    }
                    // Gender is copied as stored when non-empty.
                    if (custFld.FieldName.ToLower() == "gender")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Gender) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Gender : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Gender) ? custFld.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Gender : "";
                        }
                    }
                    // CustomerStatusId works like the payment type: ids of 0 or less are skipped,
                    // and positive ids are shown by the Description of the status row.
                    if (custFld.FieldName.ToLower() == "customerstatusid")
                    {
                        var statusDesc = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerStatusId > 0)
                        {
                            var statusItem = new CustomerStatusDto();
                            statusItem = Db.Tables.TrackedCustomerStatus.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerStatusId));
                            statusDesc = statusItem.Description;
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(statusDesc) ? custFld.DisplayName + " : " + statusDesc : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(statusDesc) ? custFld.DisplayName + " : " + statusDesc : "";
                            }
                        }
                    }
                    // Unlike the Okay flags, this field has no null branch. allow is always "Yes"
                    // or "No", so a listed AllowLogin field always adds a line.
                    if (custFld.FieldName.ToLower() == "allowlogin")
                    {
                        var allow = string.Empty;
                        if (Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.AllowLogin)) allow = "Yes"; else allow = "No";
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(allow) ? custFld.DisplayName + " : " + allow : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(allow) ? custFld.DisplayName + " : " + allow : "";
                        }
                    }

                    // CustomerTypeId follows the same rule: a positive id is looked up and shown
                    // by its Description, and anything else is skipped.
                    if (custFld.FieldName.ToLower() == "customertypeid")
                    {
                        var custTypeDesc = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerTypeId > 0)
                        {
                            var custTypeItem = new CustomerTypesDto();
                            custTypeItem = Db.Tables.TrackedCustomerTypes.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerTypeId));
                            custTypeDesc = custTypeItem.Description;
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(custTypeDesc) ? custFld.DisplayName + " : " + custTypeDesc : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(custTypeDesc) ? custFld.DisplayName + " : " + custTypeDesc : "";
                            }
                        }
                    }

                    // The field name checked is "assignedtoemployeeid", but the value read is the
                    // customer's EmployeeId. Both names must stay in step if either one changes.
                    if (custFld.FieldName.ToLower() == "assignedtoemployeeid")
                    {

                        string empName = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.EmployeeId > 0)
                        {
                            var empItem = new EmployeesDto();
                            // The employee row is loaded by the id converted to an int, and the
                            // employee appears by FullName.
                            empItem = Db.Tables.TrackedEmployees.GetItem(Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.EmployeeId));
                            // A null row leaves empName empty, so an employee id with no matching
                            // row writes no line instead of failing.
                            if (empItem != null) empName = empItem.FullName;
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(empName) ? custFld.DisplayName + " : " + empName : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(empName) ? custFld.DisplayName + " : " + empName : "";
                            }
                        }
                    }

                    // AccountNumber is written only when it is neither null nor empty. The value
                    // is copied as stored.
                    if (custFld.FieldName.ToLower() == "accountnumber")
                    {
                        var accountNumber = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.AccountNumber != null && SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.AccountNumber != string.Empty)
                        {
                            accountNumber = SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.AccountNumber;
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(accountNumber) ? custFld.DisplayName + " : " + accountNumber : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(accountNumber) ? custFld.DisplayName + " : " + accountNumber : "";
                            }
                        }
                    }

                    // SpecialNeeds follows the same rule: non-empty text is written as stored.
                    if (custFld.FieldName.ToLower() == "specialneeds")
                    {
                        var specialNeeds = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.SpecialNeeds != null && SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.SpecialNeeds != string.Empty)
                        {
                            specialNeeds = SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.SpecialNeeds;
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(specialNeeds) ? custFld.DisplayName + " : " + specialNeeds : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(specialNeeds) ? custFld.DisplayName + " : " + specialNeeds : "";
                            }
                        }
                    }

                    // InternalAlertMessage also goes into the body when present, so anyone who can
                    // read the calendar item sees it.
                    if (custFld.FieldName.ToLower() == "internalalertmessage")
                    {
                        var intAlertMsg = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.InternalAlertMessage != null && SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.InternalAlertMessage != string.Empty)
                        {
                            intAlertMsg = SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.InternalAlertMessage;
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(intAlertMsg) ? custFld.DisplayName + " : " + intAlertMsg : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(intAlertMsg) ? custFld.DisplayName + " : " + intAlertMsg : "";
                            }
                        }
                    }

                    // ReferredBy is copied as stored when non-empty.
                    if (custFld.FieldName.ToLower() == "referredby")
                    {
                        var refBy = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ReferredBy != null && SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ReferredBy != string.Empty)
                        {
                            refBy = SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ReferredBy;
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(refBy) ? custFld.DisplayName + " : " + refBy : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(refBy) ? custFld.DisplayName + " : " + refBy : "";
                            }
                        }
                    }
                    // The customer's Id is written as its decimal string when positive. For
                    // example, Id 1045 with the display name "Customer No" gives "Customer No :
                    // 1045". An Id of 0 or less writes nothing.
                    if (custFld.FieldName.ToLower() == "id")
                    {
                        var id = string.Empty;

                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Id > 0)
                        {
                            id = Convert.ToString(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Id);
                            if (!string.IsNullOrEmpty(apptBody))
                            {
                                appBody = !string.IsNullOrEmpty(id) ? custFld.DisplayName + " : " + id : "";
                                if (!string.IsNullOrEmpty(appBody))
                                    apptBody = apptBody + "\r\n" + appBody;
                                appBody = string.Empty;
                            }
                            else
                            {
                                apptBody = !string.IsNullOrEmpty(id) ? custFld.DisplayName + " : " + id : "";
                            }
                        }
                    }

                }

                // Appointment fields come from a second list with its own sort order. All of their
                // lines follow every customer line, whatever the sort values in either list.
                var aptFields = Db.Tables.TrackedAppointmentFieldSet.GetAllAppointmentFieldsBySortOrder();
                foreach (var aptFld in aptFields)
                {
                    // These values are read from osAppt itself, not from the session cache. Each
                    // one is written only when non-empty, and field names are matched in lowercase
                    // as in the customer loop.
                    if (aptFld.FieldName.ToLower() == "ponumber")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(osAppt.PONumber) ? aptFld.DisplayName + " : " + osAppt.PONumber.ToString() : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(osAppt.PONumber) ? aptFld.DisplayName + " : " + osAppt.PONumber.ToString() : "";
                        }
                    }
                    // VehicleOther is copied as stored when present.
                    if (aptFld.FieldName.ToLower() == "vehicleother")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(osAppt.VehicleOther) ? aptFld.DisplayName + " : " + osAppt.VehicleOther.ToString() : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(osAppt.VehicleOther) ? aptFld.DisplayName + " : " + osAppt.VehicleOther.ToString() : "";
                        }
                    }
                    // The VIN is copied as text, with no check on its length or format.
                    if (aptFld.FieldName.ToLower() == "vin")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(osAppt.VIN) ? aptFld.DisplayName + " : " + osAppt.VIN.ToString() : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(osAppt.VIN) ? aptFld.DisplayName + " : " + osAppt.VIN.ToString() : "";
                        }
                    }
                    // Odometer is text here, so it is shown exactly as stored, with no number
                    // formatting.
                    if (aptFld.FieldName.ToLower() == "odometer")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(osAppt.Odometer) ? aptFld.DisplayName + " : " + osAppt.Odometer.ToString() : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(osAppt.Odometer) ? aptFld.DisplayName + " : " + osAppt.Odometer.ToString() : "";
                        }
                    }
                    // The dealer address and dealer name are separate configurable lines.
                    if (aptFld.FieldName.ToLower() == "dealeraddress")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(osAppt.DealerAddress) ? aptFld.DisplayName + " : " + osAppt.DealerAddress.ToString() : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(osAppt.DealerAddress) ? aptFld.DisplayName + " : " + osAppt.DealerAddress.ToString() : "";
                        }
                    }
                    // DealerName follows the same skip-if-empty rule.
                    if (aptFld.FieldName.ToLower() == "dealername")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(osAppt.DealerName) ? aptFld.DisplayName + " : " + osAppt.DealerName.ToString() : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(osAppt.DealerName) ? aptFld.DisplayName + " : " + osAppt.DealerName.ToString() : "";
                        }
                    }
                    // SalvageReason is copied as stored when non-empty.
                    if (aptFld.FieldName.ToLower() == "salvagereason")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(osAppt.SalvageReason) ? aptFld.DisplayName + " : " + osAppt.SalvageReason.ToString() : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(osAppt.SalvageReason) ? aptFld.DisplayName + " : " + osAppt.SalvageReason.ToString() : "";
                        }
                    }
                    // CertNumber is copied as stored when non-empty.
                    if (aptFld.FieldName.ToLower() == "certnumber")
                    {
                        if (!string.IsNullOrEmpty(apptBody))
                        {
                            appBody = !string.IsNullOrEmpty(osAppt.CertNumber) ? aptFld.DisplayName + " : " + osAppt.CertNumber.ToString() : "";
                            if (!string.IsNullOrEmpty(appBody))
                                apptBody = apptBody + "\r\n" + appBody;
                            appBody = string.Empty;
                        }
                        else
                        {
                            apptBody = !string.IsNullOrEmpty(osAppt.CertNumber) ? aptFld.DisplayName + " : " + osAppt.CertNumber.ToString() : "";
                        }
                    }
                }

                // The customer notes do not depend on either field list. Whenever they are
                // non-empty, they come after all configured fields under the fixed label "Special
                // Instructions for Customer".
                if (!string.IsNullOrEmpty(apptBody))
                {
                    appBody = !string.IsNullOrEmpty(osAppt.CustomerNotes) ? "Special Instructions for Customer : " + osAppt.CustomerNotes.ToString() : "";
                    if (!string.IsNullOrEmpty(appBody))
                        apptBody = apptBody + "\r\n" + appBody;
                    appBody = string.Empty;
                }
                else
                {
                    apptBody = !string.IsNullOrEmpty(osAppt.CustomerNotes) ? "Special Instructions for Customer : " + osAppt.CustomerNotes.ToString() : "";
                }
                // The employee notes come last under the fixed label "Appointment Notes", so they
                // always close the block.
                if (!string.IsNullOrEmpty(apptBody))
                {
                    appBody = !string.IsNullOrEmpty(osAppt.EmployeeNotes) ? "Appointment Notes : " + osAppt.EmployeeNotes.ToString() : "";
                    if (!string.IsNullOrEmpty(appBody))
                        apptBody = apptBody + "\r\n" + appBody;
                    appBody = string.Empty;
                }
                else
                {
                    apptBody = !string.IsNullOrEmpty(osAppt.EmployeeNotes) ? "Appointment Notes : " + osAppt.EmployeeNotes.ToString() : "";
                }

                // Only the text before the first details header is kept from the old body, and its
                // line breaks are stripped. For example, the old body "Call first\r\nGate
                // 2\r\nAppointment Details :\r\n\r\nFirst Name : Ann" keeps "Call first\r\nGate
                // 2\r\n", which becomes "Call firstGate 2". The new block is then added after it,
                // following "\r\n". A body with no header is kept whole, also with its line breaks
                // removed.
                var finalbody = body.Split(new[] { "Appointment Details :" }, StringSplitOptions.None)[0].ToString().Replace("\r", "").Replace("\n", "").ToString() + "\r\n" + apptBody;

                // Because the old block is cut off at the header and a new one is added, running
                // Update again replaces the details instead of stacking them. Each run still
                // starts the body with "\r\n".
                olkAppt.Body = "\r\n" + finalbody;

                //added code for auto categorize
                olkAppt.Categories = AppConfig.AppointmentCategory != "" ? AppConfig.AppointmentCategory : "";


                // Until this call, the new start, end, subject, body and category exist only on
                // the fetched item object. Save commits all of them at once.
                olkAppt.Save();

                // The caller gets back its own olkItem argument rather than the fetched object
                // that was changed and saved.
                return olkItem;
            }
            catch (System.Exception ex)
            {
                // The exception is only logged here. The caller sees just the null below, not the
                // cause.
                ErrorLog.LogTheError(ex);
                // null is the only signal that the update failed, whether it broke before Save or
                // during it.
                return null;
            }
        }
    }
}
