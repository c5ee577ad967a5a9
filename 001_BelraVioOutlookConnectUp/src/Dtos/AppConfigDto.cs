/*
 * Holds the add-in's configuration and session state in one flat object. It covers the login
 * credentials and current token, client and employee ids, category names, and sync settings with a
 * last-sync time for each kind of data. It also holds update settings, appointment statuses and
 * the calendar selection. It has no behavior of its own. Settings such as LimitNumberOfDays and
 * SyncFrequency are stored as strings, so whoever reads them has to parse them.
 */
using System;
using System.Collections.Generic;


namespace BelraVio.OutlookConnectUp.Dtos
{
    public class AppConfigDto
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string TokenCreatedTimeStamp { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeMasterId { get; set; }
        public int ClientMasterId { get; set; }
        public int ClientId { get; set; }
        public string CurrentToken { get; set; }
        public string AppointmentCategory { get; set; }
        public string ReservesCategory { get; set; }
        public string RaptCategory { get; set; }
        public string RrsrvCategory { get; set; }
        public bool ConnectedToApptPlus { get; set; }
        public string LimitNumberOfDays { get; set; }
        public string SyncFrequency { get; set; }
        public bool Update { get; set; }
        public bool UpdateLocal { get; set; }
        public string UpdateFileName { get; set; }
        public string UpdateUrl { get; set; }
        /// <summary>
        /// These DateTime fields stay at DateTime.MinValue until they are assigned.
        /// </summary>
        public DateTime EmployeeLastSync { get; set; }
        public DateTime ServiceLastSync { get; set; }
        public DateTime AppointmentLastSync { get; set; }
        public DateTime CustomerLastSync { get; set; }
        public DateTime LocationLastSync { get; set; }
        public bool SyncNativeAppointments { get; set; }
        public bool IsFirstSync { get; set; }
        public bool ActivateLogger { get; set; }
        public int AppointmentMethod { get; set; }
        public List<AppointmentStatusDto> AppointmentStatuses { get; set; }
        public string RoomSharing { get; set; }
        public string CalendarName { get; set; }
        public string appsyncstatus { get; set; }
        public string AppointmentSyncStatus { get; set; }
        public List<string> CalendarList { get; set; }
    }
}
