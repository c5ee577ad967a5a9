/*
 * Decides whether a locally stored recurring appointment, or its Outlook item, still matches what
 * the API returns. Each HasChanged overload negates an all-fields-equal test, so a single
 * differing field reports a change; ReserveHasChanged does the same for reserve series, and
 * HasNotChanged answers the opposite question for an Outlook item. Some checks parse stored
 * strings into DateTime while others compare timestamp text directly, and in the latter a
 * different layout for the same moment counts as a change. The RecurringMasterDto overload queries
 * both the API and the local database for occurrence counts on every call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using Microsoft.Office.Interop.Outlook;

namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class EqualsExtension
    {
        /// <summary>
        /// Stored start and end strings are parsed and compared exactly with the Outlook times;
        /// subject and body must match character for character.
        /// </summary>
        public static bool HasNotChanged(this AppointmentItem olkItem, RaptDetail detail)
        {
            return olkItem.Start == detail.Start.ToDateTime() && olkItem.End == detail.End.ToDateTime() &&
                   olkItem.Subject == detail.Subject &&
                   olkItem.Body == detail.Body;
        }

        public static bool HasChanged(this RecurringAppointmentDto apiRaptMaster, RaptMaster localRaptMaster)
        {
            //was every property of the appointment changed or not?
            var servicesA = apiRaptMaster.ServicesA == null
                ? apiRaptMaster.ServicesA
                : (apiRaptMaster.ServicesA.Any() ? apiRaptMaster.ServicesA : apiRaptMaster.ServicesA);
            // The first element of ServicesA is read only when all earlier fields match, and at
            // that point a null or empty list throws instead of returning a result; only that
            // first service id is compared with the single stored service.
            return !(apiRaptMaster.StartTimestamp.ToDateTime() == localRaptMaster.Start &&
                     apiRaptMaster.EndTimestamp.ToDateTime() == localRaptMaster.End &&
                     apiRaptMaster.RecurAt == localRaptMaster.RecurAt &&
                     apiRaptMaster.RecurOn == localRaptMaster.RecurOn &&
                     apiRaptMaster.CustomerId == localRaptMaster.CustomerId && servicesA[0].id == localRaptMaster.Services);
        }


        /// <summary>
        /// Used for reserve (non-customer) series. The subject is compared with the first recurring
        /// object's description, which falls back to "Reserved" when empty or when there is no
        /// recurring object.
        /// </summary>
        public static bool ReserveHasChanged(this RecurringAppointmentDto apiRaptMaster, RaptMaster localRaptMaster)
        {
            string OriginDescription = apiRaptMaster.RecurringObjects.FirstOrDefault()?.Description;
            string reserveDescription = string.IsNullOrEmpty(OriginDescription) ? "Reserved" : OriginDescription;
            // Unlike HasChanged, customer and services are ignored here; a series counts as
            // changed when timing or recurrence differ or when its description differs from the
            // stored subject, so an empty description against a stored subject of "Reserved" is
            // unchanged.
            return !(apiRaptMaster.StartTimestamp.ToDateTime() == localRaptMaster.Start &&
                     apiRaptMaster.EndTimestamp.ToDateTime() == localRaptMaster.End &&
                     apiRaptMaster.RecurAt == localRaptMaster.RecurAt &&
                     apiRaptMaster.RecurOn == localRaptMaster.RecurOn) || reserveDescription != localRaptMaster.Subject;
        }

        public static bool HasChanged(this AppointmentRecurrentDto apiDetail, RaptDetail localDetail)
        {
            // Timestamps are compared as text, not parsed; the first service id must equal the
            // single stored service, and an empty Services list throws at First once the earlier
            // fields match.
            return !(apiDetail.StartTimestamp == localDetail.Start &&
                     apiDetail.EndTimestamp == localDetail.End &&
                     apiDetail.CustomerId == localDetail.CustomerId &&
                     apiDetail.Services.Select(x => x.id).First() == localDetail.Services);
        }

        public static bool HasChanged(this AppointmentRecurrentDto apiDetail, AppointmentRecurrentDto localDetail)
        {
            // Compares two API-shaped records; only the first service on each side is checked, so
            // later services can differ without a change being reported.
            return !(apiDetail.StartTimestamp == localDetail.StartTimestamp &&
                     apiDetail.EndTimestamp == localDetail.EndTimestamp &&
                     apiDetail.CustomerId == localDetail.CustomerId &&
                     apiDetail.Services.Select(x => x.id).First() == localDetail.Services.Select(x => x.id).First());
        }


        public static bool HasChanged(this RecurringMasterDto.Item apiDetail, RaptMaster localDetail)
        {

            // Both counts are fetched before any field is compared, so each call costs an API
            // request and a database query; a non-numeric id makes Convert.ToInt32 throw
            // FormatException.
            var occurrencesInApi =
                ApiRepositories.Api.Services.RecurringAppointments.GetOccurrencesCountByRecurringId(Convert.ToInt32((apiDetail.masterAppointment.recurringAppointmentId)), 0);

            var  occurrencesInDb =
                DbRepositories.Db.Tables.TrackedAppointments.GetAll(Convert.ToInt32(apiDetail.masterAppointment.recurringAppointmentId)).ToList()
                    .Count();
            // Ids and the first service id are compared as strings against ToString of the local
            // integers, and start and end against ToApiDateTimeString output, so the API text must
            // use that exact layout. A differing occurrence count alone marks the series as
            // changed, for example 10 in the API against 9 tracked locally.
            return !(apiDetail.clientId == localDetail.ClientId &&
                   apiDetail.masterAppointment.recurringAppointmentId == localDetail.RecurringId.ToString() &&
                   apiDetail.customerId == localDetail.CustomerId &&
                   apiDetail.masterAppointment.externalNotes == localDetail.Body &&
                   apiDetail.masterAppointment.startTimeStamp == localDetail.Start.ToApiDateTimeString() &&
                   apiDetail.masterAppointment.endTimeStamp == localDetail.End.ToApiDateTimeString() &&
                   apiDetail.recurringAppointmentSchedule.recurrenceRule == localDetail.RecurrenceRule &&
                   apiDetail.masterAppointment.appointmentService[0].serviceId == localDetail.Services.ToString() &&
                    occurrencesInApi == occurrencesInDb)

                ;


        }

    }
}
