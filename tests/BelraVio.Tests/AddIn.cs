using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using BelraVio.Host;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.SyncWorker;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelraVio.Tests
{
    [CollectionDefinition("AddIn")]
    public class AddInCollection : ICollectionFixture<AddIn>
    {
    }

    /// <summary>
    /// The program as it runs: a fresh profile, the booking service stand-in on a free port with
    /// the setting pointing at it, and the add-in started by the host example's Outlook.
    /// </summary>
    public sealed class AddIn : IDisposable
    {
        public const string User = "frontdesk", Password = "salon123";

        public Profile Profile { get; } = new Profile();
        public BookingService.Server Service { get; }
        public OutlookHost Host { get; } = new OutlookHost();

        public AddIn()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Service = new BookingService.Server(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            Service.Start(port);
            Environment.SetEnvironmentVariable("BELRAVIO_SERVER", "http://127.0.0.1:" + port);
            Host.Start();
            WaitForSync();
            SignIn(User, Password);
            WaitForSync();
        }

        /// <summary>Signs in through the settings view, as the ribbon's Settings button opens it.</summary>
        public static BelraVio.OutlookConnectUp.Views.ApplicationSetting SignIn(string user, string password)
        {
            var view = new BelraVio.OutlookConnectUp.Views.ApplicationSetting();
            Ui.Type(view, "txUserName", user);
            Ui.Type(view, "txPassword", password);
            Ui.Click(view, "btnSignIn");
            return view;
        }

        /// <summary>The newest shown view of the type, once it has opened.</summary>
        public static T Opened<T>() where T : Form
        {
            Wait(() => Application.OpenForms.OfType<T>().Any(f => f.Visible), 10);
            return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        /// <summary>The booking service's records of a resource.</summary>
        public Newtonsoft.Json.Linq.JObject[] ServiceItems(string resource)
        {
            lock (Service.Store) return Service.Store.Query(resource, new Newtonsoft.Json.Linq.JObject()).ToArray();
        }

        /// <summary>An appointment booked at the service by someone else; returns its id.</summary>
        public int BookedAtService(int customerId, int serviceId, DateTime start, int minutes, string notes = "")
        {
            lock (Service.Store)
                return (int)Service.Store.Create("appointments", Newtonsoft.Json.Linq.JObject.FromObject(new
                {
                    clientId = 1, clientMasterId = 100, employeeId = 11, customerId, roomId = 1, services = new[] { serviceId },
                    startTimestamp = start.ToApiDateTimeString(), endTimestamp = start.AddMinutes(minutes).ToApiDateTimeString(),
                    statusId = 1, numberInGroup = 1, customerNotes = notes, employeeNotes = ""
                }))["id"];
        }

        /// <summary>The Outlook calendar or contacts item with the given EntryID, or null.</summary>
        public T OutlookItem<T>(string entryId)
        {
            return Host.Outlook.Calendar.Contents.Concat(Host.Outlook.Contacts.Contents)
                .Where(i => i.EntryID == entryId).OfType<T>().SingleOrDefault();
        }

        /// <summary>Pumps the UI until the running synchronisation has ended.</summary>
        public static void WaitForSync()
        {
            Wait(() => SyncApp.SyncTimerStatus != SyncTimerStatus.Syncing, 120);
        }

        /// <summary>Pumps the UI until the condition holds; false when it never does in time.</summary>
        public static bool Wait(Func<bool> condition, int seconds = 30)
        {
            PostToThisThread();
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts (a BackgroundWorker's completion, say)
        /// through one static control, made on the thread that first needed it; xunit runs each
        /// test on a thread of its own, so that control is remade on the thread that pumps.
        /// </summary>
        private static void PostToThisThread()
        {
            var field = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            var control = (Control)field?.GetValue(null);
            if (control == null || !control.InvokeRequired) return;
            var here = new Control();
            here.CreateControl();
            field.SetValue(null, here);
        }

        public void Dispose()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            Host.AddIn.OnShutdown();
            Service.Stop();
            Profile.Dispose();
        }
    }

    /// <summary>
    /// Answers the message boxes that a job shows, as a user would, and keeps their texts.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };

        public System.Collections.Generic.List<string> Texts { get; } = new System.Collections.Generic.List<string>();

        public Dialogs(DialogResult answer = DialogResult.OK)
        {
            _timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && (f.GetType().Name.Contains("MessageBox") || f.GetType() == typeof(Form))).ToList())
                {
                    // Mono's message box draws its message itself and keeps it in msgbox_text.
                    var message = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(box);
                    Texts.Add(message + " " + string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text)) + " " + box.Text);
                    // The add-in's own prompts (Helpers/Prompt) are plain forms: their button is pressed.
                    var button = box.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(x => x.DialogResult == answer);
                    if (button != null) button.PerformClick();
                    box.DialogResult = answer;
                    box.Close();
                }
            };
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
