// Stands in for Outlook's appointment items and their recurrence: a single appointment, the
// master of a series with its RecurrencePattern (daily, weekly, monthly, Nth-weekday monthly,
// yearly), the occurrences the pattern gives, and the exceptions (occurrences changed or
// deleted) that saving or deleting an occurrence records on the master; Close can drop what was
// not saved.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace Outlook.StandIn
{
    /// <summary>
    /// An appointment. Once GetRecurrencePattern has been called it is the master of a series,
    /// whose Start and End are those of the first occurrence. An occurrence (from
    /// GetOccurrence, or from a collection with IncludeRecurrences) shares the master's entry
    /// id; saving it records a changed occurrence, deleting it a deleted one.
    /// </summary>
    public class OutlookAppointmentItem : OutlookItem, AppointmentItem
    {
        private DateTime _start;
        private DateTime _end;
        private OutlookRecurrencePattern _pattern;
        private readonly Dictionary<DateTime, OccurrenceException> _exceptions = new Dictionary<DateTime, OccurrenceException>();
        private readonly OutlookAppointmentItem _master;
        private readonly DateTime _originalStart;
        private OutlookAppointmentItem _saved;
        private Dictionary<DateTime, OccurrenceException> _savedExceptions;

        internal OutlookAppointmentItem(OutlookApplication application, OutlookFolder folder)
            : base(application, folder)
        {
            // Like Outlook, a new appointment takes the next half hour and lasts 30 minutes.
            var now = DateTime.Now;
            _start = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute < 30 ? 30 : 0, 0).AddHours(now.Minute < 30 ? 0 : 1);
            _end = _start.AddMinutes(30);
            Subject = "";
            Body = "";
            Categories = "";
            RequiredAttendees = "";
            BusyStatus = OlBusyStatus.olBusy;
            Sensitivity = OlSensitivity.olNormal;
        }

        /// <summary>An occurrence of the master's series, as the pattern or a changed occurrence gives it.</summary>
        private OutlookAppointmentItem(OutlookAppointmentItem master, DateTime originalStart)
            : base(master.Application, master.Folder)
        {
            _master = master;
            _originalStart = originalStart;
            OccurrenceException exception;
            master._exceptions.TryGetValue(originalStart, out exception);
            var changed = exception != null && !exception.Deleted ? exception.Values : null;
            var from = changed ?? master;
            Subject = from.Subject;
            Body = from.Body;
            Categories = from.Categories;
            RequiredAttendees = from.RequiredAttendees;
            BusyStatus = from.BusyStatus;
            Sensitivity = from.Sensitivity;
            Properties = from.Properties.Copy();
            _start = changed != null ? changed._start : originalStart;
            _end = changed != null ? changed._end : originalStart.AddMinutes(master._pattern.Duration);
        }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string Categories { get; set; }

        public string RequiredAttendees { get; set; }

        public OlBusyStatus BusyStatus { get; set; }

        public OlSensitivity Sensitivity { get; set; }

        public override string EntryID
        {
            get { return _master != null ? _master.EntryID : base.EntryID; }
        }

        /// <summary>
        /// Setting it keeps the duration (End moves along), as in Outlook. On a series master it
        /// moves the series' start date and time.
        /// </summary>
        public DateTime Start
        {
            get { return _pattern != null ? _pattern.FirstStart() : _start; }
            set
            {
                var start = ToMinute(value);
                if (_pattern != null)
                {
                    _pattern.PatternStartDate = start.Date;
                    _pattern.StartTime = start;
                    return;
                }
                _end = start + (_end - _start);
                _start = start;
            }
        }

        /// <summary>On a series master it sets the end time of every occurrence.</summary>
        public DateTime End
        {
            get { return _pattern != null ? _pattern.FirstStart().AddMinutes(_pattern.Duration) : _end; }
            set
            {
                var end = ToMinute(value);
                if (_pattern != null)
                {
                    _pattern.EndTime = end;
                    return;
                }
                _end = end;
            }
        }

        public bool IsRecurring
        {
            get { return _master != null || _pattern != null; }
        }

        public OlRecurrenceState RecurrenceState
        {
            get
            {
                if (_master != null)
                    return _master._exceptions.ContainsKey(_originalStart) ? OlRecurrenceState.olApptException : OlRecurrenceState.olApptOccurrence;
                return _pattern != null ? OlRecurrenceState.olApptMaster : OlRecurrenceState.olApptNotRecurring;
            }
        }

        internal override OlItemType ItemType
        {
            get { return OlItemType.olAppointmentItem; }
        }

        /// <summary>
        /// The series' pattern; on a single appointment it makes one, weekly on the
        /// appointment's weekday with no end, which turns the appointment into a series.
        /// </summary>
        public RecurrencePattern GetRecurrencePattern()
        {
            if (_master != null) return _master.GetRecurrencePattern();
            return _pattern ?? (_pattern = new OutlookRecurrencePattern(this, _start, _end));
        }

        /// <summary>
        /// For an occurrence, records it as changed on the master and raises ItemChange for the
        /// master; otherwise as for any item.
        /// </summary>
        public override void Save()
        {
            if (_master == null)
            {
                base.Save();
                lock (Application.SyncRoot)
                {
                    var saved = (OutlookAppointmentItem)MemberwiseClone();
                    saved._saved = null;
                    _saved = saved;
                    _saved.Properties = Properties.Copy();
                    _saved._pattern = _pattern?.Copy();
                    _savedExceptions = new Dictionary<DateTime, OccurrenceException>(_exceptions);
                }
                return;
            }
            lock (Application.SyncRoot)
            {
                var values = (OutlookAppointmentItem)MemberwiseClone();
                values.Properties = Properties.Copy();
                _master._exceptions[_originalStart] = new OccurrenceException(false, values);
            }
            _master.Folder?.RaiseItemChange(_master);
        }

        /// <summary>
        /// olSave saves. Otherwise a stored item goes back to how it was last saved, and an
        /// occurrence, whose changes only Save records, is left as it was.
        /// </summary>
        public void Close(OlInspectorClose SaveMode)
        {
            if (SaveMode == OlInspectorClose.olSave)
            {
                Save();
                return;
            }
            if (_master != null || _saved == null) return;
            lock (Application.SyncRoot)
            {
                Subject = _saved.Subject;
                Body = _saved.Body;
                Categories = _saved.Categories;
                RequiredAttendees = _saved.RequiredAttendees;
                BusyStatus = _saved.BusyStatus;
                Sensitivity = _saved.Sensitivity;
                Properties = _saved.Properties.Copy();
                _start = _saved._start;
                _end = _saved._end;
                _pattern = _saved._pattern?.Copy();
                _exceptions.Clear();
                foreach (var exception in _savedExceptions)
                    _exceptions.Add(exception.Key, exception.Value);
            }
        }

        /// <summary>
        /// For an occurrence, raises its BeforeDelete, then records it as deleted on the master
        /// and raises ItemChange for the master; otherwise as for any item.
        /// </summary>
        public override void Delete()
        {
            if (_master == null)
            {
                base.Delete();
                return;
            }
            if (!RaiseBeforeDelete()) return;
            lock (Application.SyncRoot)
            {
                _master._exceptions[_originalStart] = new OccurrenceException(true, null);
            }
            _master.Folder?.RaiseItemChange(_master);
        }

        /// <summary>The series' occurrences that start up to the given time, deleted ones left out.</summary>
        internal IEnumerable<OutlookAppointmentItem> Occurrences(DateTime until)
        {
            foreach (var start in _pattern.OriginalStarts(until))
            {
                OccurrenceException exception;
                if (_exceptions.TryGetValue(start, out exception) && exception.Deleted) continue;
                yield return new OutlookAppointmentItem(this, start);
            }
        }

        /// <summary>
        /// The occurrence that starts at the given time (or, for a date alone, on that day); a
        /// changed occurrence is found by its new start too.
        /// </summary>
        internal AppointmentItem GetOccurrence(DateTime startDate)
        {
            lock (Application.SyncRoot)
            {
                return FindOccurrence(ToMinute(startDate));
            }
        }

        private AppointmentItem FindOccurrence(DateTime start)
        {
            var moved = _exceptions.FirstOrDefault(x => !x.Value.Deleted && x.Value.Values._start == start);
            if (moved.Value != null) return new OutlookAppointmentItem(this, moved.Key);

            var byDate = start.TimeOfDay == TimeSpan.Zero;
            foreach (var original in _pattern.OriginalStarts(start.Date.AddDays(1)))
            {
                if (original != start && !(byDate && original.Date == start.Date)) continue;
                OccurrenceException exception;
                if (_exceptions.TryGetValue(original, out exception) && exception.Deleted)
                    throw new COMException("You changed one of the recurrences of this item, and this instance no longer exists. Close any open items and try again.");
                return new OutlookAppointmentItem(this, original);
            }
            throw new COMException("The operation failed. There is no occurrence of this series at " + start + ".");
        }

        /// <summary>A change of the pattern drops the changed and deleted occurrences, as in Outlook.</summary>
        internal void ClearExceptions()
        {
            lock (Application.SyncRoot)
            {
                _exceptions.Clear();
            }
        }

        internal override bool TryGetField(string name, out object value)
        {
            switch (name.ToLowerInvariant())
            {
                case "start": value = Start; return true;
                case "end": value = End; return true;
                case "subject": value = Subject; return true;
                case "body": value = Body; return true;
                case "categories": value = Categories; return true;
                case "requiredattendees": value = RequiredAttendees; return true;
                case "busystatus": value = BusyStatus; return true;
                case "sensitivity": value = Sensitivity; return true;
                case "isrecurring": value = IsRecurring; return true;
                case "recurrencestate": value = RecurrenceState; return true;
                case "duration": value = (int)(End - Start).TotalMinutes; return true;
                default: value = null; return false;
            }
        }

        /// <summary>Outlook keeps times to the minute.</summary>
        internal static DateTime ToMinute(DateTime value)
        {
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerMinute, value.Kind);
        }

        /// <summary>A changed or deleted occurrence, kept on the master by its original start.</summary>
        private class OccurrenceException
        {
            public OccurrenceException(bool deleted, OutlookAppointmentItem values)
            {
                Deleted = deleted;
                Values = values;
            }

            public bool Deleted { get; private set; }

            /// <summary>The changed occurrence as it was saved.</summary>
            public OutlookAppointmentItem Values { get; private set; }
        }
    }

    /// <summary>
    /// The pattern of a series. Occurrences start at StartTime on each day the rule gives from
    /// PatternStartDate on, until PatternEndDate (or after the set number of occurrences), or
    /// with no end when NoEndDate is set. Setting the type, as in Outlook, resets the day fields
    /// from PatternStartDate; changing the pattern drops the series' exceptions.
    /// </summary>
    public class OutlookRecurrencePattern : RecurrencePattern
    {
        private static readonly DateTime NoEnd = new DateTime(4500, 12, 31);

        private readonly OutlookAppointmentItem _master;
        private OlRecurrenceType _recurrenceType;
        private int _interval;
        private OlDaysOfWeek _dayOfWeekMask;
        private int _dayOfMonth;
        private int _monthOfYear;
        private int _instance;
        private DateTime _patternStartDate;
        private DateTime _patternEndDate;
        private int _occurrences;
        private TimeSpan _startTime;
        private int _duration;

        internal OutlookRecurrencePattern(OutlookAppointmentItem master, DateTime start, DateTime end)
        {
            _master = master;
            _patternStartDate = start.Date;
            _startTime = start.TimeOfDay;
            _duration = (int)(end - start).TotalMinutes;
            _interval = 1;
            _patternEndDate = NoEnd;
            RecurrenceType = OlRecurrenceType.olRecursWeekly;
        }

        internal OutlookRecurrencePattern Copy()
        {
            return (OutlookRecurrencePattern)MemberwiseClone();
        }

        /// <summary>Minutes from an occurrence's start to its end.</summary>
        internal int Duration
        {
            get { return _duration; }
        }

        public OlRecurrenceType RecurrenceType
        {
            get { return _recurrenceType; }
            set
            {
                _recurrenceType = value;
                var start = _patternStartDate;
                _dayOfWeekMask = value == OlRecurrenceType.olRecursDaily || value == OlRecurrenceType.olRecursMonthly || value == OlRecurrenceType.olRecursYearly ? 0 : DayBit(start);
                _dayOfMonth = value == OlRecurrenceType.olRecursMonthly || value == OlRecurrenceType.olRecursYearly ? start.Day : 0;
                _monthOfYear = value == OlRecurrenceType.olRecursYearly || value == OlRecurrenceType.olRecursYearNth ? start.Month : 0;
                _instance = value == OlRecurrenceType.olRecursMonthNth || value == OlRecurrenceType.olRecursYearNth ? Math.Min((start.Day + 6) / 7, 5) : 0;
                Changed();
            }
        }

        public int Interval
        {
            get { return _interval; }
            set
            {
                _interval = Math.Max(1, value);
                Changed();
            }
        }

        public OlDaysOfWeek DayOfWeekMask
        {
            get { return _dayOfWeekMask; }
            set
            {
                _dayOfWeekMask = value;
                Changed();
            }
        }

        public int DayOfMonth
        {
            get { return _dayOfMonth; }
            set
            {
                _dayOfMonth = value;
                Changed();
            }
        }

        public int MonthOfYear
        {
            get { return _monthOfYear; }
            set
            {
                _monthOfYear = value;
                Changed();
            }
        }

        /// <summary>Which matching day of the month, 1 to 4, or 5 for the last.</summary>
        public int Instance
        {
            get { return _instance; }
            set
            {
                _instance = value;
                Changed();
            }
        }

        public DateTime PatternStartDate
        {
            get { return _patternStartDate; }
            set
            {
                _patternStartDate = value.Date;
                Changed();
            }
        }

        /// <summary>
        /// The last day occurrences may fall on; 31/12/4500 for a series with no end. For a
        /// series ended by a count of occurrences it is the day of the last one.
        /// </summary>
        public DateTime PatternEndDate
        {
            get
            {
                if (_occurrences > 0)
                    return OriginalStarts(DateTime.MaxValue).DefaultIfEmpty(StartTime).Last().Date;
                return _patternEndDate;
            }
            set
            {
                _patternEndDate = value.Date;
                _occurrences = 0;
                Changed();
            }
        }

        /// <summary>Setting false on a series with no end ends it after 10 occurrences, as Outlook does.</summary>
        public bool NoEndDate
        {
            get { return _occurrences == 0 && _patternEndDate == NoEnd; }
            set
            {
                if (value)
                {
                    _patternEndDate = NoEnd;
                    _occurrences = 0;
                }
                else if (NoEndDate)
                {
                    _occurrences = 10;
                }
                Changed();
            }
        }

        /// <summary>The occurrences' start time (on PatternStartDate); setting it keeps the duration.</summary>
        public DateTime StartTime
        {
            get { return _patternStartDate + _startTime; }
            set
            {
                _startTime = OutlookAppointmentItem.ToMinute(value).TimeOfDay;
                Changed();
            }
        }

        /// <summary>The occurrences' end time; setting it sets the duration, past midnight when earlier than StartTime.</summary>
        public DateTime EndTime
        {
            get { return StartTime.AddMinutes(_duration); }
            set
            {
                var minutes = (int)(OutlookAppointmentItem.ToMinute(value).TimeOfDay - _startTime).TotalMinutes;
                _duration = minutes < 0 ? minutes + 24 * 60 : minutes;
                Changed();
            }
        }

        public AppointmentItem GetOccurrence(DateTime StartDate)
        {
            return _master.GetOccurrence(StartDate);
        }

        /// <summary>The start of the first occurrence, or of PatternStartDate when there is none.</summary>
        internal DateTime FirstStart()
        {
            foreach (var start in OriginalStarts(DateTime.MaxValue))
                return start;
            return StartTime;
        }

        /// <summary>The starts the pattern gives, in order, up to the given time and the pattern's end.</summary>
        internal IEnumerable<DateTime> OriginalStarts(DateTime until)
        {
            var count = 0;
            foreach (var day in Days())
            {
                if (_occurrences > 0 ? count >= _occurrences : day > _patternEndDate) yield break;
                var start = day + _startTime;
                if (start > until) yield break;
                count++;
                yield return start;
            }
        }

        /// <summary>The days the rule gives from PatternStartDate on, without end (up to the year 4500).</summary>
        private IEnumerable<DateTime> Days()
        {
            var first = _patternStartDate;
            var last = NoEnd;
            switch (_recurrenceType)
            {
                case OlRecurrenceType.olRecursDaily:
                    if (_dayOfWeekMask != 0)
                    {
                        // Daily on a set of weekdays, such as every weekday.
                        for (var day = first; day <= last; day = day.AddDays(1))
                            if ((_dayOfWeekMask & DayBit(day)) != 0) yield return day;
                    }
                    else
                    {
                        for (var day = first; day <= last; day = day.AddDays(_interval))
                            yield return day;
                    }
                    break;

                case OlRecurrenceType.olRecursWeekly:
                    var mask = _dayOfWeekMask != 0 ? _dayOfWeekMask : DayBit(first);
                    for (var week = first.AddDays(-(int)first.DayOfWeek); week <= last; week = week.AddDays(7 * _interval))
                        for (var i = 0; i < 7; i++)
                        {
                            var day = week.AddDays(i);
                            if (day >= first && (mask & DayBit(day)) != 0) yield return day;
                        }
                    break;

                case OlRecurrenceType.olRecursMonthly:
                case OlRecurrenceType.olRecursMonthNth:
                    for (var month = new DateTime(first.Year, first.Month, 1); month <= last; month = month.AddMonths(_interval))
                    {
                        var day = _recurrenceType == OlRecurrenceType.olRecursMonthly ? DayInMonth(month) : NthDayInMonth(month);
                        if (day >= first) yield return day;
                    }
                    break;

                case OlRecurrenceType.olRecursYearly:
                case OlRecurrenceType.olRecursYearNth:
                    var monthOfYear = _monthOfYear >= 1 && _monthOfYear <= 12 ? _monthOfYear : first.Month;
                    for (var year = new DateTime(first.Year, monthOfYear, 1); year <= last; year = year.AddYears(_interval))
                    {
                        var day = _recurrenceType == OlRecurrenceType.olRecursYearly ? DayInMonth(year) : NthDayInMonth(year);
                        if (day >= first) yield return day;
                    }
                    break;
            }
        }

        /// <summary>DayOfMonth in the month; the month's last day when it is shorter.</summary>
        private DateTime DayInMonth(DateTime month)
        {
            var dayOfMonth = _dayOfMonth > 0 ? _dayOfMonth : _patternStartDate.Day;
            return month.AddDays(Math.Min(dayOfMonth, DateTime.DaysInMonth(month.Year, month.Month)) - 1);
        }

        /// <summary>The Instance-th day of the month whose weekday is in the mask (5: the last one).</summary>
        private DateTime NthDayInMonth(DateTime month)
        {
            var mask = _dayOfWeekMask != 0 ? _dayOfWeekMask : DayBit(_patternStartDate);
            var days = Enumerable.Range(0, DateTime.DaysInMonth(month.Year, month.Month))
                .Select(x => month.AddDays(x))
                .Where(x => (mask & DayBit(x)) != 0)
                .ToList();
            var instance = _instance >= 1 && _instance <= 4 ? _instance : 5;
            return instance == 5 || instance > days.Count ? days.Last() : days[instance - 1];
        }

        private static OlDaysOfWeek DayBit(DateTime day)
        {
            return (OlDaysOfWeek)(1 << (int)day.DayOfWeek);
        }

        private void Changed()
        {
            _master.ClearExceptions();
        }
    }
}
