/*
 * Creates, updates, reads and deletes recurring appointment series and their single occurrences in
 * the Outlook calendar, using API DTOs and local database rows. Each write either fetches or
 * creates an AppointmentItem and fills its attendees, subject and categories. It then turns an
 * iCalendar-style rule (INTERVAL, FREQ, BYDAY, BYSETPOS) into the item's RecurrencePattern, writes
 * the start and end times, saves the item and returns a MockAppointmentItem copied from it. Times
 * are converted with the location's offset only when that offset differs from the machine's
 * standard offset. The matching methods walk the API details in order, find the occurrence at each
 * start and build RaptDetail rows, stopping after 180. Subject text, parsed rule parts and day
 * masks live in instance fields, so all calls on one instance share that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.ApiRepositories.ApiResponse;
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using Repo = BelraVio.OutlookConnectUp.Dtos.Repo;
using RaptDetail = BelraVio.OutlookConnectUp.DbModel.RaptDetail;
using Exception = System.Exception;


namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
	/// <summary>
	/// Derives from OlkBaseRepository and keeps its parsing and subject-building state in the
	/// fields below, so calls that overlap on one instance would share them.
	/// </summary>
	public class OlkRecurringAppointmentRepositoty : OlkBaseRepository
	{
		/// <summary>
		/// Holds the rule text that the response-wrapper overload of SetDaysMask splits; it is
		/// written only when that rule is exactly "FREQ=DAILY".
		/// </summary>
		private string str;
		/// <summary>
		/// Holds the parts of str after splitting on '=' and ' '. Because this is a field, it keeps
		/// the parts from an earlier call until str is split again.
		/// </summary>
		private string[] strlist;
		/// <summary>
		/// Day-of-week mask built up by the rule parsers. Each parser sets it to 0 at its start and
		/// then ORs in one flag per BYDAY code, so a weekly rule never picks up days left over from
		/// a previous rule.
		/// </summary>
		private OlDaysOfWeek loadDayofweek;
		/// <summary>
		/// Single day flag taken from the BYDAY value of a monthly BYSETPOS rule and then copied
		/// into the pattern's DayOfWeekMask.
		/// </summary>
		private OlDaysOfWeek loadMonthDay;
		/// <summary>
		/// Text of the last INTERVAL value that a rule parser read, such as "2" from "INTERVAL=2".
		/// </summary>
		private string IntervelVal;
		/// <summary>
		/// Text of the last FREQ value that a rule parser read in the FREQ-first layout, or of the
		/// MONTHLY frequency in the INTERVAL layout.
		/// </summary>
		private string FreqVal;
		/// <summary>
		/// Add-on service ids. Each subject-building method rebuilds this list from its master's
		/// first service before it passes the list to GetSubjectdata.
		/// </summary>
		private List<int> addonIds;

		/// <summary>
		/// Subject text that GetSubjectdata appends to. Callers set it to null first and may put a
		/// room prefix in it before the call, and the finished subject is also left here.
		/// </summary>
		private string subjectData;
		/// <summary>
		/// Add-on text that GetSubjectdata appends one "+Title(Duration minutes)" entry to for each
		/// add-on service it finds.
		/// </summary>
		private string addonTitle;
		/// <summary>
		/// Main service title that GetSubjectdata sets from the tracked services lookup before it
		/// assembles the subject.
		/// </summary>
		private string serviceTitle;
		/// <summary>
		/// Calendar folder that the first Add overload resolves from AppConfig.CalendarName.
		/// AddRecMasterToOutlook uses its own local variable with the same name.
		/// </summary>
		MAPIFolder primaryCalendar;

		/// <summary>
		/// Creates a new recurring series in the configured calendar from an API master. It returns
		/// a MockAppointmentItem copied from the saved item, or null when the item can't be created
		/// or any step inside the try throws, in which case the error is logged. With isEndless
		/// true the pattern ends with no end date. The mock's Start and End come from the API
		/// timestamps as given, not from the converted times written to Outlook.
		/// </summary>
		public MockAppointmentItem Add(RecurringAppointmentDto apiRaptMaster, bool isEndless = false)
		{
			var primaryDateRange = SessionState.RecurringDateRange;
			
			string clientName = string.Empty;
			string serviceNames = string.Empty;

			string serviceName = string.Empty;
			string roomName = string.Empty;
			string bookablePersonName = string.Empty;

			string calendarName = AppConfig.CalendarName;
			// The location's offset is read before the try, so an exception from this lookup
			// reaches the caller instead of being logged and turned into null.
			string _offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(apiRaptMaster.ClientId);

			try
			{
				// Only the title of the last wrapper in ServiceObjects survives this loop. When
				// ServiceObjects is null or empty, the service part of the subject stays empty.
				if(apiRaptMaster.ServiceObjects != null)
				{
		      foreach(ServiceWrapperDto _wrapper in apiRaptMaster.ServiceObjects)
		      {
		      	serviceName = _wrapper.serviceDetails.title;
		      }
				}

				// Each add-on appends "+" and its TitleDuration, so two add-ons A and B put "+A+B"
				// after the service title.
				if (apiRaptMaster.AddonServices != null)
	            {

	                foreach (ServiceWrapperDto _wrapper in apiRaptMaster.AddonServices)
	                {
	                    serviceNames += "+"+ _wrapper.serviceDetails.TitleDuration;
	                }
	            }

	            roomName = "";
			    // A RoomId of 0 or less leaves no room prefix. Otherwise the first tracked room's
			    // DisplayName followed by " |" leads the subject, and an id that finds no room
			    // throws into the catch.
			    if (apiRaptMaster.RoomId > 0)
			    {
			        var rooomdetails = DbRepositories.Db.Tables.TrackedRooms.GetRoomById(apiRaptMaster.RoomId);
			        roomName = rooomdetails.FirstOrDefault().DisplayName + " |";
			    }				
		
	            // First throws when the customer is not in SessionState.Customers. The catch below
	            // then logs the exception and the method returns null, so nothing is created.
	            clientName = SessionState.Customers.First(s => s.Id == apiRaptMaster.CustomerId).CustomerDetails.FullName;
	            
	            // A configured name of exactly "Calendar" selects the default calendar. Any other
	            // name is looked up as a subfolder of the default calendar, and a missing
	            // subfolder throws into the catch.
	            if (calendarName == "Calendar")
	            {
	            	primaryCalendar = Globals.ThisAddin.Application.ActiveExplorer().Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
	            }
	            else
	            {
	            	primaryCalendar = Globals.ThisAddin.Application.ActiveExplorer().Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Folders[calendarName];
	            }


	            // Adding through the folder's Items places the new item in that folder rather than
	            // the default calendar. If the cast gives null, the method returns null without
	            // logging anything.
	            var olkItem = primaryCalendar.Items.Add(OlItemType.olAppointmentItem) as AppointmentItem;
	            if ( olkItem == null ) return null;

	            olkItem.RequiredAttendees = AppointmentUtils.GetAttendies(apiRaptMaster.CustomerId);
	            var serviceId = (apiRaptMaster.Services == null) ? apiRaptMaster.ServiceId : (!apiRaptMaster.Services.Any()) ? apiRaptMaster.ServiceId : apiRaptMaster.Services[0];
	            // The subject layout is room prefix, customer name, "-", service title and then
	            // the add-ons, for example "<room> |<customer>-<service>+<addon>".
	            olkItem.Subject = roomName + clientName + "-"+ serviceName + serviceNames;
				olkItem.Categories = AppConfig.RaptCategory != "" ? AppConfig.RaptCategory : "";
				
				// SetRecurrenceDates is called with the DTO, so it parses RecurrenceRule into the
				// type, interval and day mask before any date is written to the pattern.
				var recurrence = olkItem.GetRecurrencePattern();
				SetRecurrenceDates(recurrence, apiRaptMaster);

				if(Convert.ToDouble(_offset) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
				{
					recurrence.PatternStartDate = Convert.ToDateTime(apiRaptMaster.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));
					recurrence.StartTime = Convert.ToDateTime(apiRaptMaster.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));

					// In this converting branch an endless series is never given a PatternEndDate,
					// and NoEndDate is set after the branch.
					if(!isEndless)
					{
					  recurrence.PatternEndDate = Convert.ToDateTime(apiRaptMaster.EndTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset)); 
					}
					
					recurrence.EndTime = Convert.ToDateTime(apiRaptMaster.EndTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));
				}
				else
				{
				
					// In this branch PatternEndDate is first set from the converted end and then
					// set again from the raw end unless the series is endless; NoEndDate, set
					// after the branch, clears the end again for an endless series.
					recurrence.PatternEndDate = Convert.ToDateTime(apiRaptMaster.EndTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));
				    recurrence.PatternStartDate = Convert.ToDateTime(apiRaptMaster.StartTimestamp); 
					recurrence.StartTime = Convert.ToDateTime(apiRaptMaster.StartTimestamp);

					if(!isEndless)
					{
						recurrence.PatternEndDate = Convert.ToDateTime(apiRaptMaster.EndTimestamp);
					}

	                recurrence.EndTime = Convert.ToDateTime(apiRaptMaster.EndTimestamp);	
				}

				recurrence.NoEndDate = isEndless;

				recurrence.ShutDownAllInstances();

				// The save sits between SessionState's PreventOutlookEventsPropagation call and
				// its AllowOutlookEventsPropagation call. The Allow call comes only after the mock
				// is built and the COM objects are released.
				SessionState.PreventOutlookEventsPropagation();
				
				olkItem.Save();
				
				// The mock is copied while olkItem is still live. The releases below must stay
				// after this line and after the Start and End assignments.
				var mockAppointmentItem = olkItem.ToMockAppointmentItem();
				mockAppointmentItem.Start = apiRaptMaster.StartTimestamp.ToDateTime();
	            mockAppointmentItem.End = apiRaptMaster.EndTimestamp.ToDateTime();
	            olkItem.ShutDownAllInstances();
				
				if(olkItem != null && Marshal.IsComObject(olkItem)) Marshal.ReleaseComObject(olkItem);
				if(recurrence != null && Marshal.IsComObject(recurrence)) Marshal.ReleaseComObject(recurrence);
				
	            SessionState.AllowOutlookEventsPropagation();
	           	
	            return mockAppointmentItem;
			}
			catch ( Exception ex )
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}		
		
		/// <summary>
		/// Builds a recurring series with Application.CreateItem, so Outlook saves it into the
		/// default calendar whatever CalendarName says. isEndless is fixed at false, so
		/// PatternEndDate is always the API end timestamp. The method returns the mock, or null
		/// after logging any failure.
		/// </summary>
		public MockAppointmentItem Add(RecurringAppointmentDto apiRaptMaster, IEnumerable<AppointmentRecurrentDto> series)
		{
			var isEndless = false;

			try
			{
				string notes="";
				var djj = apiRaptMaster;
				// A null apiRaptMaster only skips the body here. The CustomerId read on the next
				// lines then throws, and the catch logs it and returns null.
				if (djj!= null)
				{					
				   notes = djj.Body;
				}

				var olkItem = (AppointmentItem)Globals.ThisAddin.Application.CreateItem(OlItemType.olAppointmentItem);
				
				olkItem.RequiredAttendees = AppointmentUtils.GetAttendies(apiRaptMaster.CustomerId);
				// The subject comes from AppointmentUtils.GetSubject with the single ServiceId, so
				// this overload adds no room or add-on text.
				olkItem.Subject = AppointmentUtils.GetSubject(apiRaptMaster.CustomerId, apiRaptMaster.ServiceId);
				olkItem.Categories = AppConfig.RaptCategory != "" ? AppConfig.RaptCategory : "";
				olkItem.Body = notes;
				
				var recurrence = olkItem.GetRecurrencePattern();

				// NoEndDate is set here before the dates, which is the opposite order from the
				// first Add, so the later PatternEndDate assignment decides how the series ends.
				recurrence.NoEndDate = isEndless;
												
				// PatternStartDate and StartTime both come from StartTimestamp, and EndTime and
				// PatternEndDate from EndTimestamp, with no offset conversion in this overload.
				recurrence.PatternStartDate = apiRaptMaster.StartTimestamp.ToDateTime();
                recurrence.StartTime = apiRaptMaster.StartTimestamp.ToDateTime();
                recurrence.EndTime = apiRaptMaster.EndTimestamp.ToDateTime();

				if(!isEndless)
				{
					recurrence.PatternEndDate = apiRaptMaster.EndTimestamp.ToDateTime();
				}

				recurrence.ShutDownAllInstances();

				olkItem.Save();

				var mockAppointmentItem = olkItem.ToMockAppointmentItem();
                mockAppointmentItem.Start = apiRaptMaster.StartTimestamp.ToDateTime();
                mockAppointmentItem.End = apiRaptMaster.EndTimestamp.ToDateTime();
                olkItem.ShutDownAllInstances();               

                return mockAppointmentItem;
            }
			catch ( Exception ex )
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
		}

		/// <summary>
		/// Returns every appointment in the default calendar, with recurring series expanded into
		/// occurrences, that starts at or after midnight today and ends inside the window. It
		/// returns null after logging an error. AppConfig.CalendarName is not consulted here.
		/// </summary>
		public IList<AppointmentItem> GetMockAppointmentsInRange()
       {
           var limitNumberofDaysNumber = AppConfig.LimitNumberOfDays.ToLimitDayNumber();
           var dateTimeNow = DateTime.Now;
           var startOfCurrentDay = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 0, 0, 0);
           // With LimitNumberOfDays giving 7, the window runs from today at 00:00:00 to 23:59:59
           // seven days later, which is eight calendar days in all.
           var endOfCurrentDay = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 23, 59, 59).AddDays(limitNumberofDaysNumber);
           var defaultFolder = Globals.ThisAddin.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar) as Folder;

           // The "g" format writes a short date and time in the current culture, which is the form
           // Restrict reads. Seconds are dropped, so the end bound becomes 23:59 of the last day.
           var dateTimeValidRange = string.Format("[Start] >= '{0}' AND [End] <= '{1}'", startOfCurrentDay.ToString("g"), endOfCurrentDay.ToString("g"));

           try
           {
               var items = defaultFolder.Items;
               // Setting IncludeRecurrences and sorting on [Start] makes Restrict return each
               // occurrence of a series rather than only the series master.
               items.IncludeRecurrences = true;
               items.Sort("[Start]");
               var calendarItems = items.Restrict(dateTimeValidRange);

               // ToList reads the restricted collection immediately, so the returned list holds
               // live AppointmentItem COM objects.
               var items1 = calendarItems.OfType<AppointmentItem>().ToList();
              
               return items1;
           }
           catch ( Exception ex )
		   {
		   		ErrorLog.LogTheError(ex);
		   		return null;
		   }
       }

       /// <summary>
       /// Returns the Outlook occurrences whose start, written with ToApiDateTimeString, matches
       /// none of the API StartTimestamp strings, which are the occurrences the API no longer
       /// lists. The match is on exact text, so both sides must use the same format. An occurrence
       /// one minute off from an API start counts as absent even when they fall on the same day.
       /// </summary>
       private HashSet<AppointmentItem> GetOccurrenceFromOutlook(IEnumerable<AppointmentItem> occMaster, Tuple<List<AppointmentRecurrentDto>, string> apiRaptDetails)
       {
           var localMasterIds = apiRaptDetails.Item1.Select(x => x.StartTimestamp).ToArray();

           var occurrenceList = occMaster.ToList();

           var notExists = occurrenceList.Where(x => !localMasterIds.Contains(x.Start.ToApiDateTimeString()));

           return EnumerableExtensions.ToHashSet(notExists);
       }

       /// <summary>
       /// Computes the same window as the parameterless GetMockAppointmentsInRange and asks
       /// Outlook.Services.Appointments for the mocks inside it. Any failure is logged and gives
       /// null.
       /// </summary>
       public IList<MockAppointmentItem> GetAppointments()
       {
       		try
       		{
       		     var daysNumber = IntegerExtensions.ToLimitDayNumber(AppConfig.LimitNumberOfDays);

                var dateTimeNow = DateTime.Now;
                var startOfCurrentDay = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 0, 0, 0);
                var endOfCurrentDay = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 23, 59, 59).AddDays(daysNumber);            	
           	
                var result = Outlook.Services.Appointments.GetMockAppointmentsInRange(startOfCurrentDay, endOfCurrentDay);
                return result;                
       		}
       		catch (Exception e)
       		{
	             ErrorLog.LogTheError(e);
	             return null;       			
       		}
       }
     
		/// <summary>
		/// Overload for an API response wrapper. A rule of exactly "FREQ=DAILY" sets the daily
		/// type, and the matching SetDaysMask overload then applies the day mask from the same
		/// wrapper.
		/// </summary>
		private void SetRecurrenceDates(RecurrencePattern recurrence, ResponseHandlerDto<BelraVio.OutlookConnectUp.Dtos.Repo.RootObject> apiRaptMaster)
		{
			if(apiRaptMaster.ResponseObject.details.recurringAppointmentSchedule.recurrenceRule == "FREQ=DAILY")
			{
				recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
				var localRecurEvery = SessionState.RecurEvery.Collection.FirstOrDefault(x => x.Number == Convert.ToInt32(recurrence.RecurrenceType));
			}

			SetDaysMask(recurrence, apiRaptMaster);
		}
		
		/// <summary>
		/// Maps the response's rule to a day mask through the str and strlist fields. Any exception
		/// is logged and swallowed, so the pattern keeps whatever was already set on it.
		/// </summary>
		private void SetDaysMask(RecurrencePattern recurrence, ResponseHandlerDto<BelraVio.OutlookConnectUp.Dtos.Repo.RootObject> apiRaptMaster)
       {
       		try
       		{   
		            if (apiRaptMaster.ResponseObject.details.recurringAppointmentSchedule.recurrenceRule == "FREQ=DAILY")
		            		{
		            			str = apiRaptMaster.ResponseObject.details.recurringAppointmentSchedule.recurrenceRule;
				           		 var delimiters = new Char[] { '=', ' ' };
				            	strlist = str.Split(delimiters);
		            		}
		            // The entry is looked up by a Number equal to the pattern's numeric
		            // RecurrenceType, so any entry found has that Number. For olRecursDaily, which
		            // is 0, the DAILY case below takes the all-days branch.
		            var lRecurEvery = SessionState.RecurEvery.Collection.FirstOrDefault(x => x.Number == Convert.ToInt32(recurrence.RecurrenceType));
		            switch (strlist[2].Trim())
		            {
		            case "DAILY":
			            {
			            	if(lRecurEvery.Number!=0)
			            	{
			            	recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
							recurrence.Interval = lRecurEvery.Number;
			            	}
			            	else
			            	{
			            	// All seven day flags together make 127, from olSunday at 1 up to
			            	// olSaturday at 64.
			            	recurrence.DayOfWeekMask =	OlDaysOfWeek.olMonday |
			            								OlDaysOfWeek.olTuesday |
			            								OlDaysOfWeek.olWednesday |
			            								OlDaysOfWeek.olThursday |
			            								OlDaysOfWeek.olFriday |
			            								OlDaysOfWeek.olSaturday |
			            								OlDaysOfWeek.olSunday;
			            	}
			            	break;
			            }
			            
	                // The remaining cases map lower-case day lists to OR-ed flags. For example,
	                // "mon,wed,fri" gives 2 | 8 | 32 = 42, and a string that matches no case
	                // leaves DayOfWeekMask unchanged.
	                case "mon,wed,fri":
	                {
	            		recurrence.DayOfWeekMask =
	            			OlDaysOfWeek.olWednesday |
	                        OlDaysOfWeek.olMonday |
	                        OlDaysOfWeek.olFriday;	
	                
	                break;
	                }
	                case "mon,tue":
	                {
	                	recurrence.DayOfWeekMask =
	                				OlDaysOfWeek.olMonday |
	                				OlDaysOfWeek.olTuesday;
	                    break;
	                }
	                case "mon,wed":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olMonday |
	                        OlDaysOfWeek.olWednesday;
	                    break;
	                }
	                case "mon,thu":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olMonday |
	                        OlDaysOfWeek.olThursday;
	                    break;
	                }
	                case "tue,thu":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olThursday;
	                    break;
	                }
	                case "tue,fri":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olFriday;
	                    break;
	                }
	                case "tue,wed":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olWednesday;
	                    break;
	                }
	                case "tue,thu,sat":
	                {
	                    recurrence.DayOfWeekMask =
	                    	OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olThursday |
	                        OlDaysOfWeek.olSaturday;
	                    break;
	                }
	                case "tue,thu,sun":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olThursday |
	                        OlDaysOfWeek.olSunday;
	                    break;
	                }
	                case "wed,fri":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olWednesday |
	                        OlDaysOfWeek.olFriday;
	                    break;
	                }
	                // Monday to Friday gives 2 + 4 + 8 + 16 + 32 = 62.
	                case "mon,tue,wed,thu,fri":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olMonday |
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olWednesday |
	                        OlDaysOfWeek.olThursday |
	                        OlDaysOfWeek.olFriday;
	                    break;
	                }
	                case "sun":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olSunday;
	                    break;
	                }
	                case "mon":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olMonday;
	                    break;
	                }
	                case "tue":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olTuesday;
	                    break;
	                }
	                case "wed":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olWednesday;
	                    break;
	                }
	                case "thu":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olThursday;
	                    break;
	                }
	                case "fri":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olFriday;
	                    break;
	                }
	                case "sat":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olSaturday;
	                    break;
	                }
	            }
            }
       		catch(Exception ex)
       		{
       			ErrorLog.LogTheError(ex);	
       		}            
        }
        
        /// <summary>
        /// Writes each API detail onto the Outlook occurrence at the same position. The n-th detail
        /// edits the occurrence found at the n-th Start in occMaster, on the series whose entry id
        /// is that of occMaster's first item. Both lists must be in matching order. The first
        /// exception, for example running past the end of occMaster, is logged and ends the whole
        /// loop, and saves already made stay in place.
        /// </summary>
        public void UpdateOccurenceApToOutlook(IEnumerable<MockAppointmentItem> occMaster, Tuple<List<AppointmentRecurrentDto>, string> apiRaptDetails)
       {
       		try
       		{
       			var cnt = 0;
       			string notes = string.Empty;
       			string notesData = string.Empty;
       			var occurrenceList = occMaster.ToList();
       			var raptList = apiRaptDetails.Item1.ToList();
       			
       			foreach(var details in raptList)
       			{		
       				// The offset is looked up for each detail, so details from different locations
       				// are each converted with their own location's offset.
       				var _offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(details.ClientId);
       				                 
                  notes = string.Empty;
                  if(details.Services != null)
                  {
       			     foreach(ServiceWrapperDto _wrapper in details.Services)
		                {
			                    // Only services with typeId 2 go into the add-on text, each as "+
			                    // " followed by its TitleDuration. The first service's title leads
			                    // the subject whatever its type.
			                    if(_wrapper.serviceDetails.typeId == 2)
			                    {
			                    	notes = notes + "+ " + _wrapper.serviceDetails.TitleDuration;
			                    }
		                }			     
                  }       
                  
                 var roomName = string.Empty;
       		           if (details.RoomId > 0)
   		           {
	                    var rooomdetails = DbRepositories.Db.Tables.TrackedRooms.GetRoomById(details.RoomId);
                      // The room text here has no separator; " | " is added when the subject is
                      // assembled below.
                      roomName = rooomdetails.FirstOrDefault().DisplayName;
   		          }
            
                  var occDetail = ServiceList(details.Services);
                 
                	// The master and its pattern are fetched again on every pass. The occurrence
                	// is found by its local Start rather than the API start, so the old time must
                	// still match an occurrence on the series.
                	var outlookaApp = Outlook.Services.Appointments.GetItem(occurrenceList[0].EntryId);
			         var olkRecur = outlookaApp.GetRecurrencePattern();
                	var ocurrence = olkRecur.GetOccurrence(occurrenceList[cnt].Start);
                 
                 // Both sides go through the same offset conversion, so the test asks whether the
                 // API start is now or later. A past start keeps its time of day but moves to
                 // today's date, so a 09:00 start from an earlier day becomes 09:00 today after
                 // conversion.
                 if (details.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime() >= DateTime.Now.ToString().ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime() )
                    	ocurrence.Start = details.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime();
                 else
                 {
					var time = Convert.ToDateTime(details.StartTimestamp).TimeOfDay;
					ocurrence.Start = Convert.ToDateTime((DateTime.Now.ToApiDateString()+" "+time).ConvertClientTimeZoneNativeTimeZone(_offset));
                 }
                 	// The end is always the converted API end, even when the start has been moved
                 	// to today.
                 	ocurrence.End = details.EndTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime();
                  // The attendee, the customer's Email, is written on the series master item,
                  // while the save below is made on the occurrence.
                  outlookaApp.RequiredAttendees = SessionState.Customers.First(s => s.Id == details.CustomerId).CustomerDetails.Email;
                 
                            // The subject is "<customer> - <first service title>" with the add-on
                            // text appended, for example "<customer> - <service>+ <addon>".
                            // details.Services.First() throws on an empty list, which ends the
                            // loop through the catch.
                            if(notes == string.Empty)
                            	notesData = $"{SessionState.Customers.First(s => s.Id == details.CustomerId).CustomerDetails.FullName} - {(details.Services.First()).serviceDetails.title}";		                               
                            else
                            	notesData = $"{SessionState.Customers.First(s => s.Id == details.CustomerId).CustomerDetails.FullName} - {(details.Services.First()).serviceDetails.title+notes}";
                      
                     // When a room name was found, it is put in front of the subject as "<room> |
                     // ".
                     if(!string.IsNullOrEmpty(roomName))
                   	 {
						notesData = roomName+" | "+notesData;
                     }
                  ocurrence.Subject = notesData;
                  
                  	SessionState.PreventOutlookEventsPropagation();
                 	ocurrence.Save();
                  	SessionState.AllowOutlookEventsPropagation();
                  	// cnt advances only after a successful save, which keeps the detail index and
                  	// the occMaster index paired.
                  	cnt++;
              	}
           	}
           	catch(Exception e)
           	{
           		ErrorLog.LogTheError(e);
           	}
		}
		
		 private string ServiceList(IEnumerable<ServiceWrapperDto> services)
         {
         	var roomName="";
         return roomName;
         }
         
       
        /// <summary>
        /// Deletes, for each item in presentRapts, the occurrence at its Start from the series with
        /// its EntryId. There is no try block, so the first failure, such as no occurrence at that
        /// time, stops the loop and reaches the caller, and deletions already made stay done.
        /// </summary>
        public void Remove(IEnumerable<MockAppointmentItem> list, HashSet<MockAppointmentItem> presentRapts)
       {
		            var appointmentList = presentRapts.OfType<MockAppointmentItem>().ToList();
		            foreach (var locOcc in presentRapts)
		            {
			                var outlookaApp = Outlook.Services.Appointments.GetItem(locOcc.EntryId);
			                var olkRecur = outlookaApp.GetRecurrencePattern();
			
			                var occurence = olkRecur.GetOccurrence(locOcc.Start);
			                occurence.Delete();
			                if(outlookaApp != null && Marshal.IsComObject(outlookaApp)) Marshal.ReleaseComObject(outlookaApp);
			                if(occurence != null && Marshal.IsComObject(occurence)) Marshal.ReleaseComObject(occurence);
			                if(occurence != null && Marshal.IsComObject(occurence)) Marshal.ReleaseComObject(occurence);
                
            }
        }
        
        /// <summary>
        /// Reconciles the local occurrences in presentRapts with the API details by calendar day. A
        /// local occurrence whose day matches a converted API start is updated from the first
        /// detail on that day, and every other one is deleted. Only day, month and year are
        /// compared, so a time change within the same day counts as an update, not as a delete.
        /// </summary>
        public void RemoveORUpdateOccrrences(Tuple<List<AppointmentRecurrentDto>, string> apiDetails, HashSet<MockAppointmentItem> presentRapts)
        {
            var appntLst = presentRapts.OfType<MockAppointmentItem>().ToList();
            var apiDetailsList = apiDetails.Item1.ToList();
            // One offset, taken from the first detail's location, converts every detail. An empty
            // detail list throws here, before the try, so the exception goes to the caller.
            string _offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(apiDetailsList[0].ClientId);
            var removeLst = apiDetails.Item1.Select(x => Convert.ToDateTime(x.StartTimestamp).ToString("dd/MM/yyyy")).ToList();
            var entryId = string.Empty;
            try
            {
                foreach (var val in presentRapts)
                {
                    // The converted API start days are rebuilt for every local occurrence. For
                    // example, an API start that converts to 14:00 on the 3rd matches a local
                    // occurrence on the 3rd at any hour.
                    if (apiDetails.Item1.Select(x => Convert.ToDateTime(x.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset)).ToString("dd/MM/yyyy")).ToList().Contains(Convert.ToDateTime(val.Start).ToString("dd/MM/yyyy")))
                    {
                        var objectData =apiDetails.Item1.Where(x=>Convert.ToDateTime(x.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset)).ToString("dd/MM/yyyy") == Convert.ToDateTime(val.Start).ToString("dd/MM/yyyy")).ToList();
                        entryId = val.EntryId;
                        var outlookappOcculants = Outlook.Services.Appointments.GetItem(val.EntryId);
                        var aappRecur = outlookappOcculants.GetRecurrencePattern();

                        var aapoccurence = aappRecur.GetOccurrence(val.Start);
                        // Body and Subject come from the local mock, while Start and End come from
                        // the matching API detail, converted only when the offsets differ.
                        aapoccurence.Body = val.Body;

                        if (Convert.ToDouble(_offset) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                        {
                            aapoccurence.Start = Convert.ToDateTime(objectData[0].StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));
                            aapoccurence.End = Convert.ToDateTime(objectData[0].EndTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));
                        }
                        else
                        {
                            aapoccurence.Start = Convert.ToDateTime(objectData[0].StartTimestamp);
                            aapoccurence.End = Convert.ToDateTime(objectData[0].EndTimestamp);
                        }
                        aapoccurence.Subject = val.Subject;
                        // Each matched entry id is blocked just before its Save. The finally block
                        // calls UnBlock on the last entry id assigned here.
                        entryId.Block();
                        aapoccurence.Save();
                    }
                    else
                    {
                        var outlookaApp = Outlook.Services.Appointments.GetItem(val.EntryId);
                        var olkRecur = outlookaApp.GetRecurrencePattern();

                        var occurence = olkRecur.GetOccurrence(val.Start);
                        // An occurrence with no API detail on its day is deleted. A failure here
                        // ends the loop through the catch below.
                        occurence.Delete();
                        if (outlookaApp != null && Marshal.IsComObject(outlookaApp)) Marshal.ReleaseComObject(outlookaApp);
                        if (occurence != null && Marshal.IsComObject(occurence)) Marshal.ReleaseComObject(occurence);
                        if (occurence != null && Marshal.IsComObject(occurence)) Marshal.ReleaseComObject(occurence);
                    }
                }
            }            
            catch(Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
            finally
            {
                entryId.UnBlock();
            }
        }
		
		/// <summary>
		/// Rewrites an existing series master from a local DTO together with the API schedule and
		/// master, and returns a mock or null. If anything throws, the whole write is retried once
		/// in the catch, with every time converted by the offset whatever the comparison in the try
		/// would choose. If the retry also fails, the error is logged and null is returned.
		/// </summary>
		public MockAppointmentItem UpdateRaptMasterDetails(RecurringAppointmentDto localRapt, Repo.RecurringAppointmentSchedule recurringAppointmentSchedule , Repo.MasterAppointment masterAppointment, int customerId, string entryId, int clientId, bool isEndless = false)
       {
       		var primaryDateRange = SessionState.RecurringDateRange;
       		
       		// appointmentService[0] must exist. An empty service list throws here, before any try,
       		// and the exception reaches the caller.
       		int serviceId = masterAppointment.appointmentService[0].serviceId;
    		List<Repo.AppointmentServiceAddon> addonStrings = masterAppointment.appointmentService[0].appointmentServiceAddon;
       		
       		// The clientId argument is replaced by localRapt.ClientId before anything uses it.
       		clientId = localRapt.ClientId;
           	string roomName = string.Empty;
       		// GetSubjectdata appends to subjectData, so it starts empty for this master.
       		subjectData = null;

            if(masterAppointment.appointmentService[0].appointmentServiceRoom.Count() > 0)
            {
   				// The room prefix here is "<room>|" with no space before the bar, unlike the " |"
   				// form used by AddRecMasterToOutlook.
   				int roomId = Convert.ToInt32(masterAppointment.appointmentService[0].appointmentServiceRoom[0].roomId);
   				var rooomdetails = DbRepositories.Db.Tables.TrackedRooms.GetRoomById(roomId);
   				roomName = rooomdetails.FirstOrDefault().DisplayName;	
				subjectData = subjectData+roomName+"|";
			}
               
            var addonDetails = masterAppointment.appointmentService[0].appointmentServiceAddon;
            addonIds = new List<int>();
            foreach(var addons in addonDetails)
            {
            	addonIds.Add(Convert.ToInt32(addons.serviceId));
            }   	
            
            // GetSubjectdata appends the customer, service and add-on text after any room prefix
            // already in subjectData and returns the whole subject.
            var subject = GetSubjectdata(clientId,customerId,Convert.ToInt32(masterAppointment.appointmentService[0].serviceId),addonIds);
            
            var olkItem = Outlook.Services.Appointments.GetItem(entryId);
			// When the item isn't found, the method returns null before any field is changed.
			if ( olkItem == null ) return null;
			
			try
			{
			
			String _offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(clientId);
		    var TypeId = masterAppointment.appointmentService[0].serviceId;
            var ClientWorkstationNotes = masterAppointment.externalNotes;

				olkItem.RequiredAttendees = AppointmentUtils.GetAttendies(customerId);
				olkItem.Subject = subject;
				olkItem.Categories = AppConfig.RaptCategory != "" ? AppConfig.RaptCategory : "";
                olkItem.Body = ClientWorkstationNotes;
				
				var recurrence = olkItem.GetRecurrencePattern();
				// The time of day comes from EndTimestamp and the date from EndDate. For example,
				// an EndDate on the 20th and an EndTimestamp ending at 10:30 give the 20th at
				// 10:30.
				TimeSpan time = localRapt.EndTimestamp.ToDateTime().TimeOfDay;
				DateTime endDate = (localRapt.EndDate + " "+time).ToDateTime();

                // The rule sets the type, interval and day mask first, and the date and time
                // writes that follow leave those untouched.
                SetRecurrenceRulePattern(recurrence, recurringAppointmentSchedule);

                if(Convert.ToDouble(_offset) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                {
                  recurrence.PatternStartDate = Convert.ToDateTime(localRapt.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));
                  recurrence.StartTime = localRapt.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime();
                  // EndTime gets the whole endDate value, converted through its default string
                  // form.
                  recurrence.EndTime = endDate.ToString().ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime();
                }
                else
                {
                  recurrence.PatternStartDate = Convert.ToDateTime(localRapt.StartTimestamp);
                  recurrence.StartTime = Convert.ToDateTime(localRapt.StartTimestamp);
                  recurrence.EndTime = endDate;
                }

                if(!isEndless)
                {
                  // Weekly and monthly series get one extra day on PatternEndDate, so an end on
                  // the 20th becomes the 21st, while other rules keep endDate as it is. The test
                  // only checks whether the rule text contains "WEEK" or "MONTH".
                  if(recurringAppointmentSchedule.recurrenceRule.Contains("WEEK") || recurringAppointmentSchedule.recurrenceRule.Contains("MONTH"))
                  {
                    if(Convert.ToDouble(_offset) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                    	recurrence.PatternEndDate = endDate.ToString().ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime().AddDays(1);
                    else
                    	recurrence.PatternEndDate = endDate.AddDays(1);
                  }
                  else
                  {
                    if(Convert.ToDouble(_offset) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
                    	recurrence.PatternEndDate = endDate.ToString().ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime();
                    else
                    	recurrence.PatternEndDate = endDate;
                  }
                }
				
				olkItem.Save();
				var mockAppointmentItem = olkItem.ToMockAppointmentItem();
                // The mock reports the schedule's startDate and endDate, not the times written to
                // the pattern.
                mockAppointmentItem.Start = recurringAppointmentSchedule.startDate.ToDateTime(); 
                mockAppointmentItem.End = recurringAppointmentSchedule.endDate.ToDateTime();
                olkItem.ShutDownAllInstances();
			
				if(olkItem != null && Marshal.IsComObject(olkItem)) Marshal.ReleaseComObject(olkItem);
				if(recurrence != null && Marshal.IsComObject(recurrence)) Marshal.ReleaseComObject(recurrence);

				return mockAppointmentItem;
			}
			catch
			{
			   // Fallback write that sets the same fields as the try block, except that the start,
			   // the end and the pattern end are always converted with the location offset.
			   try
			   {
				
					String _offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(clientId);
		            var TypeId = masterAppointment.appointmentService[0].serviceId;
            		var ClientWorkstationNotes = masterAppointment.externalNotes;

					olkItem.RequiredAttendees = AppointmentUtils.GetAttendies(customerId);
					olkItem.Subject = subject;
					olkItem.Categories = AppConfig.RaptCategory != "" ? AppConfig.RaptCategory : "";
		            olkItem.Body = ClientWorkstationNotes;
					
					var recurrence = olkItem.GetRecurrencePattern();

					TimeSpan time = localRapt.EndTimestamp.ToDateTime().TimeOfDay;
					DateTime endDate = (localRapt.EndDate + " "+time).ToDateTime();

					SetRecurrenceRulePattern(recurrence, recurringAppointmentSchedule);
                	recurrence.PatternStartDate = Convert.ToDateTime(localRapt.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));
                	recurrence.StartTime = localRapt.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime();
                	recurrence.EndTime = endDate.ToString().ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime();

                	if(!isEndless)
                	{
                	  if(recurringAppointmentSchedule.recurrenceRule.Contains("WEEK") || recurringAppointmentSchedule.recurrenceRule.Contains("MONTH"))
                	  {
                	  	recurrence.PatternEndDate = endDate.ToString().ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime().AddDays(1);
                	  }
                	  else
                	  {
                	  	recurrence.PatternEndDate = endDate.ToString().ConvertClientTimeZoneNativeTimeZone(_offset).ToDateTime();
                	  }
                	}
				
					olkItem.Save();
				
					var mockAppointmentItem = olkItem.ToMockAppointmentItem();
		            mockAppointmentItem.Start = recurringAppointmentSchedule.startDate.ToDateTime(); 
		            mockAppointmentItem.End = recurringAppointmentSchedule.endDate.ToDateTime();
		            olkItem.ShutDownAllInstances();
			
					if(olkItem != null && Marshal.IsComObject(olkItem)) Marshal.ReleaseComObject(olkItem);
					if(recurrence != null && Marshal.IsComObject(recurrence)) Marshal.ReleaseComObject(recurrence);

					return mockAppointmentItem;
				}
				catch(Exception eq)
				{
					ErrorLog.LogTheError(eq); 
					return null;
				}
			}
		}

		public void SetRecurrenceRulePattern(RecurrencePattern recurrence, Repo.RecurringAppointmentSchedule recurringAppointmentSchedule)
		{
			// The rule is split on ';' and ' ', and the first part decides the layout:
			// "INTERVAL=n" puts FREQ in the second part and BYDAY or BYSETPOS after it, while
			// "FREQ=X" puts them one place earlier. For example,
			// "INTERVAL=2;FREQ=WEEKLY;BYDAY=MO,WE" gives a weekly pattern every 2 weeks on Monday
			// and Wednesday.
			// Each rule starts from no days; the mask field is shared by every call on this instance.
			loadDayofweek = 0;
			string[] recurrenceRuleArray = recurringAppointmentSchedule.recurrenceRule.Split(new char[] { ';', ' ' });
			string[] interValCount = recurrenceRuleArray[0].Split(new char[] { '=', ' ' });

			if (interValCount[0] == "INTERVAL")
			{
				// IntervelVal keeps the interval text. The interval is parsed again with
				// Convert.ToInt32 where it is used, and that throws on text that isn't a number.
				IntervelVal = interValCount[1];

				string[] freqValue = recurrenceRuleArray[1].Split(new char[] { '=', ' ' });

				// Frequencies other than DAILY, WEEKLY and MONTHLY set nothing on the pattern.
				if (freqValue[1] == "DAILY")
				{
					recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
					recurrence.Interval = Convert.ToInt32(interValCount[1]);
				}
				else if (freqValue[1] == "WEEKLY")
				{
					recurrence.RecurrenceType = OlRecurrenceType.olRecursWeekly;
					recurrence.Interval = Convert.ToInt32(interValCount[1]);

					string[] weekDay = recurrenceRuleArray[2].Split(new char[] { '=', ' ' });
					// Splitting on ',' and ' ' lets "MO, WE" work, because the empty part left by
					// the space matches no day code.
					List<string> weekDaysList = weekDay[1].Split(new char[] { ',', ' ' }).ToList();

					// Day codes are ORed into the field loadDayofweek, cleared above. Codes other
					// than SU to SA are ignored.
					for (int lcw=0;lcw<weekDaysList.Count;lcw++)
					{
						if (weekDaysList[lcw] == "SU")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olSunday;
						}
						else if (weekDaysList[lcw] == "MO")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olMonday;
						}
						else if (weekDaysList[lcw] == "TU")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olTuesday;
						}
						else if (weekDaysList[lcw] == "WE")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olWednesday;
						}
						else if (weekDaysList[lcw] == "TH")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olThursday;
						}
						else if (weekDaysList[lcw] == "FR")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olFriday;
						}
						else if (weekDaysList[lcw] == "SA")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olSaturday;
						}
					}
					// For BYDAY=MO,WE,FR the mask is 2 | 8 | 32 = 42.
					recurrence.DayOfWeekMask = loadDayofweek;
				}

				else if (freqValue[1] == "MONTHLY")
				{
                    FreqVal = freqValue[1];
					// More than two parts means BYSETPOS and BYDAY follow.
					// "INTERVAL=3;FREQ=MONTHLY" has only two parts and takes the day-of-month
					// branch below. A space after a ';' adds an empty part and shifts these
					// indices.
					if (recurrenceRuleArray.Count() > 2)
					{
					    var byPosNumber = recurrenceRuleArray[2].Split(new char[] { '=', ' ' });
					    // When the third part isn't BYSETPOS, this branch sets nothing, so the
					    // pattern keeps the type it already had.
					    if (byPosNumber[0] == "BYSETPOS")
					    {
					        var bySetPos = Convert.ToInt32(byPosNumber[1]);

					        // The BYDAY part must come directly after BYSETPOS, and its value is
					        // read as a single day code.
					        var pos = recurrenceRuleArray[3].Split(new char[] { '=', ' ' });

					        if (byPosNumber[0] == "BYSETPOS")
					        {
					            recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthNth;

					            // Positions 1 to 4 and -1 map to First through Fourth and Last,
					            // and any other number leaves Instance as it was. For example,
					            // "INTERVAL=1;FREQ=MONTHLY;BYSETPOS=2;BYDAY=TU" gives the second
					            // Tuesday of every month.
					            if (bySetPos == 1)
					            {
					                recurrence.Instance = RecurrencePatternInstance.First;
					            }
					            else if (bySetPos == 2)
					            {
					                recurrence.Instance = RecurrencePatternInstance.Second;
					            }
					            else if (bySetPos == 3)
					            {
					                recurrence.Instance = RecurrencePatternInstance.Third;
					            }
					            else if (bySetPos == 4)
					            {
					                recurrence.Instance = RecurrencePatternInstance.Fourth;
					            }
					            else if (bySetPos == -1)
					            {
					                recurrence.Instance = RecurrencePatternInstance.Last;
					            }

					            recurrence.Interval = Convert.ToInt32(interValCount[1]);

					            // loadMonthDayOfWeek takes one code only, so a value such as
					            // "TU,TH" matches no code and becomes Monday.
					            loadMonthDay = loadMonthDayOfWeek(pos[1]);

					            recurrence.DayOfWeekMask = loadMonthDay;

					        }
					    }
					   
					}
					else
					{
					    recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthly;
					    recurrence.Interval = Convert.ToInt32(interValCount[1]);

					    // The day of the month comes from the schedule's startDate, so a start on
					    // the 15th gives DayOfMonth 15.
					    int dayOfMonth = Convert.ToDateTime(recurringAppointmentSchedule.startDate).Day;
					    recurrence.DayOfMonth = dayOfMonth;
					}
				}


			}
			else if (interValCount[0] == "FREQ")
			{
				 // In the FREQ-first layout no INTERVAL part is read, and every branch below
				 // writes an interval of 1.
				 FreqVal = interValCount[1];

				if (interValCount[1] == "DAILY")
				{
					recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
					recurrence.Interval = 1;
				}
				else if (interValCount[1] == "WEEKLY")
				{
					recurrence.RecurrenceType = OlRecurrenceType.olRecursWeekly;
					recurrence.Interval = 1;

					string[] weekDay = recurrenceRuleArray[1].Split(new char[] { '=', ' ' });
					List<string> weekDaysList = weekDay[1].Split(new char[] { ',', ' ' }).ToList();

					// Day codes are ORed into the field loadDayofweek, cleared above.
					for ( var lcw=0;lcw<weekDaysList.Count;lcw++)
					{
						if (weekDaysList[lcw] == "SU")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olSunday;
						}
						else if (weekDaysList[lcw] == "MO")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olMonday;
						}
						else if (weekDaysList[lcw] == "TU")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olTuesday;
						}
						else if (weekDaysList[lcw] == "WE")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olWednesday;
						}
						else if (weekDaysList[lcw] == "TH")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olThursday;
						}
						else if (weekDaysList[lcw] == "FR")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olFriday;
						}
						else if (weekDaysList[lcw] == "SA")
						{
							loadDayofweek = loadDayofweek | OlDaysOfWeek.olSaturday;
						}
					}
					recurrence.DayOfWeekMask = loadDayofweek;
				}
				else if (interValCount[1] == "MONTHLY")
				{
					// "FREQ=MONTHLY" followed by more parts looks for BYSETPOS at index 1.
					// "FREQ=MONTHLY" on its own recurs on the start date's day each month.
					if (recurrenceRuleArray.Count() > 1)
					{
						var byPosNumber = recurrenceRuleArray[1].Split(new char[] { '=', ' ' });
						if (byPosNumber[0] == "BYSETPOS")
						{
							var bySetPos = Convert.ToInt32(byPosNumber[1]);

							var pos = recurrenceRuleArray[2].Split(new char[] { '=', ' ' });

							if (byPosNumber[0] == "BYSETPOS")
							{
								recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthNth;

								if (bySetPos == 1)
								{
									recurrence.Instance = RecurrencePatternInstance.First;
								}
								else if (bySetPos == 2)
								{
									recurrence.Instance = RecurrencePatternInstance.Second;
								}
								else if (bySetPos == 3)
								{
									recurrence.Instance = RecurrencePatternInstance.Third;
								}
								else if (bySetPos == 4)
								{
									recurrence.Instance = RecurrencePatternInstance.Fourth;
								}
								else if (bySetPos == -1)
								{
									recurrence.Instance = RecurrencePatternInstance.Last;
								}

								recurrence.Interval = 1;

								 loadMonthDay = loadMonthDayOfWeek(pos[1]);
								

								recurrence.DayOfWeekMask = loadMonthDay;

							}
						}
					}
					else
					{
						recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthly;
						recurrence.Interval = 1;

						int dayOfMonth = Convert.ToDateTime(recurringAppointmentSchedule.startDate).Day;
						recurrence.DayOfMonth = dayOfMonth;
					}
				}
			}
		}

		/// <summary>
		/// Returns a mock of a new, unsaved appointment that has only its attendees set from the
		/// given id. Nothing is written to the calendar.
		/// </summary>
		public MockAppointmentItem GetRecurrencePattrun(int clientIdval)
       {
		            var olkItem = Globals.ThisAddin.Application.CreateItem(OlItemType.olAppointmentItem) as AppointmentItem;
		            if (olkItem != null) olkItem.RequiredAttendees = AppointmentUtils.GetAttendies(clientIdval);
		            return olkItem.ToMockAppointmentItem();
        }
        
        /// <summary>
        /// Creates a series master in the configured calendar from an API recurring item, moving a
        /// past start to today and cutting a far end back to the sync range. The series always gets
        /// an end date. Returns a mock, or null after logging any failure.
        /// </summary>
        public MockAppointmentItem AddRecMasterToOutlook(RecurringMasterDto.Item noPresentRapts, bool isEndLess)
        {
       		var appointmentServiceStartTimeStamp=String.Empty;
            var selectedLocalTimeZone=String.Empty;

            try
           {
           	    // GetDateTimeRangeToSync runs first so that RecurringDateRange holds the current
           	    // range before it is read.
           	    SessionState.GetDateTimeRangeToSync();
           		var primaryDateRange = SessionState.RecurringDateRange;
           		
           		var _offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(noPresentRapts.clientId);
				var calendarName = AppConfig.CalendarName;
				
				MAPIFolder primaryCalendar;
				if(calendarName == "Calendar")
				{
				   primaryCalendar = Globals.ThisAddin.Application.ActiveExplorer().Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
				}
				else
				{
				   primaryCalendar = Globals.ThisAddin.Application.ActiveExplorer().Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Folders[calendarName];
				} 
				
               var olkItem = primaryCalendar.Items.Add(OlItemType.olAppointmentItem) as AppointmentItem;
                if (olkItem == null) return null;

               olkItem.RequiredAttendees = AppointmentUtils.GetAttendies(noPresentRapts.customerId);

	           	int serviceId = Convert.ToInt32(noPresentRapts.masterAppointment.appointmentService[0].serviceId);
	            List<RecurringMasterDto.AppointmentServiceAddon> addonStrings = noPresentRapts.masterAppointment.appointmentService[0].appointmentServiceAddon;
	              var serviceName=string.Empty;

	           	string roomName = string.Empty;
	           	// GetSubjectdata appends to subjectData, so it starts empty for this master.
	           	subjectData = null;
	            // The room prefix here is "<room> |", which subjectData carries into
	            // GetSubjectdata.
	            if(noPresentRapts.masterAppointment.appointmentService[0].appointmentServiceRoom.Count() > 0)
	            {
	   				int roomId= Convert.ToInt32(noPresentRapts.masterAppointment.appointmentService[0].appointmentServiceRoom[0].roomId);
	   				var rooomdetails = DbRepositories.Db.Tables.TrackedRooms.GetRoomById(roomId);
	                roomName = rooomdetails.FirstOrDefault().DisplayName;	
					subjectData = subjectData+roomName+" |";
				}
	            
	            var addonDetails = noPresentRapts.masterAppointment.appointmentService[0].appointmentServiceAddon;
            	addonIds = new List<int>();
            	foreach(var addons in addonDetails)
            	{
            		addonIds.Add(Convert.ToInt32(addons.serviceId));
            	}   	             
	                           
                var subject = GetSubjectdata(noPresentRapts.clientId, noPresentRapts.customerId, Convert.ToInt32(noPresentRapts.masterAppointment.appointmentService[0].serviceId),addonIds);
	            
                olkItem.Subject = subject;
				olkItem.Categories = AppConfig.RaptCategory != "" ? AppConfig.RaptCategory : "";
                var recurrence = olkItem.GetRecurrencePattern();
              
                // The RecurringMasterDto.Item overload of SetRecurrenceDates parses the schedule's
                // rule into the type, interval and days before the dates are set.
                SetRecurrenceDates(recurrence, noPresentRapts);
                recurrence.NoEndDate = false;
                  
                // A master that starts now or later keeps its own start. A past master keeps its
                // time of day, for example 09:00, with StartTime on today's date and
                // PatternStartDate on the first day of RecurringDateRange.
                if(noPresentRapts.masterAppointment.startTimeStamp.ToDateTime() >= DateTime.Now)
                {
                  recurrence.StartTime = Convert.ToDateTime(noPresentRapts.masterAppointment.startTimeStamp);
                  recurrence.PatternStartDate = Convert.ToDateTime(noPresentRapts.masterAppointment.startTimeStamp);
                }
                else
                {
					var time1 = Convert.ToDateTime(noPresentRapts.masterAppointment.startTimeStamp).TimeOfDay;
                  recurrence.StartTime = Convert.ToDateTime(DateTime.Now.ToApiDateString()+" "+time1);
                  recurrence.PatternStartDate = Convert.ToDateTime(primaryDateRange.Item1.ToApiDateString()+" "+time1);
                }
                // The limit is the first space-separated token of LimitNumberOfDays, so "30 days"
                // gives 30. A master ending later than that many days from now is cut back to the
                // last day of RecurringDateRange at the service's end time of day. Otherwise the
                // master's own end is used.
                if(noPresentRapts.masterAppointment.endTimeStamp.ToDateTime() > DateTime.Now.AddDays(IntegerExtensions.ToInt32(SessionState.AppConfig.LimitNumberOfDays.Split( ' ' )[0])))
                {
                  var time2 = noPresentRapts.masterAppointment.appointmentService[0].endTimestamp.TimeOfDay;
                  recurrence.PatternEndDate = Convert.ToDateTime(primaryDateRange.Item2.ToApiDateString()+" "+time2);
                  recurrence.EndTime = Convert.ToDateTime(primaryDateRange.Item2.ToApiDateString()+" "+time2);
                }
                else
                {
                  recurrence.EndTime = Convert.ToDateTime(noPresentRapts.masterAppointment.endTimeStamp);
                  recurrence.PatternEndDate = Convert.ToDateTime(noPresentRapts.masterAppointment.endTimeStamp);
				}
                
                recurrence.ShutDownAllInstances();
               	SessionState.PreventOutlookEventsPropagation();
               
                olkItem.Save();

                // The mock keeps the master's own start and end even when the pattern was moved or
                // cut back.
                var mockAppointmentItem = olkItem.ToMockAppointmentItem();
                mockAppointmentItem.Start = Convert.ToDateTime(noPresentRapts.masterAppointment.startTimeStamp);
                mockAppointmentItem.End = Convert.ToDateTime(noPresentRapts.masterAppointment.endTimeStamp);
                olkItem.ShutDownAllInstances();                
                
				if(olkItem != null && Marshal.IsComObject(olkItem)) Marshal.ReleaseComObject(olkItem);
				if(recurrence != null && Marshal.IsComObject(recurrence)) Marshal.ReleaseComObject(recurrence);
				
               	SessionState.AllowOutlookEventsPropagation();
               
                return mockAppointmentItem;
			}
			catch ( Exception ex )
			{
				ErrorLog.LogTheError(ex);
				return null;
			}
        }
          
        public RecurringMasterDto AddRecMasterToOutlook(RecurringMasterDto raptMasterList, bool isEndLess)
        {
        		return null;
        }

		/// <summary>
		/// Example of the monthly path: "FREQ=MONTHLY;BYSETPOS=-1;BYDAY=FR" splits into three
		/// parts, BYSETPOS -1 selects Last, and "FR" gives olFriday, so the series falls on the
		/// last Friday of every month.
		/// </summary>
		private void SetRecurrenceDates(RecurrencePattern recurrence, RecurringAppointmentDto apItem)
		{
		    // The rule is split on ';' and ' ', and the first part decides the layout:
		    // "INTERVAL=n" puts FREQ in the second part and BYDAY or BYSETPOS after it, while
		    // "FREQ=X" puts them one place earlier. A rule that starts with neither leaves the
		    // pattern untouched.
		    // Each rule starts from no days; the mask field is shared by every call on this instance.
		    loadDayofweek = 0;
		    string[] recurrenceRuleArray = apItem.RecurrenceRule.Split(new char[] { ';', ' ' });
		    string[] interValCount = recurrenceRuleArray[0].Split(new char[] { '=', ' ' });

		    if (interValCount[0] == "INTERVAL")
		    {
		        IntervelVal = interValCount[1];
		        string[] freqValue = recurrenceRuleArray[1].Split(new char[] { '=', ' ' });

		        if (freqValue[1] == "DAILY")
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
		            recurrence.Interval = Convert.ToInt32(interValCount[1]);
		        }
		        else if (freqValue[1] == "WEEKLY")
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursWeekly;
		            recurrence.Interval = Convert.ToInt32(interValCount[1]);

		            string[] ByDay = recurrenceRuleArray[0].Split(new char[] { '=', ' ' });
		            string[] weekDay = recurrenceRuleArray[2].Split(new char[] { '=', ' ' });
		            List<string> weekDaysList = weekDay[1].Split(new char[] { ',', ' ' }).ToList();

		            // Day codes are ORed into the field loadDayofweek, cleared above.
		            for (int lcw = 0; lcw < weekDaysList.Count; lcw++)
		            {
		                if (weekDaysList[lcw] == "SU")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olSunday;
		                }
		                else if (weekDaysList[lcw] == "MO")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olMonday;
		                }
		                else if (weekDaysList[lcw] == "TU")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olTuesday;
		                }
		                else if (weekDaysList[lcw] == "WE")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olWednesday;
		                }
		                else if (weekDaysList[lcw] == "TH")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olThursday;
		                }
		                else if (weekDaysList[lcw] == "FR")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olFriday;
		                }
		                else if (weekDaysList[lcw] == "SA")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olSaturday;
		                }
		            }
		            recurrence.DayOfWeekMask = loadDayofweek;
		        }

		        else if (freqValue[1] == "MONTHLY")
		        {
		            FreqVal = freqValue[1];
		            // "INTERVAL=2;FREQ=MONTHLY;BYSETPOS=-1;BYDAY=FR" splits into four parts and
		            // gives the last Friday every two months.
		            if (recurrenceRuleArray.Count() > 2)
		            {
		                var byPosNumber = recurrenceRuleArray[2].Split(new char[] { '=', ' ' });
		                if (byPosNumber[0] == "BYSETPOS")
		                {
		                    var bySetPos = Convert.ToInt32(byPosNumber[1]);

		                    var pos = recurrenceRuleArray[3].Split(new char[] { '=', ' ' });

		                    if (byPosNumber[0] == "BYSETPOS")
		                    {
		                        recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthNth;

		                        if (bySetPos == 1)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.First;
		                        }
		                        else if (bySetPos == 2)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Second;
		                        }
		                        else if (bySetPos == 3)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Third;
		                        }
		                        else if (bySetPos == 4)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Fourth;
		                        }
		                        else if (bySetPos == -1)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Last;
		                        }

		                        recurrence.Interval = Convert.ToInt32(interValCount[1]);

		                        loadMonthDay = loadMonthDayOfWeek(pos[1]);

		                        recurrence.DayOfWeekMask = loadMonthDay;

		                    }
		                }

		            }
		            else
		            {
		                recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthly;
		                recurrence.Interval = Convert.ToInt32(interValCount[1]);

		                // Here the day of the month comes from StartTimestamp, so a start on the
		                // 15th gives DayOfMonth 15.
		                int dayOfMonth = Convert.ToDateTime(apItem.StartTimestamp).Day;
		                recurrence.DayOfMonth = dayOfMonth;
		            }
		        }


		    }
		    else if (interValCount[0] == "FREQ")
		    {
		        FreqVal = interValCount[1];

		        if (interValCount[1] == "DAILY")
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
		            recurrence.Interval = 1;
		        }
		        else if (interValCount[1] == "WEEKLY")
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursWeekly;
		            recurrence.Interval = 1;

		            string[] ByDay = recurrenceRuleArray[0].Split(new char[] { '=', ' ' });
		            string[] weekDay = recurrenceRuleArray[1].Split(new char[] { '=', ' ' });
		            List<string> weekDaysList = weekDay[1].Split(new char[] { ',', ' ' }).ToList();

		            // OR-ing SU and SA gives 1 | 64 = 65, a weekend-only mask.
		            for (int lcw = 0; lcw < weekDaysList.Count; lcw++)
		            {
		                if (weekDaysList[lcw] == "SU")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olSunday;
		                }
		                else if (weekDaysList[lcw] == "MO")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olMonday;
		                }
		                else if (weekDaysList[lcw] == "TU")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olTuesday;
		                }
		                else if (weekDaysList[lcw] == "WE")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olWednesday;
		                }
		                else if (weekDaysList[lcw] == "TH")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olThursday;
		                }
		                else if (weekDaysList[lcw] == "FR")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olFriday;
		                }
		                else if (weekDaysList[lcw] == "SA")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olSaturday;
		                }
		            }
		            recurrence.DayOfWeekMask = loadDayofweek;
		        }
		        else if (interValCount[1] == "MONTHLY")
		        {
		            // "FREQ=MONTHLY;BYSETPOS=1;BYDAY=MO" gives the first Monday of every month,
		            // while "FREQ=MONTHLY" alone uses the start timestamp's day.
		            if (recurrenceRuleArray.Count() > 1)
		            {
		                var byPosNumber = recurrenceRuleArray[1].Split(new char[] { '=', ' ' });
		                if (byPosNumber[0] == "BYSETPOS")
		                {
		                    var bySetPos = Convert.ToInt32(byPosNumber[1]);

		                    var pos = recurrenceRuleArray[2].Split(new char[] { '=', ' ' });

		                    if (byPosNumber[0] == "BYSETPOS")
		                    {
		                        recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthNth;

		                        if (bySetPos == 1)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.First;
		                        }
		                        else if (bySetPos == 2)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Second;
		                        }
		                        else if (bySetPos == 3)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Third;
		                        }
		                        else if (bySetPos == 4)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Fourth;
		                        }
		                        else if (bySetPos == -1)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Last;
		                        }

		                        recurrence.Interval = 1;

		                        loadMonthDay = loadMonthDayOfWeek(pos[1]);


		                        recurrence.DayOfWeekMask = loadMonthDay;

		                    }
		                }
		            }
		            else
		            {
		                recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthly;
		                recurrence.Interval = 1;

		                int dayOfMonth = Convert.ToDateTime(apItem.StartTimestamp).Day;
		                recurrence.DayOfMonth = dayOfMonth;
		            }
		        }
		    }
		}


		/// <summary>
		/// Updates an existing series master from API details without parsing the rule, so only
		/// dates and times change and the type, interval and days stay as Outlook holds them.
		/// Returns null if the item isn't found. On a failure the error is logged and a plain Save
		/// is tried, which returns a mock with the first service's start and end, or null if that
		/// Save fails too.
		/// </summary>
		public MockAppointmentItem UpdateRaptMaster(Repo.Details Raptdetails,string entryId, bool isEndless = false)
       {      
            var olkItem = Outlook.Services.Appointments.GetItem(entryId);
			if ( olkItem == null ) return null;
			
			try
			{
		        olkItem.RequiredAttendees = AppointmentUtils.GetAttendies(Raptdetails.customerId);
				olkItem.Subject = AppointmentUtils.GetSubject(Raptdetails.customerId, Convert.ToInt32(Raptdetails.masterAppointment.appointmentService[0].serviceId));
				olkItem.Categories = AppConfig.RaptCategory != "" ? AppConfig.RaptCategory : "";
				olkItem.Body = Raptdetails.masterAppointment.externalNotes;
				
				var recurrence = olkItem.GetRecurrencePattern();

				recurrence.PatternStartDate = Convert.ToDateTime(Raptdetails.recurringAppointmentSchedule.startDate);
				// StartTime and EndTime come from the first service's timestamps, while the
				// pattern dates come from the schedule.
				recurrence.StartTime = Raptdetails.masterAppointment.appointmentService[0].startTimestamp;
				recurrence.EndTime	= Raptdetails.masterAppointment.appointmentService[0].endTimestamp;

				if(isEndless==false)
				{

					recurrence.PatternEndDate = Convert.ToDateTime(Raptdetails.recurringAppointmentSchedule.endDate);
				}


				recurrence.ShutDownAllInstances();

				SessionState.PreventOutlookEventsPropagation();

		
				olkItem.Save();

				// Events are allowed again right after Save, before the mock is built.
				SessionState.AllowOutlookEventsPropagation();
				recurrence.ShutDownAllInstances();
				var mockAppointmentItem = olkItem.ToMockAppointmentItem();
                mockAppointmentItem.Start = Raptdetails.recurringAppointmentSchedule.startDate.ToDateTime();
                mockAppointmentItem.End = Raptdetails.recurringAppointmentSchedule.endDate.ToDateTime();
                olkItem.ShutDownAllInstances();

				return mockAppointmentItem;
			}
			catch ( Exception ex )
			{
				ErrorLog.LogTheError(ex);
				
				try 
				{
				
					// The fallback saves whatever fields were set before the failure.
					olkItem.Save();
					var mockAppointmentItem = olkItem.ToMockAppointmentItem();
                mockAppointmentItem.Start = Raptdetails.masterAppointment.appointmentService[0].startTimestamp;
                mockAppointmentItem.End = Raptdetails.masterAppointment.appointmentService[0].endTimestamp;
                olkItem.ShutDownAllInstances();

				return mockAppointmentItem;
				}
				
				catch(Exception eq)
				{
					ErrorLog.LogTheError(eq);
				}
				return null;
			}
		}

		/// <summary>
		/// Maps the start timestamp's weekday to its single flag. The final Monday return is
		/// reached only when the weekday number falls outside the Sunday to Saturday cases.
		/// </summary>
		private OlDaysOfWeek SetDayToRecur(RecurringAppointmentDto apItem)
		{
			switch (apItem.StartTimestamp.ToDateTime().DayOfWeek.ToInt32())
			{
				case (int)DayOfWeek.Sunday:
					return OlDaysOfWeek.olSunday;
				case (int)DayOfWeek.Monday:
					return OlDaysOfWeek.olMonday;
				case (int)DayOfWeek.Tuesday:
					return OlDaysOfWeek.olTuesday;
				case (int)DayOfWeek.Wednesday:
					return OlDaysOfWeek.olWednesday;
				case (int)DayOfWeek.Thursday:
					return OlDaysOfWeek.olThursday;
				case (int)DayOfWeek.Friday:
					return OlDaysOfWeek.olFriday;
				case (int)DayOfWeek.Saturday:
					return OlDaysOfWeek.olSaturday;
			}
			return OlDaysOfWeek.olMonday;
		}
		
		/// <summary>
		/// Applies the DTO's RecurAt choice to the pattern. Strings that match no case leave the
		/// pattern as it is, and exceptions are logged and swallowed.
		/// </summary>
		private void SetDaysMask(RecurrencePattern recurrence, RecurringAppointmentDto apItem)
       {
       		try
       		{   
	            switch (apItem.RecurAt)
	            {
	                case "Daily":
	                {
	                    // A nonzero NumberInGroup gives a daily series with RecurOn as its
	                    // interval. Zero leaves the type alone and sets the full seven-day mask,
	                    // 127.
	                    if(apItem.NumberInGroup!=0)
	                    {
	                     recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
			             recurrence.Interval = Convert.ToInt32(apItem.RecurOn);
	                    }
	                    else
	                    {
	                   recurrence.DayOfWeekMask =	OlDaysOfWeek.olMonday |
			            								OlDaysOfWeek.olTuesday |
			            								OlDaysOfWeek.olWednesday |
			            								OlDaysOfWeek.olThursday |
			            								OlDaysOfWeek.olFriday |
			            								OlDaysOfWeek.olSaturday |
			            								OlDaysOfWeek.olSunday;		
	                    }
	                    break;
	                }

	                case "Weekly":
	                {
	                    // Weekly uses the start's own weekday, so a start on a Thursday gives
	                    // olThursday, 16.
	                    var dayToSet = SetDayToRecur(apItem);
	                    recurrence.DayOfWeekMask = dayToSet;
	                    break;
	                }
	                case "month":
	                {
	                	recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthly;
	                    
	                    var dayToSet = apItem.StartTimestamp.ToDateTime().Day;
	                    
	                    // An interval of 1 is not written, so the pattern keeps its current
	                    // interval in that case.
	                    if (apItem.RecurAtObject.Number != 1)
	                    {
	                        recurrence.Interval = apItem.RecurAtObject.Number;
	                    }
	                    recurrence.DayOfMonth = dayToSet;
	                    break;
	                }

	                case "year":
	                {
	                    // Yearly series recur on the start timestamp's day and month.
	                    recurrence.RecurrenceType = OlRecurrenceType.olRecursYearly;

	                    var month = apItem.StartTimestamp.ToDateTime().Month;
	                    recurrence.DayOfMonth = apItem.StartTimestamp.ToDateTime().Day;
	                    recurrence.MonthOfYear = month;
	                    break;
	                }
	                
	                case "mon,wed,fri":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olWednesday |
	                        OlDaysOfWeek.olMonday |
	                        OlDaysOfWeek.olFriday;
	                    break;
	                }
	                case "mon,tue":
	                {
	                	recurrence.DayOfWeekMask =
	                				OlDaysOfWeek.olMonday |
	                				OlDaysOfWeek.olTuesday;
	                    break;
	                }
	                case "mon,wed":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olMonday |
	                        OlDaysOfWeek.olWednesday;
	                    break;
	                }
	                case "mon,thu":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olMonday |
	                        OlDaysOfWeek.olThursday;
	                    break;
	                }
	                case "tue,thu":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olThursday;
	                    break;
	                }
	                case "tue,fri":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olFriday;
	                    break;
	                }
	                case "tue,wed":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olWednesday;
	                    break;
	                }
	                case "tue,thu,sat":
	                {
	                    recurrence.DayOfWeekMask =
	                    	OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olThursday |
	                        OlDaysOfWeek.olSaturday;
	                    break;
	                }
	                case "tue,thu,sun":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olThursday |
	                        OlDaysOfWeek.olSunday;
	                    break;
	                }
	                case "wed,fri":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olWednesday |
	                        OlDaysOfWeek.olFriday;
	                    break;
	                }
	                case "mon,tue,wed,thu,fri":
	                {
	                    recurrence.DayOfWeekMask =
	                        OlDaysOfWeek.olMonday |
	                        OlDaysOfWeek.olTuesday |
	                        OlDaysOfWeek.olWednesday |
	                        OlDaysOfWeek.olThursday |
	                        OlDaysOfWeek.olFriday;
	                    break;
	                }
	                case "sun":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olSunday;
	                    break;
	                }
	                case "mon":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olMonday;
	                    break;
	                }
	                case "tue":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olTuesday;
	                    break;
	                }
	                case "wed":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olWednesday;
	                    break;
	                }
	                case "thu":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olThursday;
	                    break;
	                }
	                case "fri":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olFriday;
	                    break;
	                }
	                case "sat":
	                {
	                    recurrence.DayOfWeekMask = OlDaysOfWeek.olSaturday;
	                    break;
	                }
	            }
            }
       		catch(Exception ex)
       		{
       			ErrorLog.LogTheError(ex);	
       		}
        }
        
        /// <summary>
        /// Each occurrence found at a detail's start gets a text user property "BelraVio" holding
        /// the PropertyId from the local table. Details with no row there are skipped, and a
        /// failure on one occurrence is logged without stopping the rest.
        /// </summary>
        public void UpdateMatchAppointments(IEnumerable<RaptDetail> raptSeries, AppointmentItem olkItem)
        {
            var recurrencePattern = olkItem.GetRecurrencePattern();
            
            foreach (var raptDetail in raptSeries)
            {
                // GetOccurrence needs an occurrence that starts exactly at this time. A mismatch
                // throws, and that detail is logged and skipped.
                var occurrenceDate = raptDetail.Start.ToDateTime();

                var apAppointment = DbRepositories.Db.Tables.RaptDetail.GetItem(raptDetail.APId);
                
                if (apAppointment == null) continue;
                
                try
                {
                    var ap1 = recurrencePattern.GetOccurrence(occurrenceDate);
                    // The third argument, true, also adds the property to the folder's fields.
                    // Type.Missing leaves the display format at its default.
                    ap1.ItemProperties.Add("BelraVio", OlUserPropertyType.olText, true, Type.Missing);
                    ap1.ItemProperties["BelraVio"].Value = apAppointment.PropertyId;
                    ap1.Save();
                }
                catch (Exception ex)
                {
                    EventLogger.Error("Error rematching appointment.", ex);
                    continue;
                }                
            }
        }
        
        /// <summary>
        /// Creates and saves a series from an ApRaptMasterDto and returns the live AppointmentItem,
        /// which the caller then holds, or null after logging a failure. The subject is
        /// "&lt;customer&gt; - &lt;service title&gt;", and the category comes from
        /// AppointmentCategory, not RaptCategory.
        /// </summary>
        public AppointmentItem Add(IEnumerable<RecurringMasterDto.Item> raptMasterList, ApRaptMasterDto raptMaster)
        {
            try
            {
                var olkItem = (AppointmentItem)Globals.ThisAddin.Application.CreateItem(OlItemType.olAppointmentItem);

                olkItem.RequiredAttendees = SessionState.Customers.First(s => s.Id == raptMaster.CustomerId).CustomerDetails.Email;
                olkItem.Subject = $"{SessionState.Customers.First(s => s.Id == raptMaster.CustomerId).CustomerDetails.FullName} - {SessionState.Services.First(s => s.id == raptMaster.ServiceId).title}";
				olkItem.Categories = AppConfig.AppointmentCategory != "" ? AppConfig.AppointmentCategory : "";
                // An empty "BelraVio" text property is added at creation, so later writes such as
                // UpdateMatchAppointments find it already defined.
                olkItem.ItemProperties.Add("BelraVio", OlUserPropertyType.olText, true, Type.Missing);

                var recurrence = olkItem.GetRecurrencePattern();
                recurrence.RecurrenceType = GetRecurrenceType(raptMaster);
                recurrence.PatternStartDate = raptMaster.StartTimeStamp.ToDateTime();
                recurrence.StartTime = raptMaster.StartTimeStamp.ToDateTime();
                recurrence.EndTime = raptMaster.EndTimeStamp.ToDateTime();
                // PatternEndDate is the end timestamp, so the series runs from the start date
                // through the end date.
                recurrence.PatternEndDate = raptMaster.EndTimeStamp.ToDateTime(); 

                olkItem.Save();
                
                return olkItem;
            }
            catch ( Exception ex )
            {
                EventLogger.Error("Error creating Outlook recurring appointment.", ex);
                return null;
            }
        }

        private OlRecurrenceType GetRecurrenceType(ApRaptMasterDto raptMaster)
        {
            if (raptMaster.Every == EveryTypes.Every && raptMaster.EveryOn == EveryOnTypes.Day)
            {
                return OlRecurrenceType.olRecursDaily;
            }
            return OlRecurrenceType.olRecursDaily;
        }

        /// <summary>
        /// Finds occurrences of olkItem's series in the default calendar from 30 days before today
        /// up to 210 days after it, matched by subject, recurrence flag and time window.
        /// </summary>
        public IEnumerable<AppointmentItem> GetSeries(AppointmentItem olkItem)
        {
            // At most 180 occurrences are taken, and they are counted before the EntryID filter is
            // applied.
            const int numberOfRaptInstances = 180;

            var defaultFolder = Globals.ThisAddin.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);

            var startTime = DateTime.Now.AddDays(-30);
            var endTime = DateTime.Now.AddDays(210);

            var newStartOfCurrentDay = new DateTime(startTime.Year, startTime.Month, startTime.Day, 0, 0, 0);
            var newEndOfCurrentDay = new DateTime(endTime.Year, endTime.Month, endTime.Day, 23, 59, 59);

            var items = defaultFolder.Items;
            // Sorts on [Start] ascending, since false means not descending, and then
            // IncludeRecurrences expands each series into its occurrences.
            items.Sort("[Start]", false);
            items.IncludeRecurrences = true;

            Items restrictItems = null;
            // Series are found by exact subject (a quote in it doubled, as the filter reads it)
            // and then kept only where the EntryID equals the master's.
            restrictItems = items.Restrict(string.Format("[Subject] = '{0}' AND ([IsRecurring] = True) AND ([Start] >= '{1:g}') AND ([End] <= '{2:g}')", olkItem.Subject.Replace("'", "''"), newStartOfCurrentDay, newEndOfCurrentDay));
            // Take and Where are deferred, so the Restrict results are read only when the caller
            // enumerates them, and olkItem and the items collection must still be usable at that
            // point.
            var series = restrictItems.Cast<AppointmentItem>().Take(numberOfRaptInstances).Where(a => a.EntryID == olkItem.EntryID);

            return series;
        }

        /// <summary>
        /// Pairs each API detail with the Outlook occurrence at its StartTimestamp on the series
        /// with the mock's EntryId. It returns one RaptDetail for each success, or null when the
        /// master isn't found. Each row takes Body, Subject, Start and End from Outlook and every
        /// id from the API detail.
        /// </summary>
        public IEnumerable<RaptDetail> MatchAppointments(IList<AppointmentRecurrentDto> raptSeries, MockAppointmentItem mockOlkItem)
        {
	         var outlookaApp = Outlook.Services.Appointments.GetItem(mockOlkItem.EntryId);
            if (outlookaApp != null)
            {
                var olkRecur = outlookaApp.GetRecurrencePattern();
		            // ShutDownAllInstances is called on the master once its pattern is held, and
		            // only the pattern is used after this.
		            outlookaApp.ShutDownAllInstances();
                
                var localOccurrences = new List<RaptDetail>();
                var cnt = 0;
                foreach (var item in raptSeries)
                {
                    var occStartTime = item.StartTimestamp.ToDateTime();
                    var propertyId = item.Id;
                    
                    try{
                    
                    	var occurence = olkRecur.GetOccurrence(occStartTime);

                        // Services keeps only the first service id. An empty list throws, and like
                        // a missing occurrence it is logged and that detail skipped.
                        var localOccurrence = new RaptDetail()
                        {
                            RaptMasterEntryId = mockOlkItem.EntryId,
                            PropertyId = propertyId,
                            Body = occurence.Body,
                            Subject = occurence.Subject,
                            Start = occurence.Start.ToApiDateTimeString(),
                            End = occurence.End.ToApiDateTimeString(),
                            APId = item.Id,
                            ClientId = item.ClientId,
                            ClientMasterId = item.ClientMasterId,
                            CustomerId = item.CustomerId,
                            EmployeeId = item.EmployeeId,
                            NumberInGroup = item.NumberInGroup,
                            RecurringId = item.RecurringId,
                            Services = item.Services.Select(y => y.id).First(),
                            StatusId = item.StatusId,
                            ObjectType = RecurringObjectTypes.Appointment,
                        };
                        occurence.ShutDownAllInstances();
                        localOccurrences.Add(localOccurrence);
                        
                    	}catch (Exception ex) {
            				ErrorLog.LogTheError(ex);
            				if (ex.Message.Contains("instance no longer exists"))
            				{
                              ErrorLog.LogTheError(ex);
            				}
        				}
			                finally
			                {
			                    // cnt also counts failed details, so 180 attempts end the loop
			                    // even when fewer rows were built.
			                    cnt++;
			                }
                    if (cnt == 180)
                    {
                        break;
                    }                    
                }
				// Setting these locals to null drops the references; no COM release is made here.
				olkRecur = null;
				outlookaApp = null;
                return localOccurrences;
            }

            return null;
        }

        public IEnumerable<RaptDetail> BetaMatchAppointments(IList<AppointmentRecurrentDto> raptSeries, MockAppointmentItem mockOlkItem)
        {
            var localOccurrences = new List<RaptDetail>();


            foreach (var item in raptSeries)
            {
                var occStartTime = item.StartTimestamp.ToDateTime();
                var propertyId = item.Id;
            	
        List<AppointmentItem> list = Outlook.Services.Appointments.GetRecurringAppointmentsInRange(mockOlkItem.Start, mockOlkItem.End).ToList();
           

            var amendListCnt = list.Count;
            for (var i = 0; i < amendListCnt; i++)
            {
                AppointmentItem th = list[i];
                th = null;
            }

            
                    return localOccurrences;
                    }

            return null;
        }

        /// <summary>
        /// Each matched occurrence is recorded with its own Body and Subject.
        /// </summary>
        public IEnumerable<RaptDetail> MatchAppointments(IEnumerable<AppointmentRecurrentDto> raptSeries, string mockOlkItem)
        {
            var outlookaApp = Outlook.Services.Appointments.GetItem(mockOlkItem);
            if (outlookaApp != null)
            {
                var olkRecur = outlookaApp.GetRecurrencePattern();
                // The master is shut down once the pattern is held, and occurrences are then
                // reached through the pattern alone.
                outlookaApp.ShutDownAllInstances();

                var localOccurrences = new List<RaptDetail>();
                var cnt = 0;

                foreach (var item in raptSeries)
                {
                    var occStartTime = item.StartTimestamp.ToDateTime();
                    var propertyId = item.Id;
                    
                    try
                    {
                        var occurence = olkRecur.GetOccurrence(occStartTime);
                        
                        var localOccurrence = new RaptDetail()
                        {
                            RaptMasterEntryId = mockOlkItem,
                            PropertyId = propertyId,
                            Body = occurence.Body,
                            Subject = occurence.Subject,
                            Start = occurence.Start.ToApiDateTimeString(),
                            End = occurence.End.ToApiDateTimeString(), 
                            APId = item.Id, 
                            ClientId = item.ClientId,
                            ClientMasterId = item.ClientMasterId,
                            CustomerId = item.CustomerId,
                            EmployeeId = item.EmployeeId,
                            NumberInGroup = item.NumberInGroup,
                            RecurringId = item.RecurringId,
                            Services = item.Services.Select(y => y.id).First(),
                            StatusId = item.StatusId,
                            ObjectType = RecurringObjectTypes.Appointment,
                        };
						occurence.ShutDownAllInstances();
                        localOccurrences.Add(localOccurrence);
                    }
                    catch ( Exception ex )
                    {
                        EventLogger.Error("Error rematching rapt deail", ex);
                    }
                    finally
                    {
                        // Each attempt, successful or not, counts toward the limit of 180.
                        cnt++;
                    }
					                    
                    if (cnt == 180)
                    {
                        break;
                    }
                }
                // The pattern is shut down after the last detail has been tried.
                olkRecur.ShutDownAllInstances();
                return localOccurrences;
            }

            return null;
        }

		public IList<MockAppointmentItem> GetMockAppointmentsInRange(string entryId)
       {
           var defaultFolder = Globals.ThisAddin.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar) as Folder;

           // Outlook's Restrict does not take [EntryID], so the items are matched on it as they
           // are read. The result is null when nothing matches or when an error occurs.
           Items items;
           List<AppointmentItem> calItems;

           try
           {
                items = defaultFolder.Items;
                items.IncludeRecurrences = true;
                
                // Sorting by [EntryID] sets the read order, and OfType below still walks the whole
                // folder.
                items.Sort("[EntryID]");
                
				calItems = items.OfType<AppointmentItem>().Where(x => x.EntryID == entryId).ToList();
				
				// The Items collection is shut down once calItems holds the matched items and
				// before any of them is converted to a mock.
				items.ShutDownAllInstances();
				
				if (!calItems.Any()) return null;

                var mockAppts = calItems.Select(x => x.ToMockAppointmentItem()).ToList();

                calItems.ShutDownAllInstances();

                return mockAppts;
				
           }
           catch ( Exception ex )
           {
               ErrorLog.LogTheError(ex);
               return null;
           }
       }

        /// <summary>
        /// Rewrites the occurrence for each API detail with the master's subject, start and end,
        /// stores the detail id in the "APX" user property, saves, and records a RaptDetail with
        /// the saved values. A failure on one detail is logged and the rest continue. When no item
        /// is found, the loop is skipped.
        /// </summary>
        public IEnumerable<RaptDetail> RematchAppointments(IEnumerable<AppointmentRecurrentDto> raptDetails, string entryId)
        {
            var localRaptDetails = new List<RaptDetail>();

            var olkItem = Outlook.Services.Appointments.GetItem(entryId);

            var mockOlk = olkItem.ToMockAppointmentItem();
            if (olkItem != null)
            {
				var ocurrence = olkItem.GetRecurrencePattern();
				olkItem.ShutDownAllInstances();
                foreach (var item in raptDetails)
                {
                    try
                    {
                        var propertyId= item.Id;
                        var raptOccurrence = ocurrence.GetOccurrence(item.StartTimestamp.ToDateTime());
                        raptOccurrence.Subject = mockOlk.Subject;
                        // Start and End are the master's own values as read into mockOlk, so every
                        // matched occurrence is given the same times.
                        raptOccurrence.Start = mockOlk.Start;
                        raptOccurrence.End = mockOlk.End;
                        // The occurrence must already carry an "APX" user property. When it
                        // doesn't, the failure is logged and that detail skipped.
                        var userProperty = raptOccurrence.UserProperties["APX"];
                        userProperty.Value = propertyId;
                        userProperty.ShutDownAllInstances();
                        raptOccurrence.Save();

                        var localOccurrence = new RaptDetail()
                        {
                            RaptMasterEntryId = mockOlk.EntryId,
                            PropertyId = propertyId,
                            Body = raptOccurrence.Body,
                            Subject = raptOccurrence.Subject,
                            Start = raptOccurrence.Start.ToApiDateTimeString(),
                            End = raptOccurrence.End.ToApiDateTimeString(),
                            APId = item.Id, 
                            ClientId = item.ClientId,
                            ClientMasterId = item.ClientMasterId,
                            CustomerId = item.CustomerId,
                            EmployeeId = item.EmployeeId,
                            NumberInGroup = item.NumberInGroup,
                            RecurringId = item.RecurringId,
                            Services = item.Services.Select(y => y.id).First(),
                            StatusId = item.StatusId,
                        };
						raptOccurrence.ShutDownAllInstances();
                        localRaptDetails.Add(localOccurrence);
                    }
                    catch ( Exception ex )
                    {
                        EventLogger.Error("Error rematching rapt deail", ex);
                    }
                }
            }

            return localRaptDetails;
        }

        /// <summary>
        /// Rewrites a series master from an API recurring item: the subject with its room prefix,
        /// attendees, notes, rule, and dates cut back to the sync range. The entry id is blocked
        /// around Save and unblocked in finally on both paths. After an exception the write is
        /// redone in the catch, and an exception there reaches the caller after the unblock.
        /// </summary>
        public MockAppointmentItem UpdateRaptMaster(RecurringMasterDto.Item rapt, string entryId, bool isEndless = false)
        {
       		// subjectData starts empty for this master, and "<room> |" may be added before
       		// GetSubjectdata appends the rest.
       		subjectData = null;
       		var roomName = string.Empty;
       		if (rapt.masterAppointment.appointmentService[0].appointmentServiceRoom.Count > 0)
       		{
		        var roomDetails = rapt.masterAppointment.appointmentService[0].appointmentServiceRoom[0];
		        var roomDetailsId = Convert.ToInt32(roomDetails.roomId);
		        var roomId = DbRepositories.Db.Tables.TrackedRooms.GetRoomById(roomDetailsId);
		        roomName = roomId.FirstOrDefault().DisplayName;
				subjectData = subjectData+roomName+" |";
       		}
            
            var addonDetails = rapt.masterAppointment.appointmentService[0].appointmentServiceAddon;
            addonIds = new List<int>();
            foreach(var addons in addonDetails)
            {
            	addonIds.Add(Convert.ToInt32(addons.serviceId));
            }
            
            var subject = GetSubjectdata(rapt.clientId, rapt.customerId, Convert.ToInt32(rapt.masterAppointment.appointmentService[0].serviceId),addonIds);
            
            var olkItem = Outlook.Services.Appointments.GetItem(entryId);
			if ( olkItem == null ) return null;
			
			try
			{
			        // The sync range is refreshed before RecurringDateRange is read.
			        SessionState.GetDateTimeRangeToSync();
       	            var primaryDateRange = SessionState.RecurringDateRange;

       		var _offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(rapt.clientId);
       		
		        olkItem.RequiredAttendees = AppointmentUtils.GetAttendies(rapt.customerId);
				olkItem.Subject = subject;
				olkItem.Categories = AppConfig.RaptCategory != "" ? AppConfig.RaptCategory : "";
				olkItem.Body = rapt.masterAppointment.externalNotes;
				
				var recurrence = olkItem.GetRecurrencePattern();
				
				SetRecurrenceDates(recurrence, rapt);				
				// PatternStartDate is the master's own start, even when StartTime is moved to
				// today below.
				recurrence.PatternStartDate = Convert.ToDateTime(rapt.masterAppointment.startTimeStamp);
                
                // A past start keeps the time of day of the first service's startTimestamp but
                // moves to today's date, so an 08:30 service becomes 08:30 today.
                if(rapt.masterAppointment.startTimeStamp.ToDateTime() >= DateTime.Now)
             	{
             	 recurrence.StartTime = Convert.ToDateTime(rapt.masterAppointment.startTimeStamp);
             	}
             	else
             	{
		         var appointmentServiceStartTimeStamp = rapt.masterAppointment.appointmentService[0].startTimestamp;
	             var time = appointmentServiceStartTimeStamp.TimeOfDay;
	             recurrence.StartTime = Convert.ToDateTime(DateTime.Now.ToApiDateString()+" "+time);                   
				}
				
				// The master's end is compared with midnight of the range's last day. A later end
				// is cut to that day at the service's end time, so a service ending at 17:00 gives
				// the range's last day at 17:00.
				if(rapt.masterAppointment.endTimeStamp.ToDateTime() > Convert.ToDateTime(primaryDateRange.Item2.ToApiDateString()))
                {
	                var time = rapt.masterAppointment.appointmentService[0].endTimestamp.TimeOfDay;
	                recurrence.EndTime = Convert.ToDateTime(primaryDateRange.Item2.ToApiDateString()+" "+time);
	                recurrence.PatternEndDate = Convert.ToDateTime(primaryDateRange.Item2.ToApiDateString()+" "+time);
                }
                else
                {
                  recurrence.EndTime = Convert.ToDateTime(rapt.masterAppointment.endTimeStamp);
                  recurrence.PatternEndDate = Convert.ToDateTime(rapt.masterAppointment.endTimeStamp);
				}

				recurrence.ShutDownAllInstances();

				// Blocking this entry id just before Save pairs with the UnBlock in finally, which
				// runs whether the save succeeds or throws.
				entryId.Block();
				
				olkItem.Save();
				
				var mockAppointmentItem = olkItem.ToMockAppointmentItem();
                mockAppointmentItem.Start = rapt.masterAppointment.startTimeStamp.ToDateTime();
                mockAppointmentItem.End = rapt.masterAppointment.endTimeStamp.ToDateTime();
                olkItem.ShutDownAllInstances();
			
				if(olkItem != null && Marshal.IsComObject(olkItem)) Marshal.ReleaseComObject(olkItem);
				if(recurrence != null && Marshal.IsComObject(recurrence)) Marshal.ReleaseComObject(recurrence);
				
				return mockAppointmentItem;
			}
			catch
			{
			    SessionState.GetDateTimeRangeToSync();
       	        var primaryDateRange = SessionState.RecurringDateRange;

       		var _offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(rapt.clientId);
       		
		        olkItem.RequiredAttendees = AppointmentUtils.GetAttendies(rapt.customerId);
				olkItem.Subject = subject;
				olkItem.Categories = AppConfig.RaptCategory != "" ? AppConfig.RaptCategory : "";
				olkItem.Body = rapt.masterAppointment.externalNotes;
				
				var recurrence = olkItem.GetRecurrencePattern();
				
				SetRecurrenceDates(recurrence, rapt);				
				// In the fallback, PatternStartDate is midnight of the range's first day rather
				// than the master's start.
				recurrence.PatternStartDate = Convert.ToDateTime(primaryDateRange.Item1.ToApiDateString());
                
                if(rapt.masterAppointment.startTimeStamp.ToDateTime() >= DateTime.Now)
             	{
             	 recurrence.StartTime = Convert.ToDateTime(rapt.masterAppointment.startTimeStamp);
             	}
             	else
             	{
		         var appointmentServiceStartTimeStamp = rapt.masterAppointment.appointmentService[0].startTimestamp;
	             var time = appointmentServiceStartTimeStamp.TimeOfDay;
	             recurrence.StartTime = Convert.ToDateTime(DateTime.Now.ToApiDateString()+" "+time);                   
				}
				
				// The fallback compares against the LimitNumberOfDays count from now rather than
				// the range end, and its EndTime is midnight of the range's last day.
				if(rapt.masterAppointment.endTimeStamp.ToDateTime() > DateTime.Now.AddDays(IntegerExtensions.ToInt32(SessionState.AppConfig.LimitNumberOfDays.Split( ' ' )[0])))
                {
                  recurrence.EndTime = Convert.ToDateTime(primaryDateRange.Item2.ToApiDateString());
                  var time2 = rapt.masterAppointment.appointmentService[0].endTimestamp.TimeOfDay;
                  recurrence.PatternEndDate = Convert.ToDateTime(primaryDateRange.Item2.ToApiDateString()+" "+time2);
                }
                else
                {
                  recurrence.EndTime = Convert.ToDateTime(rapt.masterAppointment.endTimeStamp);
                  recurrence.PatternEndDate = Convert.ToDateTime(rapt.masterAppointment.endTimeStamp);
				}

				recurrence.ShutDownAllInstances();

				entryId.Block();
				
				olkItem.Save();

				var mockAppointmentItem = olkItem.ToMockAppointmentItem();
                mockAppointmentItem.Start = rapt.masterAppointment.startTimeStamp.ToDateTime();
                mockAppointmentItem.End = rapt.masterAppointment.endTimeStamp.ToDateTime();
                olkItem.ShutDownAllInstances();
			
				if(olkItem != null && Marshal.IsComObject(olkItem)) Marshal.ReleaseComObject(olkItem);
				if(recurrence != null && Marshal.IsComObject(recurrence)) Marshal.ReleaseComObject(recurrence);

				return mockAppointmentItem;
			}
			finally
			{
				entryId.UnBlock();
			}
		}
		
		/// <summary>
		/// Builds a subject by appending to the subjectData field, which the caller has reset and
		/// may have given a room prefix. The customer must be in SessionState.Customers, or First
		/// throws. With addonTitle empty, the prefix "&lt;room&gt;|", customer "&lt;customer&gt;",
		/// service "Cut" and one 15-minute add-on "Wash" give "&lt;room&gt;| &lt;customer&gt;- Cut
		/// +Wash(15 minutes)".
		/// </summary>
		private string GetSubjectdata(int clientId, int customerId, int serviceId, List<int> addonIds)
		{
			var customerName = SessionState.Customers.First(s => s.Id == customerId).CustomerDetails.FullName;
			// A null FullName drops the customer part entirely. Otherwise the name is wrapped as "
			// <name>- ".
			if(customerName != null)
            {
                customerName = @" " + customerName + @"- ";
            }
            else
            {
                customerName = "";
            }
            var services = DbRepositories.Db.Tables.TrackedServices.GetServices(serviceId, clientId);
            // When the lookup returns several services, the last title wins.
            foreach(var service in services)
            {
            	serviceTitle=service.Title;
            }
            
            // With no add-on ids, the subject ends at the service title and no trailing space or
            // add-on text is added.
            if(addonIds.Count !=0 )
            {
            foreach(var ids in addonIds)
            {
            	var addonservices = DbRepositories.Db.Tables.TrackedServices.GetServices(ids, clientId);
            	
                foreach(var service in addonservices)
            	{
            		addonTitle = addonTitle + "+"+ service.Title+"("+service.Duration+" "+"minutes"+")";
            	}         
            }  
                subjectData = subjectData + customerName + serviceTitle + " " + addonTitle;
            }
            else
            {
                subjectData =  subjectData + customerName + serviceTitle;
            }
            return subjectData;
            
		}
		
		
		/// <summary>
		/// Example of the weekly path: "FREQ=WEEKLY;BYDAY=TU,TH" gives a weekly series every week
		/// with the mask 4 | 16 = 20.
		/// </summary>
		private void SetRecurrenceDates(RecurrencePattern recurrence, RecurringMasterDto.Item rapt)
		{
		    // This parses the rule the same way as the other SetRecurrenceDates and
		    // SetRecurrencePattern methods. Any change to the rule layout has to be made in all
		    // three.
		    // Each rule starts from no days; the mask field is shared by every call on this instance.
		    loadDayofweek = 0;
		    string[] recurrenceRuleArray = rapt.recurringAppointmentSchedule.recurrenceRule.Split(new char[] { ';', ' ' });
		    string[] interValCount = recurrenceRuleArray[0].Split(new char[] { '=', ' ' });

		    if (interValCount[0] == "INTERVAL")
		    {
		        IntervelVal = interValCount[1];
		        string[] freqValue = recurrenceRuleArray[1].Split(new char[] { '=', ' ' });

		        if (freqValue[1] == "DAILY")
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
		            recurrence.Interval = Convert.ToInt32(interValCount[1]);
		        }
		        else if (freqValue[1] == "WEEKLY")
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursWeekly;
		            recurrence.Interval = Convert.ToInt32(interValCount[1]);

		            string[] ByDay = recurrenceRuleArray[0].Split(new char[] { '=', ' ' });
		            string[] weekDay = recurrenceRuleArray[2].Split(new char[] { '=', ' ' });
		            List<string> weekDaysList = weekDay[1].Split(new char[] { ',', ' ' }).ToList();

		            for (int lcw = 0; lcw < weekDaysList.Count; lcw++)
		            {
		                if (weekDaysList[lcw] == "SU")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olSunday;
		                }
		                else if (weekDaysList[lcw] == "MO")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olMonday;
		                }
		                else if (weekDaysList[lcw] == "TU")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olTuesday;
		                }
		                else if (weekDaysList[lcw] == "WE")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olWednesday;
		                }
		                else if (weekDaysList[lcw] == "TH")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olThursday;
		                }
		                else if (weekDaysList[lcw] == "FR")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olFriday;
		                }
		                else if (weekDaysList[lcw] == "SA")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olSaturday;
		                }
		            }
		            recurrence.DayOfWeekMask = loadDayofweek;
		        }
		        else if (freqValue[1] == "MONTHLY")
		        {
		            FreqVal = freqValue[1];
		            // "INTERVAL=1;FREQ=MONTHLY;BYSETPOS=3;BYDAY=WE" splits into four parts and
		            // gives the third Wednesday of every month.
		            if (recurrenceRuleArray.Count() > 2)
		            {
		                var byPosNumber = recurrenceRuleArray[2].Split(new char[] { '=', ' ' });
		                if (byPosNumber[0] == "BYSETPOS")
		                {
		                    var bySetPos = Convert.ToInt32(byPosNumber[1]);

		                    var pos = recurrenceRuleArray[3].Split(new char[] { '=', ' ' });

		                    if (byPosNumber[0] == "BYSETPOS")
		                    {
		                        recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthNth;

		                        if (bySetPos == 1)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.First;
		                        }
		                        else if (bySetPos == 2)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Second;
		                        }
		                        else if (bySetPos == 3)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Third;
		                        }
		                        else if (bySetPos == 4)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Fourth;
		                        }
		                        else if (bySetPos == -1)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Last;
		                        }

		                        recurrence.Interval = Convert.ToInt32(interValCount[1]);

		                        loadMonthDay = loadMonthDayOfWeek(pos[1]);

		                        recurrence.DayOfWeekMask = loadMonthDay;

		                    }
		                }

		            }
		            else
		            {
		                recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthly;
		                recurrence.Interval = Convert.ToInt32(interValCount[1]);

		                // The day of the month comes from the schedule's startDate.
		                int dayOfMonth = Convert.ToDateTime(rapt.recurringAppointmentSchedule.startDate).Day;
		                recurrence.DayOfMonth = dayOfMonth;
		            }
		        }


		    }
		    else if (interValCount[0] == "FREQ")
		    {
		        FreqVal = interValCount[1];

		        if (interValCount[1] == "DAILY")
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
		            recurrence.Interval = 1;
		        }
		        else if (interValCount[1] == "WEEKLY")
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursWeekly;
		            recurrence.Interval = 1;

		            string[] ByDay = recurrenceRuleArray[0].Split(new char[] { '=', ' ' });
		            string[] weekDay = recurrenceRuleArray[1].Split(new char[] { '=', ' ' });
		            List<string> weekDaysList = weekDay[1].Split(new char[] { ',', ' ' }).ToList();

		            for (int lcw = 0; lcw < weekDaysList.Count; lcw++)
		            {
		                if (weekDaysList[lcw] == "SU")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olSunday;
		                }
		                else if (weekDaysList[lcw] == "MO")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olMonday;
		                }
		                else if (weekDaysList[lcw] == "TU")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olTuesday;
		                }
		                else if (weekDaysList[lcw] == "WE")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olWednesday;
		                }
		                else if (weekDaysList[lcw] == "TH")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olThursday;
		                }
		                else if (weekDaysList[lcw] == "FR")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olFriday;
		                }
		                else if (weekDaysList[lcw] == "SA")
		                {
		                    loadDayofweek = loadDayofweek | OlDaysOfWeek.olSaturday;
		                }
		            }
		            recurrence.DayOfWeekMask = loadDayofweek;
		        }
		        else if (interValCount[1] == "MONTHLY")
		        {
		            // "FREQ=MONTHLY" on its own takes the else branch and recurs on the
		            // startDate's day.
		            if (recurrenceRuleArray.Count() > 1)
		            {
		                var byPosNumber = recurrenceRuleArray[1].Split(new char[] { '=', ' ' });
		                if (byPosNumber[0] == "BYSETPOS")
		                {
		                    var bySetPos = Convert.ToInt32(byPosNumber[1]);

		                    var pos = recurrenceRuleArray[2].Split(new char[] { '=', ' ' });

		                    if (byPosNumber[0] == "BYSETPOS")
		                    {
		                        recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthNth;

		                        if (bySetPos == 1)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.First;
		                        }
		                        else if (bySetPos == 2)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Second;
		                        }
		                        else if (bySetPos == 3)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Third;
		                        }
		                        else if (bySetPos == 4)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Fourth;
		                        }
		                        else if (bySetPos == -1)
		                        {
		                            recurrence.Instance = RecurrencePatternInstance.Last;
		                        }

		                        recurrence.Interval = 1;

		                        loadMonthDay = loadMonthDayOfWeek(pos[1]);


		                        recurrence.DayOfWeekMask = loadMonthDay;

		                    }
		                }
		            }
		            else
		            {
		                recurrence.RecurrenceType = OlRecurrenceType.olRecursMonthly;
		                recurrence.Interval = 1;

		                int dayOfMonth = Convert.ToDateTime(rapt.recurringAppointmentSchedule.startDate).Day;
		                recurrence.DayOfMonth = dayOfMonth;
		            }
		        }
		    }
		}

		/// <summary>
		/// Turns one two-letter day code into its flag. Any other text, including an empty or
		/// multi-day value, gives Monday.
		/// </summary>
		private OlDaysOfWeek loadMonthDayOfWeek(string v)
		{
		    OlDaysOfWeek mDayOfWeek=OlDaysOfWeek.olMonday;
		    if (v == "MO")
		    {
		        mDayOfWeek = OlDaysOfWeek.olMonday;
		    }
		    else if (v == "TU")
		    {
		        mDayOfWeek = OlDaysOfWeek.olTuesday;
		    }
		    else if (v == "WE")
		    {
		        mDayOfWeek = OlDaysOfWeek.olWednesday;
		    }
		    else if (v == "TH")
		    {
		        mDayOfWeek = OlDaysOfWeek.olThursday;
		    }
		    else if (v == "FR")
		    {
		        mDayOfWeek = OlDaysOfWeek.olFriday;
		    }
		    else if (v == "SA")
		    {
		        mDayOfWeek = OlDaysOfWeek.olSaturday;
		    }
		    else if (v == "SU")
		    {
		        mDayOfWeek = OlDaysOfWeek.olSunday;
		    }
		    return mDayOfWeek;
		}

		/// <summary>
		/// Reads the rule more simply, switching on its first ';' part after trimming. "FREQ=DAILY"
		/// and "FREQ=WEEKLY" set the type with an interval of 1 but no days. A rule starting with
		/// INTERVAL matches no case and changes nothing.
		/// </summary>
		private void SetDaysMask(RecurrencePattern recurrence, RecurringMasterDto.Item rapt)
		{
		    var recurrenceRuleArray = rapt.recurringAppointmentSchedule.recurrenceRule.Split(new char[] { ';', ' ' });
		    switch (recurrenceRuleArray[0].Trim())
		    {
		        case "FREQ=DAILY":
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursDaily;
		            recurrence.Interval = 1;
		            break;
		        }

		        case "FREQ=WEEKLY":
		        {
		            recurrence.RecurrenceType = OlRecurrenceType.olRecursWeekly;
		            recurrence.Interval = 1;
		            break;
		        }

		        case "mon,wed,fri":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olWednesday |
		                OlDaysOfWeek.olMonday |
		                OlDaysOfWeek.olFriday;
		            break;
		        }
		        case "mon,tue":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olMonday |
		                OlDaysOfWeek.olTuesday;
		            break;
		        }
		        case "mon,wed":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olMonday |
		                OlDaysOfWeek.olWednesday;
		            break;
		        }
		        case "mon,thu":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olMonday |
		                OlDaysOfWeek.olThursday;
		            break;
		        }
		        case "tue,thu":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olTuesday |
		                OlDaysOfWeek.olThursday;
		            break;
		        }
		        case "tue,fri":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olTuesday |
		                OlDaysOfWeek.olFriday;
		            break;
		        }
		        case "tue,wed":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olTuesday |
		                OlDaysOfWeek.olWednesday;
		            break;
		        }
		        case "tue,thu,sat":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olTuesday |
		                OlDaysOfWeek.olThursday |
		                OlDaysOfWeek.olSaturday;
		            break;
		        }
		        case "tue,thu,sun":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olTuesday |
		                OlDaysOfWeek.olThursday |
		                OlDaysOfWeek.olSunday;
		            break;
		        }
		        case "wed,fri":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olWednesday |
		                OlDaysOfWeek.olFriday;
		            break;
		        }
		        case "mon,tue,wed,thu,fri":
		        {
		            recurrence.DayOfWeekMask =
		                OlDaysOfWeek.olMonday |
		                OlDaysOfWeek.olTuesday |
		                OlDaysOfWeek.olWednesday |
		                OlDaysOfWeek.olThursday |
		                OlDaysOfWeek.olFriday;
		            break;
		        }
		        case "sun":
		        {
		            recurrence.DayOfWeekMask = OlDaysOfWeek.olSunday;
		            break;
		        }
		        case "mon":
		        {
		            recurrence.DayOfWeekMask = OlDaysOfWeek.olMonday;
		            break;
		        }
		        case "tue":
		        {
		            recurrence.DayOfWeekMask = OlDaysOfWeek.olTuesday;
		            break;
		        }
		        case "wed":
		        {
		            recurrence.DayOfWeekMask = OlDaysOfWeek.olWednesday;
		            break;
		        }
		        case "thu":
		        {
		            recurrence.DayOfWeekMask = OlDaysOfWeek.olThursday;
		            break;
		        }
		        case "fri":
		        {
		            recurrence.DayOfWeekMask = OlDaysOfWeek.olFriday;
		            break;
		        }
		        case "sat":
		        {
		            recurrence.DayOfWeekMask = OlDaysOfWeek.olSaturday;
		            break;
		        }
		    }
		}
        
        
        /// <summary>
        /// Applies the configured RaptCategory again to an existing item and saves it, so an empty
        /// setting clears its categories. When the item isn't found, nothing happens, and failures
        /// are logged.
        /// </summary>
        public void UpdateRaptMasterAsperAppSettings(string entryId, bool isEndless = false)
        {   
            var olkItem = Outlook.Services.Appointments.GetItem(Convert.ToString(entryId));
            if ( olkItem != null )
            {
                try
                {
                    olkItem.Categories = AppConfig.RaptCategory != "" ? AppConfig.RaptCategory : "";
                    olkItem.Save();
                    olkItem.ShutDownAllInstances();

                    if(olkItem != null && Marshal.IsComObject(olkItem)) Marshal.ReleaseComObject(olkItem);
                }
                catch (Exception ex)
                {
                    ErrorLog.LogTheError(ex);
                }
            }
        }

        /// <summary>
        /// Writes an API single-appointment update onto an Outlook occurrence and saves it. Returns
        /// true when either the full save or, after a logged failure, a plain re-save succeeds, so
        /// true does not confirm that every field was applied. Returns false when both saves fail.
        /// </summary>
        public bool UpdateOccurence(AppointmentItem occurrence, AppointmentSingleDto updatedRaptDetail)
        {
            subjectData = null;
            // The offset lookup, the room lookup and the subject building all run before the try,
            // so their exceptions reach the caller.
            var _offset = DbRepositories.Db.Tables.TrackedLocations.GetTimeZoneOffSetForTheLocation(updatedRaptDetail.ClientId);
       		var roomName = string.Empty;
            if (updatedRaptDetail.RoomId >0 )
       		{
		        var roomDetailsId = Convert.ToInt32(updatedRaptDetail.RoomId);
		        var roomId = DbRepositories.Db.Tables.TrackedRooms.GetRoomById(roomDetailsId);
		        roomName = roomId.FirstOrDefault().DisplayName;
				subjectData = subjectData+roomName+"|";
       		}
       		var addonDetails = updatedRaptDetail.AddonServices.ToList();
            // AddonServices supplies the add-on ids directly, and Services[0] supplies the main
            // service id.
            var subject = GetSubjectdata(updatedRaptDetail.ClientId, updatedRaptDetail.CustomerId, Convert.ToInt32(updatedRaptDetail.Services[0]), addonDetails);

            try
            {
            	// The times are converted only when the location offset differs from the machine's
            	// standard offset.
            	if(Convert.ToDouble(_offset) != TimeZoneInfo.Local.BaseUtcOffset.TotalHours)
				{
					 occurrence.Start = Convert.ToDateTime(updatedRaptDetail.StartTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));
                     occurrence.End = Convert.ToDateTime(updatedRaptDetail.EndTimestamp.ConvertClientTimeZoneNativeTimeZone(_offset));	
				}
				else
				{
                     occurrence.Start = Convert.ToDateTime(updatedRaptDetail.StartTimestamp);
                     occurrence.End = Convert.ToDateTime(updatedRaptDetail.EndTimestamp);
				}
                
                // subjectData holds the same text that GetSubjectdata returned into subject.
                occurrence.Subject =subjectData;

                	occurrence.RequiredAttendees = AppointmentUtils.GetAttendies(updatedRaptDetail.CustomerId);

				occurrence.Save();
				occurrence.ShutDownAllInstances();

				return true;

            }
            catch ( Exception ex )
            {
				ErrorLog.LogTheError(ex);
				try
				{
				    occurrence.Save();
					occurrence.ShutDownAllInstances();

					return true;
				
				}
				catch(Exception e)
				{
				    ErrorLog.LogTheError(e);
				    return false;
				}
            }
        }		
	}
}
