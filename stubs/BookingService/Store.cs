// Stands in for the booking service's data: one in-memory store of JSON records keyed by resource
// name, seeded from seed.json, that creates (assigning ids), filters, updates and deletes the way
// the add-in's API repositories ask, expands referenced services when a request asks for
// returnRecursive, lays out the occurrences of recurring series and computes the appointment grid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BookingService
{
    public class Store
    {
        private class Resource
        {
            public List<JObject> Items = new List<JObject>();
            public JObject Options = new JObject();
            public string Option(string name) => (string)Options[name];
        }

        private const string Format = "yyyy-MM-dd HH:mm:ss";
        private const StringComparison NoCase = StringComparison.OrdinalIgnoreCase;

        // Request keys that steer a query or a write instead of naming a field of the records.
        private static readonly HashSet<string> ControlKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "returnRecursive", "customProperties", "itemsPerPage", "pageOffset", "forceNewSet", "invokeCallbacks",
            "overrideGridRules", "checkLastUpdatedSubObjects", "onlyShowOpenSlots", "showEmployeeAssignedClients",
            "limitNumberofDays", "inclusiveStartTimestamp", "inclusiveEndTimestamp"
        };

        // Fields of a series that describe the series itself and are not copied onto its occurrences.
        private static readonly HashSet<string> SeriesKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "id", "recurrenceRule", "recurAt", "recurOn", "recurEnd", "endDate", "startTimestamp", "endTimestamp",
            "createTimestamp", "lastUpdateTimestamp", "failedStartDates", "override", "status"
        };

        private readonly Dictionary<string, Resource> _resources = new Dictionary<string, Resource>(StringComparer.OrdinalIgnoreCase);
        private readonly JObject _seed;
        private int _nextId;

        public Store(JObject seed)
        {
            _seed = (JObject)Resolve(seed);
            foreach (var property in ((JObject)_seed["resources"]).Properties())
            {
                var resource = new Resource();
                if (property.Value is JObject options) resource.Options = options;
                resource.Items = (property.Value as JArray ?? resource.Options["items"] as JArray ?? new JArray()).Cast<JObject>().ToList();
                foreach (var item in resource.Items)
                {
                    Defaults(resource, item);
                    if (item["lastUpdateTimestamp"] == null) item["lastUpdateTimestamp"] = Now();
                }
                _resources[property.Name] = resource;
                foreach (var name in resource.Options["alsoNamed"]?.Values<string>() ?? new string[0])
                    _resources[name] = resource;
            }
            _nextId = _resources.Values.SelectMany(r => r.Items).Select(i => (int?)i["id"] ?? 0).DefaultIfEmpty(0).Max() + 1;
        }

        public JToken UpdateFile => _seed["updateFile"];

        public static JObject Parse(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }

        // ---- sign-in -------------------------------------------------------------------------

        // The seed's users, each with its own token.
        private IEnumerable<JObject> Logins => ((JArray)_seed["logins"]).Cast<JObject>();

        public JObject SignIn(string username, string password)
        {
            var login = Logins.FirstOrDefault(l => username != null && username == (string)l["username"] && password == (string)l["password"]);
            if (login == null) return null;
            var details = (JObject)login["details"].DeepClone();
            details["token"] = login["token"];
            details["createdTimestamp"] = Now();
            details["expireTimestamp"] = DateTime.Now.AddHours(1).ToString(Format);
            return details;
        }

        public bool IsValidToken(string token) => !string.IsNullOrEmpty(token) && Logins.Any(l => token == (string)l["token"]);

        public JObject Renew(string token) =>
            new JObject { ["token"] = token, ["expireTimestamp"] = DateTime.Now.AddHours(1).ToString(Format) };

        // ---- the four operations -------------------------------------------------------------

        public List<JObject> Query(string name, JObject data)
        {
            var args = Args(data);
            if (name.Equals((string)_seed["grid"]?["resource"], NoCase))
                return Grid(args).Select(i => Project(i, args)).ToList();
            var resource = Find(name);
            var items = resource.Items.Select(i => View(resource, i, Flag(args, "returnRecursive"))).Where(i => Matches(i, args));
            var size = (int?)Arg(args, "itemsPerPage") ?? 0;
            if (size > 0) items = items.Skip(((int?)Arg(args, "pageOffset") ?? 0) * size).Take(size);
            return items.Select(i => Output(resource, Project(i, args))).ToList();
        }

        public JObject Get(string name, JObject data)
        {
            var args = Args(data);
            var resource = Find(name);
            var item = resource.Items.Select(i => View(resource, i, Flag(args, "returnRecursive"))).FirstOrDefault(i => Matches(i, args));
            if (item == null) throw new ApiException(1, "Item not found");
            return Output(resource, Project(item, args));
        }

        public JObject Create(string name, JObject data)
        {
            var resource = Find(name);
            var item = new JObject { ["id"] = _nextId++, ["createTimestamp"] = Now() };
            Merge(resource, item, data);
            Defaults(resource, item);
            Stamp(item);
            resource.Items.Add(item);
            if (resource.Option("occurrences") != null && Generate(resource, item) == 0)
            {
                resource.Items.Remove(item);
                throw new ApiException(1, "No appointments could be created.");
            }
            return Reply(resource, item, data);
        }

        public JObject Update(string name, JObject data)
        {
            var resource = Find(name);
            var item = ById(resource, data);
            Merge(resource, item, data);
            Stamp(item);
            if (resource.Option("occurrences") != null)
            {
                RemoveOccurrences(resource, item);
                Generate(resource, item);
            }
            return Reply(resource, item, data);
        }

        public JObject Delete(string name, JObject data)
        {
            var resource = Find(name);
            var item = ById(resource, data);
            resource.Items.Remove(item);
            if (resource.Option("occurrences") != null) RemoveOccurrences(resource, item);
            return new JObject { ["id"] = item["id"] };
        }

        // ---- records -------------------------------------------------------------------------

        private Resource Find(string name)
        {
            if (_resources.TryGetValue(name, out var resource)) return resource;
            throw new ApiException(1, "Unknown resource '" + name + "'");
        }

        private static JObject ById(Resource resource, JObject data)
        {
            var id = data.GetValue("id", NoCase);
            return resource.Items.FirstOrDefault(i => id != null && Same(i["id"], id)) ?? throw new ApiException(1, "Item not found");
        }

        /// <summary>Copies the request's fields onto a record under the resource's aliases, matching existing names in any case.</summary>
        private static void Merge(Resource resource, JObject record, JObject data)
        {
            foreach (var field in data.Properties().Where(p => !ControlKeys.Contains(p.Name) && !p.Name.Equals("id", NoCase)))
            {
                var alias = (resource.Options["aliases"] as JObject)?.GetValue(field.Name, NoCase);
                foreach (var name in alias == null ? new[] { field.Name } : alias.Type == JTokenType.Array ? alias.Values<string>() : new[] { (string)alias })
                {
                    // A number sent as text ("id":"12") is kept as a number where the record holds one.
                    var existing = record.Property(name, NoCase);
                    var value = existing?.Value.Type == JTokenType.Integer && long.TryParse(Text(field.Value), out var number) ? number : field.Value.DeepClone();
                    if (existing != null) existing.Value = value;
                    else record[name] = value;
                }
            }
        }

        // A resource's "defaults" fill fields a record lacks, so that filters on them (recurringId) hold.
        private static void Defaults(Resource resource, JObject record)
        {
            foreach (var field in (resource.Options["defaults"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                if (record.Property(field.Name, NoCase) == null) record[field.Name] = field.Value.DeepClone();
        }

        private static void Stamp(JObject record)
        {
            record["lastUpdateTimestamp"] = Now();
            foreach (var name in new[] { "whenUpdated", "lastUpdatedTimestamp" })
                if (record.Property(name, NoCase) is JProperty property) property.Value = Now();
        }

        /// <summary>A copy of a record as the service shows it: series described, references expanded on request.</summary>
        private JObject View(Resource resource, JObject item, bool recursive)
        {
            var view = (JObject)item.DeepClone();
            if (resource.Option("occurrences") != null) Describe(resource, view);
            if (recursive) Expand(view);
            return view;
        }

        private JObject Reply(Resource resource, JObject item, JObject data)
        {
            var recursive = Flag(Args(data), "returnRecursive");
            var view = View(resource, item, recursive);
            if (resource.Option("occurrences") != null && recursive)
            {
                var target = Find(resource.Option("occurrences"));
                view["appointments"] = new JArray(Occurrences(resource, item).Select(o => Output(target, View(target, o, true))));
                view["failedItems"] = new JArray();
            }
            return Output(resource, view);
        }

        /// <summary>Resources marked "wrap" are shown as {id, detailType, kindDetails}.</summary>
        private static JObject Output(Resource resource, JObject item)
        {
            var kind = resource.Option("wrap");
            if (kind == null) return item;
            var details = (JObject)item.DeepClone();
            details["detailType"] = kind;
            return new JObject { ["id"] = item["id"], ["detailType"] = kind, [kind + "Details"] = details };
        }

        /// <summary>Replaces the ids in the seed's "links" fields with the records they name.</summary>
        private void Expand(JObject view)
        {
            foreach (var link in (_seed["links"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var property = view.Property((string)link["field"], NoCase);
                var ids = property?.Value is JArray array ? array.ToList() : new List<JToken> { property?.Value };
                if (property == null || ids.Any(i => !(i is JValue))) continue;
                var target = Find((string)link["resource"]);
                var records = ids.Select(id => target.Items.FirstOrDefault(i => Same(i["id"], id)))
                    .Where(i => i != null).Select(i => Output(target, (JObject)i.DeepClone())).ToList();
                if (link["as"] != null) view[(string)link["as"]] = records.FirstOrDefault();
                else property.Value = new JArray(records);
            }
        }

        private static JObject Project(JObject item, Dictionary<string, JToken> args)
        {
            var properties = Arg(args, "customProperties");
            if (properties != null) Prune(item, new HashSet<string>(Text(properties).Split(',').Select(s => s.Trim()), StringComparer.OrdinalIgnoreCase), true);
            return item;
        }

        // Keeps the listed fields; a nested object is cut down the same way when it holds any of them.
        private static void Prune(JObject item, HashSet<string> names, bool top)
        {
            if (!top && !item.Properties().Any(p => names.Contains(p.Name))) return;
            foreach (var property in item.Properties().ToList())
            {
                if (!names.Contains(property.Name)) property.Remove();
                else if (property.Value is JObject child) Prune(child, names, false);
                else if (property.Value is JArray array) foreach (var element in array.OfType<JObject>()) Prune(element, names, false);
            }
        }

        // ---- filtering -----------------------------------------------------------------------

        private static bool Matches(JObject item, Dictionary<string, JToken> args)
        {
            foreach (var pair in args)
            {
                var key = pair.Key;
                var value = pair.Value;
                if (ControlKeys.Contains(key) || value.Type == JTokenType.Null
                    || key.Equals("startTimestamp", NoCase) || key.Equals("endTimestamp", NoCase)) continue;
                if (key.StartsWith("search", NoCase) && key.Length > 6)
                {
                    // searchLastName looks in lastName, searchPhones in every field named like "phone".
                    var stem = key.Substring(6).TrimEnd('s');
                    if (!item.Descendants().OfType<JProperty>().Any(p => p.Name.IndexOf(stem, NoCase) >= 0 && p.Value is JValue
                            && Text(p.Value).IndexOf(Text(value), NoCase) >= 0)) return false;
                }
                else if (key.StartsWith("onOrAfter", NoCase))
                {
                    var field = Lookup(item, key.Substring(9));
                    if (field != null && Date(field) < Date(value)) return false;
                }
                else if (value is JArray list)
                {
                    // ids, clientIds, typeIds: the record's id, clientId, typeId must be among them.
                    var name = key.Equals("ids", NoCase) ? "id" : key.EndsWith("Ids", NoCase) ? key.Substring(0, key.Length - 1) : null;
                    var field = name == null ? null : Lookup(item, name);
                    if (field is JValue && !list.Any(v => Same(v, field))) return false;
                }
                else if (Lookup(item, key) is JValue field && !Same(field, value)) return false;
            }

            // The date window holds records that overlap it; a series spans up to its end date.
            var from = Date(Arg(args, "startTimestamp"));
            var to = Date(Arg(args, "endTimestamp"));
            var start = Date(item.GetValue("startTimestamp", NoCase));
            if (start == null || (from == null && to == null)) return true;
            var end = EndOf(item.GetValue("endDate", NoCase)) ?? EndOf(item.GetValue("recurEnd", NoCase))
                      ?? Date(item.GetValue("endTimestamp", NoCase)) ?? start;
            return (to == null || start <= to) && (from == null || end >= from);
        }

        /// <summary>A field by name in any case, on the record or else in its nested objects, nearest first.</summary>
        private static JToken Lookup(JObject item, string name)
        {
            var queue = new Queue<JObject>(new[] { item });
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                var found = current.GetValue(name, NoCase);
                if (found != null) return found;
                foreach (var child in current.Properties().Select(p => p.Value).OfType<JObject>()) queue.Enqueue(child);
            }
            return null;
        }

        private static Dictionary<string, JToken> Args(JObject data)
        {
            // The first of two keys differing only in case wins (startTimestamp before StartTimestamp).
            var args = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);
            foreach (var property in data.Properties().Where(p => !args.ContainsKey(p.Name))) args[property.Name] = property.Value;
            return args;
        }

        private static JToken Arg(Dictionary<string, JToken> args, string key) =>
            args.TryGetValue(key, out var value) && value.Type != JTokenType.Null ? value : null;

        private static bool Flag(Dictionary<string, JToken> args, string key) => Text(Arg(args, key)).Equals("true", NoCase);

        private static string Text(JToken token) =>
            token == null || token.Type == JTokenType.Null ? "" :
            token is JValue value ? (value.Value is bool b ? (b ? "true" : "false") : Convert.ToString(value.Value, CultureInfo.InvariantCulture)) :
            token.ToString(Formatting.None);

        private static bool Same(JToken a, JToken b) => a != null && b != null && Text(a).Equals(Text(b), NoCase);

        private static DateTime? Date(JToken token) =>
            DateTime.TryParse(Text(token), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var date) ? date : (DateTime?)null;

        // A bare date as an end means the whole of that day.
        private static DateTime? EndOf(JToken token) =>
            Text(token).Trim().Length <= 10 ? Date(token)?.AddDays(1).AddSeconds(-1) : Date(token);

        private static string Now() => DateTime.Now.ToString(Format);

        // Seed strings "@today", "@today+3" and "@today-1 14:30" become dates relative to the start.
        private static JToken Resolve(JToken token)
        {
            if (token is JObject o)
                foreach (var property in o.Properties().ToList())
                {
                    var resolved = Resolve(property.Value);
                    if (resolved != property.Value) property.Value = resolved;
                }
            if (token is JArray a)
                for (var i = 0; i < a.Count; i++)
                {
                    var resolved = Resolve(a[i]);
                    if (resolved != a[i]) a[i] = resolved;
                }
            if (!(token is JValue v) || v.Type != JTokenType.String) return token;
            var match = Regex.Match((string)v, @"^@today([+-]\d+)?(?: (\d{1,2}):(\d{2}))?$");
            if (!match.Success) return token;
            var day = DateTime.Today.AddDays(match.Groups[1].Success ? int.Parse(match.Groups[1].Value) : 0);
            return match.Groups[2].Success
                ? day.AddHours(int.Parse(match.Groups[2].Value)).AddMinutes(int.Parse(match.Groups[3].Value)).ToString(Format)
                : day.ToString("yyyy-MM-dd");
        }

        // ---- recurring series ----------------------------------------------------------------

        private IEnumerable<JObject> Occurrences(Resource series, JObject master) =>
            Find(series.Option("occurrences")).Items.Where(o => Same(o["recurringId"], master["id"])).OrderBy(o => Date(o["startTimestamp"]));

        private void RemoveOccurrences(Resource series, JObject master) =>
            Find(series.Option("occurrences")).Items.RemoveAll(o => Same(o["recurringId"], master["id"]));

        /// <summary>Adds one record to the occurrence resource per date of the series; returns how many.</summary>
        private int Generate(Resource series, JObject master)
        {
            var target = Find(series.Option("occurrences"));
            var start = Date(master.GetValue("startTimestamp", NoCase)) ?? throw new ApiException(1, "Missing startTimestamp");
            var end = Date(master.GetValue("endTimestamp", NoCase)) ?? start;
            var length = end.TimeOfDay - start.TimeOfDay;
            if (length <= TimeSpan.Zero) length += TimeSpan.FromDays(1);
            var shared = new JObject(master.Properties().Where(p => !SeriesKeys.Contains(p.Name)).Select(p => new JProperty(p.Name, p.Value.DeepClone())));
            var count = 0;
            foreach (var day in Dates(master, start))
            {
                var occurrence = new JObject { ["id"] = _nextId++, ["createTimestamp"] = Now() };
                Merge(target, occurrence, shared);
                Defaults(target, occurrence);
                occurrence["recurringId"] = master["id"];
                occurrence["startTimestamp"] = (day + start.TimeOfDay).ToString(Format);
                occurrence["endTimestamp"] = (day + start.TimeOfDay + length).ToString(Format);
                Stamp(occurrence);
                target.Items.Add(occurrence);
                count++;
            }
            return count;
        }

        /// <summary>Adds the schedule and master appointment the add-in reads from a series.</summary>
        private void Describe(Resource series, JObject master)
        {
            var occurrences = Occurrences(series, master).ToList();
            var first = occurrences.FirstOrDefault() ?? master;
            var services = (master.GetValue("services", NoCase) as JArray)?.Select(s => (int?)s ?? 0).ToList() ?? new List<int>();
            var created = master["createTimestamp"] ?? Now();
            var roomId = (int?)master.GetValue("roomId", NoCase) ?? 0;
            var endDate = EndOf(master.GetValue("endDate", NoCase)) ?? EndOf(master.GetValue("recurEnd", NoCase))
                          ?? Date(occurrences.LastOrDefault()?["startTimestamp"]);
            master["recurringAppointmentSchedule"] = new JObject
            {
                ["startDate"] = Date(master.GetValue("startTimestamp", NoCase))?.ToString("yyyy-MM-dd"),
                ["endDate"] = endDate?.ToString("yyyy-MM-dd"),
                ["recurrenceRule"] = master.GetValue("recurrenceRule", NoCase)
            };
            if (master["failedStartDates"] == null) master["failedStartDates"] = new JArray();
            // The occurrences as recurringObjects: a reserve series' subject is its first one's description.
            master["recurringObjects"] = new JArray(occurrences.Select(o => o.DeepClone()));
            master["masterAppointment"] = new JObject
            {
                ["id"] = master["id"],
                ["customerId"] = master.GetValue("customerId", NoCase) ?? 0,
                ["recurringAppointmentId"] = master["id"],
                ["externalNotes"] = master.GetValue("body", NoCase),
                ["reason"] = master.GetValue("reason", NoCase),
                ["startTimeStamp"] = master.GetValue("startTimestamp", NoCase),
                // The master appointment spans the series: from its start to its end date at the occurrences' end time.
                ["endTimeStamp"] = endDate != null && Date(first.GetValue("endTimestamp", NoCase)) is DateTime last
                    ? (endDate.Value.Date + last.TimeOfDay).ToString(Format) : master.GetValue("endTimestamp", NoCase),
                ["createTimestamp"] = created,
                ["lastUpdateTimestamp"] = master["lastUpdateTimestamp"] ?? created,
                ["deleted"] = false,
                ["appointmentService"] = new JArray(new JObject
                {
                    ["id"] = master["id"],
                    ["appointmentId"] = first["id"],
                    ["locationId"] = master.GetValue("clientId", NoCase) ?? 0,
                    ["serviceId"] = services.FirstOrDefault(),
                    ["startTimestamp"] = first.GetValue("startTimestamp", NoCase),
                    ["endTimestamp"] = first.GetValue("endTimestamp", NoCase),
                    ["appointmentStatusId"] = first.GetValue("statusId", NoCase) ?? 0,
                    ["createTimestamp"] = created,
                    ["lastUpdateTimestamp"] = master["lastUpdateTimestamp"] ?? created,
                    ["appointmentServiceAddon"] = new JArray(services.Skip(1).Select(s => new JObject { ["serviceId"] = s })),
                    ["appointmentServiceRoom"] = new JArray(roomId > 0 ? new[] { new JObject { ["roomId"] = roomId } } : new JObject[0]),
                    ["appointmentServiceEmployee"] = new JArray(new JObject { ["employeeId"] = master.GetValue("employeeId", NoCase) ?? 0 })
                })
            };
        }

        /// <summary>
        /// The dates of a series from its recurrenceRule (FREQ, INTERVAL, BYDAY, BYSETPOS, COUNT, UNTIL),
        /// or from recurAt ("every", "every other", ..., "first", ..., "last") and recurOn ("day",
        /// "week", "month", "year" or days such as "mon,wed"), up to endDate or recurEnd.
        /// </summary>
        private static IEnumerable<DateTime> Dates(JObject master, DateTime start)
        {
            var rule = ((string)master.GetValue("recurrenceRule", NoCase) ?? "").Split(';').Select(p => p.Split('='))
                .Where(p => p.Length == 2).ToDictionary(p => p[0].Trim().ToUpperInvariant(), p => p[1].Trim().ToUpperInvariant());
            string Part(string name) => rule.TryGetValue(name, out var value) ? value : null;
            var names = new[] { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };
            List<DayOfWeek> DaysOf(string list) => list.Split(',')
                .Select(d => Array.IndexOf(names, new string(d.Where(char.IsLetter).ToArray()).ToUpperInvariant().PadRight(2).Substring(0, 2)))
                .Where(i => i >= 0).Select(i => (DayOfWeek)i).ToList();

            var freq = Part("FREQ");
            var interval = int.TryParse(Part("INTERVAL"), out var n) && n > 0 ? n : 1;
            var setPos = int.TryParse(Part("BYSETPOS"), out var p) ? p : 0;
            var days = Part("BYDAY") != null ? DaysOf(Part("BYDAY")) : new List<DayOfWeek>();
            if (freq == null)
            {
                var at = ((string)master.GetValue("recurAt", NoCase) ?? "every").Trim().ToLowerInvariant();
                var on = ((string)master.GetValue("recurOn", NoCase) ?? "week").Trim().ToLowerInvariant();
                var everies = new[] { "every", "every other", "every third", "every fourth", "every fifth", "every sixth", "every sevent", "every eighth" };
                interval = Array.FindLastIndex(everies, at.StartsWith) + 1;
                if (interval == 0) interval = 1;
                setPos = at == "last" ? -1 : Array.IndexOf(new[] { "first", "second", "third", "fourth" }, at) + 1;
                freq = on == "day" ? "DAILY" : on == "month" ? "MONTHLY" : on == "year" ? "YEARLY" : setPos != 0 ? "MONTHLY" : "WEEKLY";
                if (!new[] { "day", "week", "month", "year" }.Contains(on)) days = DaysOf(on);
            }
            var until = Part("UNTIL") != null && DateTime.TryParseExact(Part("UNTIL").Substring(0, Math.Min(8, Part("UNTIL").Length)), "yyyyMMdd",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out var u) ? u : (DateTime?)null;
            var last = until ?? EndOf(master.GetValue("endDate", NoCase)) ?? EndOf(master.GetValue("recurEnd", NoCase)) ?? start.AddYears(1);
            var count = int.TryParse(Part("COUNT"), out var c) ? c : 500;

            bool Occurs(DateTime day)
            {
                switch (freq)
                {
                    case "DAILY":
                        return (day - start.Date).Days % interval == 0;
                    case "WEEKLY":
                        return (day - start.Date.AddDays(-(int)start.DayOfWeek)).Days / 7 % interval == 0
                               && (days.Count == 0 ? day.DayOfWeek == start.DayOfWeek : days.Contains(day.DayOfWeek));
                    case "MONTHLY":
                        if (((day.Year - start.Year) * 12 + day.Month - start.Month) % interval != 0) return false;
                        if (days.Count == 0) return day.Day == start.Day;
                        return days.Contains(day.DayOfWeek)
                               && (setPos == 0 || (setPos > 0 ? (day.Day - 1) / 7 + 1 == setPos : day.AddDays(7).Month != day.Month));
                    case "YEARLY":
                        return (day.Year - start.Year) % interval == 0 && day.Month == start.Month && day.Day == start.Day;
                    default:
                        return false;
                }
            }

            var found = 0;
            for (var day = start.Date; day <= last.Date && found < count; day = day.AddDays(1))
                if (Occurs(day))
                {
                    found++;
                    yield return day;
                }
        }

        // ---- appointment grid ----------------------------------------------------------------

        /// <summary>Open slots per day for the asked services (or one grid step) where the employee has nothing booked.</summary>
        private IEnumerable<JObject> Grid(Dictionary<string, JToken> args)
        {
            var grid = (JObject)_seed["grid"];
            var from = Date(Arg(args, "startTimestamp")) ?? DateTime.Today;
            var to = Date(Arg(args, "endTimestamp")) ?? from.Date.AddDays(1).AddSeconds(-1);
            var employee = Arg(args, "employeeId");
            var services = (Arg(args, "services") as JArray)?.ToList() ?? new List<JToken>();
            var step = (int)grid["slotMinutes"];
            var length = services.Count == 0 ? step : services.Sum(s => Duration(employee, s, step));
            var open = TimeSpan.Parse((string)grid["open"], CultureInfo.InvariantCulture);
            var close = TimeSpan.Parse((string)grid["close"], CultureInfo.InvariantCulture);
            var client = Arg(args, "clientId") ?? Find((string)grid["locations"]).Items.FirstOrDefault()?["id"];
            for (var day = from.Date; day <= to; day = day.AddDays(1))
            {
                var slots = new JArray();
                for (var time = day + open; time.AddMinutes(length) <= day + close; time = time.AddMinutes(step))
                    if (time >= from && time.AddMinutes(length) <= to && !Busy(grid, employee, time, time.AddMinutes(length)))
                        slots.Add(new JObject
                        {
                            ["startTimestamp"] = time.ToString(Format),
                            ["endTimestamp"] = time.AddMinutes(length).ToString(Format),
                            ["slotDuration"] = length,
                            ["numberOfSpots"] = 1,
                            ["numberOfSpotsTaken"] = 0
                        });
                yield return new JObject
                {
                    ["clientId"] = client,
                    ["employeeId"] = employee,
                    ["serviceId"] = services.FirstOrDefault() ?? 0,
                    ["services"] = new JArray(services),
                    ["startTimestamp"] = (day + open).ToString(Format),
                    ["endTimestamp"] = (day + close).ToString(Format),
                    ["duration"] = length,
                    ["slots"] = slots
                };
            }
        }

        // The employee's own duration for a service where it has one, else the service's.
        private int Duration(JToken employee, JToken service, int fallback)
        {
            var grid = (JObject)_seed["grid"];
            var own = Find((string)grid["employeeServices"]).Items
                .FirstOrDefault(i => Same(i["serviceId"], service) && (employee == null || Same(i["employeeId"], employee)));
            var duration = (int?)own?["duration"] ?? 0;
            return duration > 0 ? duration : (int?)Find((string)grid["services"]).Items.FirstOrDefault(i => Same(i["id"], service))?["duration"] ?? fallback;
        }

        private bool Busy(JObject grid, JToken employee, DateTime start, DateTime end) =>
            grid["busy"].Values<string>().SelectMany(name => Find(name).Items).Any(i =>
                (employee == null || Same(i.GetValue("employeeId", NoCase), employee))
                && Date(i.GetValue("startTimestamp", NoCase)) < end && Date(i.GetValue("endTimestamp", NoCase)) > start);
    }
}
