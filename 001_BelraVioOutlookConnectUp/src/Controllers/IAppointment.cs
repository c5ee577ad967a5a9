/*
 * Contract for moving appointments between AppointmentRecurrentDto objects, locally tracked
 * records and Outlook AppointmentItem objects. Add returns a DTO and takes an optional Outlook
 * item id, while AddRange takes a sequence and returns nothing.
 */
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;

namespace BelraVio.OutlookConnectUp.Controllers
{
    public interface IAppointment
    {
        void Sync();
        void AddRange(IEnumerable<AppointmentRecurrentDto> osAppts);
        AppointmentRecurrentDto Add(AppointmentRecurrentDto osAppt, string olkApptId = "");
        void DeleteAppointment(AppItemTypes appItemTypes, int apId);
        void UpdateAppointment(AppointmentItem olkAppt, TrackedAppointment dbAppt);
    }
}
