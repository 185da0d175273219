/*
 * Runs every test body on one shared STA thread with a message loop and answers the modal dialogs
 * that body raises. A test queues the dialogs it expects with Press or On, then starts the action
 * that shows them. A 50 ms WinForms timer calls Tick, which matches the frontmost modal form
 * against the head of the queue and posts that step's action. OnUi clears the queue and the Seen
 * log before each body, and afterwards fails the test if a queued dialog never came or an
 * unmatched one had to be cancelled. Session opens a plan copy and starts the add-in, and Online
 * adds a running service and a stored login under the registry key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CalreNex;
using ColService;
using Microsoft.Office.Tools;
using Microsoft.Win32;
using ProjectHost;
using Xunit;

namespace CalreNex.Tests
{
    /// <summary>
    /// Runs each test on one UI thread with a message loop, loads the add-in into the Project
    /// stand-in as its program does, and answers dialogs from a WinForms timer.
    /// </summary>
    public static class Harness
    {
        /// <summary>
        /// Created on the UI thread, so Invoke and BeginInvoke through it run work there. A
        /// non-null value also means that thread is already running.
        /// </summary>
        static Control marshal;
        /// <summary>
        /// Expected dialogs in order; each pair holds a test that a form is the one awaited and the
        /// action to take on it. Only the head is ever tried, so dialogs must arrive in queue
        /// order.
        /// </summary>
        static readonly Queue<Tuple<Func<Form, bool>, Action<Form>>> steps = new Queue<Tuple<Func<Form, bool>, Action<Form>>>();
        /// <summary>
        /// Descriptions of every dialog Tick has handled; one that nothing matched is added with an
        /// "UNEXPECTED" prefix, which makes OnUi fail the test.
        /// </summary>
        public static readonly List<string> Seen = new List<string>();
        /// <summary>
        /// When Tick first saw a modal dialog that the queue head did not match; MaxValue means no
        /// such wait is running.
        /// </summary>
        static DateTime idleSince = DateTime.MaxValue;
        /// <summary>
        /// One folder per test run, named with eight hex digits of a new GUID, for plan copies and
        /// saved plans.
        /// </summary>
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "calrenex-tests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        /// <summary>
        /// Walks five folders up from the test assembly's folder to reach the shared sample plan.
        /// </summary>
        public static readonly string SamplePlan = Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "..", "..", "..", "..", "..", "stubs", "sample.plan");
        public static readonly string SampleData = Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "col-data.json");

        static void StartUi()
        {
            // Starts the thread at most once; later tests reuse it and its timer.
            if (marshal != null) return;
            Directory.CreateDirectory(Dir);
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                marshal = new Control();
                marshal.CreateControl();
                // Reading Handle forces the window handle to exist, which Invoke needs once the
                // loop runs.
                IntPtr h = marshal.Handle;
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += Tick;
                timer.Start();
                // Signalled only after marshal is set, so the caller never sees it null.
                ready.Set();
                // Runs the message loop with no main form, so it lasts until the process ends.
                System.Windows.Forms.Application.Run();
            });
            // WinForms dialogs and COM calls need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            // Background, so the endless loop does not keep the test process alive.
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();
        }

        /// <summary>Runs a test body on the UI thread; every expected dialog must have come.</summary>
        public static void OnUi(Action body)
        {
            Exception error = null;
            StartUi();
            // Invoke blocks until body returns; modal dialogs opened in body run nested loops on
            // this same thread, in which the timer keeps calling Tick.
            marshal.Invoke((Action)(() =>
            {
                // Leftover steps from an earlier failed test would otherwise be matched against
                // this test's dialogs.
                steps.Clear();
                Seen.Clear();
                try { body(); }
                catch (Exception e) { error = e; }
            }));
            // Rethrows on the calling thread with the body's original stack trace.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            // One entry per step left unconsumed, so the failure shows how many expected dialogs
            // never appeared.
            Assert.Empty(steps.Select(s => "a dialog that did not come"));
            Assert.DoesNotContain(Seen, s => s.StartsWith("UNEXPECTED"));
        }

        /// <summary>Runs a test body with the COL stand-in running, a stored login and the add-in loaded.</summary>
        public static void Online(bool samplePlan, Action<Session, ColServer> body)
        {
            OnUi(() =>
            {
                string url;
                ColServer server = StartService(out url);
                StoreLogin(url);
                Session s = new Session(samplePlan);
                try { body(s, server); }
                finally
                {
                    s.Dispose();
                    server.Stop();
                    ClearSettings();
                }
            });
        }

        static void Tick(object sender, EventArgs e)
        {
            // The last visible modal form is the frontmost one; Progress windows are skipped
            // because they close on their own.
            Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !(f is Progress));
            // With no dialog open, any running wait is reset.
            if (form == null) { idleSince = DateTime.MaxValue; return; }
            // Only the queue head is tried, so a later step never matches out of order.
            if (steps.Count > 0 && steps.Peek().Item1(form))
            {
                // Dequeued before the action runs, so the same dialog seen on the next tick cannot
                // take this step again.
                Action<Form> act = steps.Dequeue().Item2;
                idleSince = DateTime.MaxValue;
                Seen.Add(Describe(form));
                marshal.BeginInvoke(act, form);   // outside Tick, so that a dialog it opens gets its ticks
                return;
            }
            // A dialog the head does not match gets five seconds, about a hundred ticks at 50 ms,
            // before it counts as unexpected.
            if (idleSince == DateTime.MaxValue) idleSince = DateTime.Now;
            else if (DateTime.Now - idleSince > TimeSpan.FromSeconds(5))
            {
                Seen.Add("UNEXPECTED " + Describe(form));
                idleSince = DateTime.MaxValue;
                // Cancel is preferred, ignoring the & mnemonic marker; a dialog without it gets
                // its first button.
                Button cancel = Buttons(form).FirstOrDefault(b => b.Text.Replace("&", "") == "Cancel") ?? Buttons(form).First();
                marshal.BeginInvoke((Action)cancel.PerformClick);
            }
        }

        /// <summary>A dialog's title and, for a message box, its text.</summary>
        public static string Describe(Form form)
        {
            // Reads the private msgbox_text field where the form's type has one; other forms fall
            // back to their type name, so a form titled "About" of type AboutBox1 gives "About:
            // AboutBox1".
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return form.Text + ": " + (text != null ? (string)text.GetValue(form) : form.GetType().Name);
        }

        static IEnumerable<Button> Buttons(Control c)
        {
            // Depth-first over all descendants, so buttons inside panels count too.
            return c.Controls.Cast<Control>().SelectMany(x => (x is Button ? new[] { (Button)x } : new Button[0]).Concat(Buttons(x)));
        }

        /// <summary>Expects a dialog that has the button, and presses it.</summary>
        public static void Press(string button, string textContains = "")
        {
            // The default empty textContains matches any dialog with that button; both the test
            // and the click strip '&', so "&Yes" matches "Yes".
            steps.Enqueue(Tuple.Create<Func<Form, bool>, Action<Form>>(
                f => Describe(f).Contains(textContains) && Buttons(f).Any(b => b.Text.Replace("&", "") == button),
                f => Buttons(f).First(b => b.Text.Replace("&", "") == button).PerformClick()));
        }

        /// <summary>Expects a dialog of type T, and does what act says with it.</summary>
        public static void On<T>(Action<T> act) where T : Form
        {
            // Matched by type alone, with no text check.
            steps.Enqueue(Tuple.Create<Func<Form, bool>, Action<Form>>(f => f is T, f => act((T)f)));
        }

        /// <summary>
        /// Searches all nested controls; Single throws unless exactly one has the name.
        /// </summary>
        public static Control Find(Form f, string name) { return f.Controls.Find(name, true).Single(); }
        public static void Ok(Form f) { ((Button)Find(f, "btnOK")).PerformClick(); }

        /// <summary>Pumps messages until the condition holds (a Progress window has closed, say).</summary>
        public static void WaitFor(Func<bool> condition)
        {
            // Pumps messages for up to 30 seconds; DoEvents lets timer ticks and posted actions
            // run while the caller sits on the UI thread.
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!condition() && DateTime.Now < until)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }
            // Checked once more, so a condition that turned true on the last pass still passes.
            Assert.True(condition(), "timed out");
        }

        public static void WaitForProgress()
        {
            WaitFor(() => !System.Windows.Forms.Application.OpenForms.OfType<Progress>().Any());
        }

        /// <summary>
        /// Settings key under HKEY_CURRENT_USER, also read by LoginTests.Stored.
        /// </summary>
        const string Key = @"Software\CalreNex\COL4";

        public static void ClearSettings()
        {
            // false: no error when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
        }

        public static void StoreLogin(string url, string user = "alice")
        {
            // CreateSubKey opens the key if it already exists, so stored values are overwritten.
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
            {
                k.SetValue("ServiceUrl", url);
                k.SetValue("Username", user);
                k.SetValue("Password", "secret");
                k.SetValue("SiteID", "0b7a5c1e-4d2f-4e8a-9b61-3c5d7e9f1a20");
            }
        }

        public static string FreeUrl()
        {
            // Port 0 lets the OS pick a free port; the listener stops at once so a server can bind
            // it, and without one nothing answers there.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>Starts the COL stand-in on a free loopback port with the sample data.</summary>
        public static ColServer StartService(out string url)
        {
            url = FreeUrl();
            ColServer server = new ColServer(url, SampleData);
            server.Start();
            return server;
        }
    }

    /// <summary>The Project stand-in with the add-in loaded, as its program starts them.</summary>
    public sealed class Session : IDisposable
    {
        /// <summary>
        /// New and saved plans land in the run's temporary folder.
        /// </summary>
        public readonly HostApplication App = new HostApplication { DefaultFolder = Harness.Dir };
        public readonly AddInBase AddIn;

        public Session(bool samplePlan = true)
        {
            if (samplePlan)
            {
                // A fresh copy per session, so edits and saves never touch the sample or another
                // test's plan.
                string path = Path.Combine(Harness.Dir, Guid.NewGuid().ToString("N") + ".plan");
                File.Copy(Harness.SamplePlan, path);
                App.Open(path);
            }
            // The plan is already open when the add-in starts.
            AddIn = AddInBase.Start(typeof(ThisAddIn).Assembly, App);
        }

        /// <summary>
        /// The active project, which changes when the add-in opens a new plan.
        /// </summary>
        public HostProject Plan { get { return App.Active; } }
        /// <summary>
        /// Single throws if no task or more than one has the name.
        /// </summary>
        public HostTask Task(string name) { return Plan.TaskList.Single(t => t.Name == name); }

        public HostButton Button(string caption)
        {
            // Expects exactly one popup on the active menu bar, holding the add-in's buttons.
            HostPopup menu = (HostPopup)((HostControls)App.Bars.ActiveMenuBar.Controls).Items.Single();
            return ((HostControls)menu.Controls).Items.Cast<HostButton>().Single(b => b.Caption == caption);
        }

        public void Click(string caption) { Button(caption).Execute(); }

        /// <summary>Links the plan to COL as a synchronized plan is, without raising events.</summary>
        public void Link()
        {
            // Fresh random GUIDs: the plan counts as linked, but the service knows none of these
            // ids.
            Plan.Summary.F["Text11"] = Guid.NewGuid().ToString();
            foreach (HostTask t in Plan.TaskList) t.F["Text20"] = Guid.NewGuid().ToString();
            foreach (HostResource r in Plan.ResourceList) r.F["Text20"] = Guid.NewGuid().ToString();
        }

        public void Dispose() { AddIn.Stop(); }
    }
}

namespace CalreNex.Tests
{
    public static class Reflect
    {
        public static T Field<T>(object o, string name)
        {
            // Reads a private instance field; an unknown name leaves GetField null, and GetValue
            // on it then throws.
            return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
        }
    }
}
