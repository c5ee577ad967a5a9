/*
 * Plain property bag for the per-user settings that ConfigContext writes to and reads from a JSON
 * file.
 */
using System;

namespace BelraVio.Support.Contexts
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
        /// <summary>
        /// Stored as text with its unit, such as the default "60 Days".
        /// </summary>
        public string LimitNumberOfDays { get; set; }
        /// <summary>
        /// Also text with a unit, for example the default "15 Minutes".
        /// </summary>
        public string SyncFrequency { get; set; }
        public bool Update { get; set; }
        public bool UpdateLocal { get; set; }
        public string UpdateFileName { get; set; }
        public string UpdateUrl { get; set; }
        /// <summary>
        /// The default file does not set these, so they are written as DateTime.MinValue.
        /// </summary>
        public DateTime CustomerLastSync { get; set; }
        public DateTime LocationLastSync { get; set; }
        public bool SyncNativeAppointments { get; set; }
        /// <summary>
        /// Set to true only in the default settings ConfigContext writes when no config file exists
        /// yet.
        /// </summary>
        public bool IsFirstSync { get; set; }
        public bool ActivateLogger { get; set; }
    }
}
