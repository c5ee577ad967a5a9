/*
 * Converts tracked native appointments to and from their API DTO, and decides whether a tracked
 * appointment differs from an Outlook item, an API DTO or a mock item. Descriptions sent to the
 * API carry the Outlook reference text as a prefix, and that text is stripped again when reading
 * back or comparing. The comparers differ in which fields they check, so pick the overload that
 * covers the fields you need.
 */
using Microsoft.Office.Interop.Outlook;
using Ap = BelraVio.OutlookConnectUp.Session.AppEnviroment;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;

namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class NativeAppointmentsExtensions
    {
        public static NativeAppointmentsDto ToNativeAppointmentDto(this TrackedNapt napt)
        {
            // The client master and employee ids come from the configuration, which is read on
            // each call, not from the tracked record.
            var config = ConfigContext.ReadConfiguration();
            return new NativeAppointmentsDto
            {
                Description = napt.SubjectReason.AppendOutlookReference(),
                StartTimestamp = napt.StartTimeStamp.ToApiDateTimeString(), // do not transform  timezone as the golden rule indicates
                EndTimestamp = napt.EndTimeStamp.ToApiDateTimeString(), // do not transform the timezone as the golden rule indicates
                Id = napt.ApiId,
                OutlookId = napt.OutlookId,
                ClientMasterId = config.ClientMasterId,
                EmployeeId = config.EmployeeId,
                IsPrivate = napt.IsPrivate
            };
        }

        public static TrackedNapt ToTrackedNativeAppointment(this NativeAppointmentsDto napt)
        {
            var config = ConfigContext.ReadConfiguration();
            return new TrackedNapt
            {
                ApiId = napt.Id,
                OutlookId = napt.OutlookId,
                StartTimeStamp = napt.StartTimestamp.ToDateTime(),
                EndTimeStamp = napt.EndTimestamp.ToDateTime(),
                IsPrivate = napt.IsPrivate,
                SubjectReason = napt.Description.RemoveOutlookReference()
            };
        }

        public static  bool HasChanged(this TrackedNapt napt, AppointmentItem olkItem)
        {
            // Compares start, end and subject only, so a change in privacy alone returns false.
            return !(napt.StartTimeStamp == olkItem.Start && napt.EndTimeStamp == olkItem.End)
                   || napt.SubjectReason != olkItem.Subject;
        }

        public static bool HasChanged(this TrackedNapt napt, NativeAppointmentsDto apiNapt)
        {
            // API times are in the client's time zone, so they are shifted using the offset stored
            // for the DTO's client location before being compared with the stored times.
            var nativeClientTimezone =
                    DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(apiNapt.ClientId);
            return
                !(napt.StartTimeStamp == TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(apiNapt.StartTimestamp, nativeClientTimezone).ToDateTime() &&
                  napt.EndTimeStamp == TimeZoneConversion.ConvertClientTimeZoneNativeTimeZone(apiNapt.EndTimestamp, nativeClientTimezone).ToDateTime()) 
                  || napt.SubjectReason != apiNapt.Description.RemoveOutlookReference();
        }
 
       public static bool HasChanged(this TrackedNapt napt, MockAppointmentItem olkNapt)
       {
          // Privacy counts here: an Outlook item marked private against a tracked record that is
          // not private returns true, even when times and subject match.
          var privateEvent = olkNapt.Sensitivity==OlSensitivity.olPrivate;
          return !(napt.StartTimeStamp == olkNapt.Start && napt.EndTimeStamp == olkNapt.End
                  && napt.SubjectReason == olkNapt.Subject) || napt.IsPrivate!=privateEvent;
       }

       public static bool HasChanged(this MockAppointmentItem olkNapt, TrackedNapt dbNapt)
       {
           var privateEvent = olkNapt.Sensitivity==OlSensitivity.olPrivate;
           return !(olkNapt.Start == dbNapt.StartTimeStamp && olkNapt.End == dbNapt.EndTimeStamp
                    && olkNapt.Subject == dbNapt.SubjectReason) || dbNapt.IsPrivate!=privateEvent;
       }

       public static bool IsEquals(this MockAppointmentItem olkNapt, TrackedNapt dbNapt)
       {
          // Returns true when start, end or subject differ, so a matching pair gives false.
          return !(olkNapt.Start == dbNapt.StartTimeStamp && olkNapt.End == dbNapt.EndTimeStamp) ||
                   (olkNapt.Subject != dbNapt.SubjectReason);
       }


       public static bool IsEquals(this MockAppointmentItem olkNapt, MockAppointmentItem olkNapt2)
       {
           // Looks only at start and end; true means the two items differ in time.
           return olkNapt.Start != olkNapt2.Start || olkNapt.End != olkNapt2.End;
       }

        public static string AppendOutlookReference(this string description)
        {
           var outReference = string.Format("{0}{1}", Ap.OutlookReferenceText, description);
           return outReference;
        }
        public static string RemoveOutlookReference(this string description)
        {
            // Replace removes every occurrence, so the text is also dropped from the middle of a
            // description. Appending and then removing gives back the original, as long as the
            // original did not already contain the text.
            var outReference = description.Replace(Ap.OutlookReferenceText, "");
            return outReference;
        }  
    }
}
