/*
 * Builds the plain-text body of an appointment for Outlook by walking two configurable field lists
 * and writing one "Label : value" line for each field that has a value. The customer field list,
 * in its stored sort order, drives reads from the matching session customer's details. Some id
 * fields are turned into a description or name through the tracked tables on Db. The appointment
 * field list then reads values straight off the given appointment, and two note lines with fixed
 * labels close the text. Lines are joined with CRLF. Any exception is logged and stops the
 * building, and the text gathered up to that point is returned.
 */
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    /// <summary>
    /// OlkAppointmentsRepository Class.
    /// </summary>
    public partial class OlkAppointmentsRepository : OlkBaseRepository
    {
        /// <summary>
        /// Prepares the outlook message body.
        /// </summary>
        public string PrepareOutlookMessageBody(AppointmentRecurrentDto osAppt,string addonServices)
        {
            // Holds the single line being built for the current field. It is cleared after each
            // append, so a leftover line from one field can never be written under another field's
            // entry.
            string strPropertyText = string.Empty;
            // Holds the whole body. It is declared outside the try so the catch path can still
            // return it. After a failure it is empty if the failure came before the header was
            // written, and otherwise it holds the header plus every line added before the failing
            // field.
            string strAppBody = string.Empty;
            // Many steps below can throw: First when no session customer has the appointment's
            // CustomerId, ToLower on a null FieldName, or a member read on a null lookup result.
            // The single catch turns each of these into a logged error and a partial body, so the
            // caller never sees an exception.
            try
            {
                // This read and the field-list read below both run before the header is set. If
                // either throws, the method returns the empty string rather than a bare header.
                LocationsDto tmpLoc = Db.Tables.TrackedLocations.GetItem(osAppt.ClientId);
                // The order of this list sets the order of the customer lines in the body. A field
                // with no entry in the list is never written. An entry whose name matches none of
                // the cases below adds nothing.
                IEnumerable<CustomerFieldsDto> customerFields = Db.Tables.TrackedCustomerFields.GetAllCustomerFieldsBySortingOrder();
                // The header ends in CRLF and every later line starts with CRLF, so a blank line
                // separates the header from the details. Example: if only a first name 'Ann' is
                // set, labelled 'First Name', the body becomes 'Appointment Details :\r\n\r\nFirst
                // Name : Ann'. Because the header makes the body non-empty, the appending branch
                // of each field block below is the one that applies while text is being gathered.
                strAppBody = "Appointment Details :\r\n";
                // Each entry is tested against every field name with separate if statements rather
                // than else-if. Since the names are distinct, one entry adds at most one line. Two
                // entries with the same FieldName each add their own copy of the line.
                foreach (CustomerFieldsDto cf in customerFields)
                {
                    // Names are matched after ToLower, so 'ClientId' and 'clientid' both match
                    // this case.
                    if (cf.FieldName.ToLower() == "clientid")
                    {
                        string strClient = string.Empty;
                        // The location comes from the session customer's own ClientId, not from
                        // the appointment's ClientId. Only ids above zero are looked up. For zero
                        // or a negative id, no line is written for this field.
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ClientId > 0)
                        {
                            LocationsDto loc = new LocationsDto();
                            // The new LocationsDto is replaced by the lookup result at once. If
                            // that result were null, reading LocationName would throw and stop
                            // building at this field.
                            loc = Db.Tables.TrackedLocations.GetItem(
                            Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ClientId));
                            strClient = loc.LocationName;

                            // Every field block repeats this shape. When the body already has
                            // text, CRLF plus 'DisplayName : value' is appended, but only if the
                            // value is neither null nor empty. When the body is empty, the body is
                            // set to that line, or to the empty string. DisplayName is the label
                            // from the field list, while FieldName is used only for matching.
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                // A location with an empty name gives an empty line, which the
                                // next test drops. So there is never a label followed by a blank
                                // value.
                                strPropertyText = !string.IsNullOrEmpty(strClient) ? cf.DisplayName + " : " + strClient : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                // Cleared so the next field block starts from an empty line.
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                // With no text yet, the line becomes the body itself with no
                                // leading CRLF, so the first line is never preceded by an empty
                                // one.
                                strAppBody = !string.IsNullOrEmpty(strClient) ? cf.DisplayName + " : " + strClient : "";
                            }
                        }
                    }
                    // Plain text fields like this one print the stored value unchanged, and a null
                    // or empty value skips the line. The customer is found again with First for
                    // each read. Each value therefore comes from the first session customer whose
                    // Id equals the appointment's CustomerId.
                    if (cf.FieldName.ToLower() == "firstname")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            // Example: DisplayName 'First Name' and FirstName 'Ann' give 'First
                            // Name : Ann', appended after a CRLF. FirstName null or '' gives ''
                            // and nothing is appended.
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FirstName) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FirstName : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            // Same choice as the client block: with an empty body the line
                            // replaces it rather than being appended.
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FirstName) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.FirstName : "";
                        }
                    }
                    // Same rule as the first name. A customer without a middle name simply has no
                    // such line, rather than a line with an empty value.
                    if (cf.FieldName.ToLower() == "middlename")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MiddleName) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MiddleName : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MiddleName) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MiddleName : "";
                        }
                    }
                    // First, middle and last name are separate fields. Each goes on its own line
                    // in field-list order and is not joined into one name.
                    if (cf.FieldName.ToLower() == "lastname")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LastName) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LastName : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LastName) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LastName : "";
                        }
                    }
                    // Address parts are written as separate lines in field-list order. The stored
                    // sort order of Address1, Address2, City, State and PostalCode therefore
                    // decides how the address reads in the body.
                    if (cf.FieldName.ToLower() == "address1")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address1) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address1 : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address1) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address1 : "";
                        }
                    }

                    // A customer with no second address line gets no Address2 line, so the address
                    // block just runs one line shorter.
                    if (cf.FieldName.ToLower() == "address2")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address2) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address2 : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address2) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Address2 : "";
                        }
                    }
                    // City is printed as stored, with no case change or trimming.
                    if (cf.FieldName.ToLower() == "city")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.City) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.City : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.City) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.City : "";
                        }
                    }
                    // State is printed exactly as held on the customer record, whether that is a
                    // code or a full name.
                    if (cf.FieldName.ToLower() == "state")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.State) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.State : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.State) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.State : "";
                        }
                    }
                    // The postal code is text and is printed as stored, with no formatting
                    // applied.
                    if (cf.FieldName.ToLower() == "postalcode")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PostalCode) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PostalCode : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PostalCode) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PostalCode : "";
                        }
                    }
                    // Each of the three phone numbers is its own field. Each is written exactly as
                    // stored, with no formatting or checking.
                    if (cf.FieldName.ToLower() == "daytimephone")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.DaytimePhone) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.DaytimePhone : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.DaytimePhone) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.DaytimePhone : "";
                        }
                    }
                    // Night-time phone follows the same rule as the daytime phone.
                    if (cf.FieldName.ToLower() == "nighttimephone")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.NighttimePhone) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.NighttimePhone : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.NighttimePhone) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.NighttimePhone : "";
                        }
                    }
                    // Mobile phone follows the same rule as the other phone fields.
                    if (cf.FieldName.ToLower() == "mobilephone")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MobilePhone) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MobilePhone : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MobilePhone) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.MobilePhone : "";
                        }
                    }
                    // The email address is printed as stored; nothing here checks its form.
                    if (cf.FieldName.ToLower() == "email")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Email) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Email : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Email) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Email : "";
                        }
                    }
                    // The lead type is stored as an id. It is printed as the description of the
                    // matching lead type row, not as the number.
                    if (cf.FieldName.ToLower() == "leadtypeid")
                    {
                        // This new DTO is kept when the customer has no lead type id, or the id is
                        // zero or less. In that case a line is written only if that DTO's own
                        // Description is non-empty.
                        CustomerLeadTypesDto clt = new CustomerLeadTypesDto();
                        // Both tests are needed: HasValue rules out a missing id, and the
                        // comparison rules out zero and negatives before the table lookup.
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LeadTypeId.HasValue &&
                            (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LeadTypeId > 0))
                        {
                            // Convert.ToInt32 turns the nullable id into the int key, and the test
                            // above keeps this from running on a missing id. If the lookup
                            // returned null, reading Description below would throw.
                            clt = Db.Tables.TrackedCustomerLeadTypes.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.LeadTypeId));
                        }
                        // From here on this is the shared append-or-set pattern, using the lead
                        // type description as the value.
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(clt.Description) ? cf.DisplayName + " : " + clt.Description : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                            {
                                strAppBody += "\r\n" + strPropertyText;
                            }
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(clt.Description) ? cf.DisplayName + " : " + clt.Description : "";
                        }
                    }
                    // The consent flags have three states. Null writes no line, true writes 'Yes'
                    // and false writes 'No'. Example: OkayToContact false with DisplayName 'Okay
                    // To Contact' gives 'Okay To Contact : No'.
                    if (cf.FieldName.ToLower() == "okaytocontact")
                    {
                        string strOtCont = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToContact.HasValue)
                        {
                            // Convert.ToBoolean reads a flag that is known to have a value here.
                            // The text is therefore always Yes or No, and the emptiness checks
                            // below always pass.
                            if (Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToContact))
                                strOtCont = "Yes";
                            else
                                strOtCont = "No";
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                strPropertyText = !string.IsNullOrEmpty(strOtCont) ? cf.DisplayName + " : " + strOtCont : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                strAppBody = !string.IsNullOrEmpty(strOtCont) ? cf.DisplayName + " : " + strOtCont : "";
                            }
                        }
                    }
                    // Same three states as OkayToContact: only a flag that has a value produces a
                    // line.
                    if (cf.FieldName.ToLower() == "okaytocall")
                    {
                        string strOtCall = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToCall.HasValue)
                        {
                            if (Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToCall))
                                strOtCall = "Yes";
                            else
                                strOtCall = "No";
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                strPropertyText = !string.IsNullOrEmpty(strOtCall) ? cf.DisplayName + " : " + strOtCall : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                strAppBody = !string.IsNullOrEmpty(strOtCall) ? cf.DisplayName + " : " + strOtCall : "";
                            }
                        }
                    }
                    // Same three states for the email consent flag.
                    if (cf.FieldName.ToLower() == "okaytoemail")
                    {
                        string strOtEmail = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToEmail.HasValue)
                        {
                            if (Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToEmail))
                                strOtEmail = "Yes";
                            else
                                strOtEmail = "No";
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                strPropertyText = !string.IsNullOrEmpty(strOtEmail) ? cf.DisplayName + " : " + strOtEmail : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                strAppBody = !string.IsNullOrEmpty(strOtEmail) ? cf.DisplayName + " : " + strOtEmail : "";
                            }
                        }
                    }
                    // Same three states for the postal mail consent flag.
                    if (cf.FieldName.ToLower() == "okaytomail")
                    {
                        string strOtMail = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToMail.HasValue)
                        {
                            if (Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.OkayToMail))
                                strOtMail = "Yes";
                            else
                                strOtMail = "No";
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                strPropertyText = !string.IsNullOrEmpty(strOtMail) ? cf.DisplayName + " : " + strOtMail : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                strAppBody = !string.IsNullOrEmpty(strOtMail) ? cf.DisplayName + " : " + strOtMail : "";
                            }
                        }
                    }
                    // Payment type works like the lead type, with one difference. When the id is
                    // missing, zero or negative, nothing is looked up and no line is written at
                    // all.
                    if (cf.FieldName.ToLower() == "paymenttypeid")
                    {
                        string strPayment = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PaymentTypeId.HasValue &&
                            (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PaymentTypeId) > 0)
                        {
                            ClientPaymentTypesDto clp = new ClientPaymentTypesDto();
                            clp = Db.Tables.TrackedClientPaymentTypes.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.PaymentTypeId));
                            // The row's Description becomes the value. A payment type row with an
                            // empty Description still writes no line.
                            strPayment = clp.Description;
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                strPropertyText = !string.IsNullOrEmpty(strPayment) ? cf.DisplayName + " : " + strPayment : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                strAppBody = !string.IsNullOrEmpty(strPayment) ? cf.DisplayName + " : " + strPayment : "";
                            }
                        }
                    }
                    // Employer is printed as stored.
                    if (cf.FieldName.ToLower() == "employer")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Employer) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Employer : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Employer) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Employer : "";
                        }
                    }
                    // Occupation is printed as stored.
                    if (cf.FieldName.ToLower() == "occupation")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Occupation) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Occupation : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Occupation) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Occupation : "";
                        }
                    }
                    // BirthDate is handled as text and printed as stored. Its format in the body
                    // is whatever format the customer record holds.
                    if (cf.FieldName.ToLower() == "birthdate")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.BirthDate) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.BirthDate : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.BirthDate) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.BirthDate : "";
                        }
                    }
                    // Gender is printed as the stored text, with no mapping of codes to words.
                    if (cf.FieldName.ToLower() == "gender")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Gender) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Gender : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Gender) ? cf.DisplayName + " : " + SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Gender : "";
                        }
                    }
                    // The status id is handled like the payment type. Only a present, positive id
                    // is looked up, and the status Description is the printed value.
                    if (cf.FieldName.ToLower() == "customerstatusid")
                    {
                        string strCustStatus = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerStatusId.HasValue &&
                         (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerStatusId > 0))
                        {
                            CustomerStatusDto cs = new CustomerStatusDto();
                            cs = Db.Tables.TrackedCustomerStatus.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerStatusId));
                            // If the status lookup returned null, this read would throw and
                            // building would end at this field.
                            strCustStatus = cs.Description;
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                strPropertyText = !string.IsNullOrEmpty(strCustStatus) ? cf.DisplayName + " : " + strCustStatus : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                strAppBody = !string.IsNullOrEmpty(strCustStatus) ? cf.DisplayName + " : " + strCustStatus : "";
                            }
                        }
                    }
                    // Unlike the OkayTo flags, AllowLogin is not tested for HasValue. Whenever the
                    // conversion succeeds, this field writes a line with either 'Yes' or 'No'.
                    if (cf.FieldName.ToLower() == "allowlogin")
                    {
                        string strLogin = string.Empty;
                        if (Convert.ToBoolean(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.AllowLogin))
                            strLogin = "Yes";
                        else
                            strLogin = "No";
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(strLogin) ? cf.DisplayName + " : " + strLogin : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(strLogin) ? cf.DisplayName + " : " + strLogin : "";
                        }
                    }
                    // The customer type id follows the same present-and-positive rule, and the
                    // type Description is printed.
                    if (cf.FieldName.ToLower() == "customertypeid")
                    {
                        string strCustType = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerTypeId.HasValue &&
                         SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerTypeId > 0)
                        {
                            CustomerTypesDto ct = new CustomerTypesDto();
                            ct = Db.Tables.TrackedCustomerTypes.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.CustomerTypeId));
                            strCustType = ct.Description;
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                strPropertyText = !string.IsNullOrEmpty(strCustType) ? cf.DisplayName + " : " + strCustType : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                strAppBody = !string.IsNullOrEmpty(strCustType) ? cf.DisplayName + " : " + strCustType : "";
                            }
                        }
                    }
                    // The field name is assignedtoemployeeid, but the value read is
                    // CustomerDetails.EmployeeId. Only ids above zero are looked up.
                    if (cf.FieldName.ToLower() == "assignedtoemployeeid")
                    {
                        string stremployee = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.EmployeeId > 0)
                        {
                            EmployeesDto ce = new EmployeesDto();
                            ce = Db.Tables.TrackedEmployees.GetItem(
                                Convert.ToInt32(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.EmployeeId));
                            // This is the one lookup result checked for null. If no employee is
                            // found, stremployee stays empty and no line is written, so a missing
                            // employee does not end the body.
                            if (ce != null)
                                stremployee = ce.FullName;
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                strPropertyText = !string.IsNullOrEmpty(stremployee) ? cf.DisplayName + " : " + stremployee : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                strAppBody = !string.IsNullOrEmpty(stremployee) ? cf.DisplayName + " : " + stremployee : "";
                            }
                        }
                    }
                    // The explicit null-or-empty test and the IsNullOrEmpty test below give the
                    // same result. An account number that is null or empty writes no line; any
                    // other value is printed as stored.
                    if (cf.FieldName.ToLower() == "accountnumber")
                    {
                        string strAccNo = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.AccountNumber != null &&
                            SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.AccountNumber != string.Empty)
                        {
                            strAccNo = SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.AccountNumber;
                        }
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(strAccNo) ? cf.DisplayName + " : " + strAccNo : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(strAccNo) ? cf.DisplayName + " : " + strAccNo : "";
                        }
                    }
                    // Special needs text is copied only when non-empty, then printed as stored.
                    if (cf.FieldName.ToLower() == "specialneeds")
                    {
                        string strSpNeeds = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.SpecialNeeds != null &&
                            SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.SpecialNeeds != string.Empty)
                        {
                            strSpNeeds = SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.SpecialNeeds;
                        }
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(strSpNeeds) ? cf.DisplayName + " : " + strSpNeeds : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(strSpNeeds) ? cf.DisplayName + " : " + strSpNeeds : "";
                        }
                    }
                    // The internal alert message follows the same copy-if-non-empty rule. It goes
                    // into the body like any other field whenever the field list has an entry for
                    // it.
                    if (cf.FieldName.ToLower() == "internalalertmessage")
                    {
                        string strIntALm = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.InternalAlertMessage != null &&
                            SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.InternalAlertMessage != string.Empty)
                        {
                            strIntALm = SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.InternalAlertMessage;
                        }
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(strIntALm) ? cf.DisplayName + " : " + strIntALm : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(strIntALm) ? cf.DisplayName + " : " + strIntALm : "";
                        }
                    }
                    // Referred-by text follows the same rule.
                    if (cf.FieldName.ToLower() == "referredby")
                    {
                        string strRefBy = string.Empty;
                        if (SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ReferredBy != null &&
                            SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ReferredBy != string.Empty)
                        {
                            strRefBy = SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.ReferredBy;
                        }
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(strRefBy) ? cf.DisplayName + " : " + strRefBy : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(strRefBy) ? cf.DisplayName + " : " + strRefBy : "";
                        }
                    }
                    // Writes the customer's own numeric Id, but only when it is above zero.
                    // Example: Id 1042 with DisplayName 'Customer Id' gives 'Customer Id : 1042'.
                    if (cf.FieldName.ToLower() == "id")
                    {
                        string strCustomerId = string.Empty;
                        if ((SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Id > 0))
                        {
                            // Convert.ToString of a positive number is never empty, so the checks
                            // below always let the line through.
                            strCustomerId = Convert.ToString(SessionState.Customers.First(s => s.Id == osAppt.CustomerId).CustomerDetails.Id);
                            if (!string.IsNullOrEmpty(strAppBody))
                            {
                                strPropertyText = !string.IsNullOrEmpty(strCustomerId) ? cf.DisplayName + " : " + strCustomerId : "";
                                if (!string.IsNullOrEmpty(strPropertyText))
                                    strAppBody += "\r\n" + strPropertyText;
                                strPropertyText = string.Empty;
                            }
                            else
                            {
                                strAppBody = !string.IsNullOrEmpty(strCustomerId) ? cf.DisplayName + " : " + strCustomerId : "";
                            }
                        }
                    }
                }

                // The appointment field list is read only after every customer line is written.
                // All appointment lines therefore come after all customer lines, whatever their
                // sort values. It uses the same CustomerFieldsDto shape: entries are matched on
                // FieldName and labelled with DisplayName.
                IEnumerable<CustomerFieldsDto> appointmentFields = Db.Tables.TrackedAppointmentFieldSet.GetAllAppointmentFieldsBySortOrder();
                // Here every value comes straight from osAppt. These blocks do not depend on a
                // session customer or a table lookup.
                foreach (CustomerFieldsDto af in appointmentFields)
                {
                    // Same append-or-set pattern, using the appointment's PO number.
                    if (af.FieldName.ToLower() == "ponumber")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            // ToString on a string returns the same text. The IsNullOrEmpty test
                            // before it means it only runs on a value that is not null.
                            strPropertyText = !string.IsNullOrEmpty(osAppt.PONumber) ? af.DisplayName + " : " + osAppt.PONumber.ToString() : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(osAppt.PONumber) ? af.DisplayName + " : " + osAppt.PONumber.ToString() : "";
                        }
                    }

                    // The free-text vehicle description is printed as stored.
                    if (af.FieldName.ToLower() == "vehicleother")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(osAppt.VehicleOther) ? af.DisplayName + " : " + osAppt.VehicleOther.ToString() : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(osAppt.VehicleOther) ? af.DisplayName + " : " + osAppt.VehicleOther.ToString() : "";
                        }
                    }
                    // The VIN is printed as stored, with no length or character check.
                    if (af.FieldName.ToLower() == "vin")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(osAppt.VIN) ? af.DisplayName + " : " + osAppt.VIN.ToString() : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(osAppt.VIN) ? af.DisplayName + " : " + osAppt.VIN.ToString() : "";
                        }
                    }
                    // Odometer is a string here and is printed as stored, with no number
                    // formatting.
                    if (af.FieldName.ToLower() == "odometer")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(osAppt.Odometer) ? af.DisplayName + " : " + osAppt.Odometer.ToString() : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(osAppt.Odometer) ? af.DisplayName + " : " + osAppt.Odometer.ToString() : "";
                        }
                    }
                    // The dealer address is printed on a single line as stored. Any line breaks
                    // inside the value pass through into the body.
                    if (af.FieldName.ToLower() == "dealeraddress")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(osAppt.DealerAddress) ? af.DisplayName + " : " + osAppt.DealerAddress.ToString() : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(osAppt.DealerAddress) ? af.DisplayName + " : " + osAppt.DealerAddress.ToString() : "";
                        }
                    }

                    // Dealer name follows the same rule.
                    if (af.FieldName.ToLower() == "dealername")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(osAppt.DealerName) ? af.DisplayName + " : " + osAppt.DealerName.ToString() : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(osAppt.DealerName) ? af.DisplayName + " : " + osAppt.DealerName.ToString() : "";
                        }
                    }
                    // Salvage reason is printed only when non-empty.
                    if (af.FieldName.ToLower() == "salvagereason")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(osAppt.SalvageReason) ? af.DisplayName + " : " + osAppt.SalvageReason.ToString() : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(osAppt.SalvageReason) ? af.DisplayName + " : " + osAppt.SalvageReason.ToString() : "";
                        }
                    }
                    // Certificate number is printed as stored.
                    if (af.FieldName.ToLower() == "certnumber")
                    {
                        if (!string.IsNullOrEmpty(strAppBody))
                        {
                            strPropertyText = !string.IsNullOrEmpty(osAppt.CertNumber) ? af.DisplayName + " : " + osAppt.CertNumber.ToString() : "";
                            if (!string.IsNullOrEmpty(strPropertyText))
                                strAppBody += "\r\n" + strPropertyText;
                            strPropertyText = string.Empty;
                        }
                        else
                        {
                            strAppBody = !string.IsNullOrEmpty(osAppt.CertNumber) ? af.DisplayName + " : " + osAppt.CertNumber.ToString() : "";
                        }
                    }
                }
                // The two note lines are not in any field list. They are always considered, come
                // after every field, and use labels fixed in code. Customer notes are written
                // before employee notes.
                if (!string.IsNullOrEmpty(strAppBody))
                {
                    // Example: CustomerNotes 'Call ahead' gives 'Special Instructions for Customer
                    // : Call ahead'. Null or empty notes add nothing.
                    strPropertyText = !string.IsNullOrEmpty(osAppt.CustomerNotes) ? "Special Instructions for Customer : " + osAppt.CustomerNotes.ToString() : "";
                    if (!string.IsNullOrEmpty(strPropertyText))
                        strAppBody += "\r\n" + strPropertyText;
                    strPropertyText = string.Empty;
                }
                else
                {
                    strAppBody = !string.IsNullOrEmpty(osAppt.CustomerNotes) ? "Special Instructions for Customer : " + osAppt.CustomerNotes.ToString() : "";
                }
                // Employee notes use the label 'Appointment Notes'. Because they are checked after
                // the customer notes, they form the last line whenever present.
                if (!string.IsNullOrEmpty(strAppBody))
                {
                    strPropertyText = !string.IsNullOrEmpty(osAppt.EmployeeNotes) ? "Appointment Notes : " + osAppt.EmployeeNotes.ToString() : "";
                    if (!string.IsNullOrEmpty(strPropertyText))
                        strAppBody += "\r\n" + strPropertyText;
                    strPropertyText = string.Empty;
                }
                else
                {
                    strAppBody = !string.IsNullOrEmpty(osAppt.EmployeeNotes) ? "Appointment Notes : " + osAppt.EmployeeNotes.ToString() : "";
                }
            }
            catch(Exception ex)
            {
                // The error is only logged and not rethrown. Callers therefore cannot tell a
                // complete body from one cut short at the failing field.
                ErrorLog.LogTheError(ex);
            }
            // The same variable is returned on success and after a logged failure.
            string strAppointmentBody = strAppBody;
            return strAppointmentBody;
        }
    }
}
