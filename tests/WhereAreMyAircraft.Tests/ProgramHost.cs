using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

// One program (MainDialog and Definitions are singletons) serves every test, one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WhereAreMyAircraft.Tests
{
    /// <summary>
    /// Starts the program through its own entry point (Program.Main) on an STA thread of its own and
    /// lets tests act on its UI thread, as a user would through the main window.
    /// </summary>
    public static class ProgramHost
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private static Thread uiThread;
        private static readonly AutoResetEvent startProgram = new AutoResetEvent(false);
        private static volatile bool running, started;

        /// <summary>
        /// The running main window; the program is started (again) when it is not running. Every
        /// start runs on the same UI thread: WinForms under Mono keeps a window of the first UI
        /// thread for its synchronization context, so a second thread would never get its posts.
        /// </summary>
        public static MainDialog Main
        {
            get
            {
                MainDialog main = Running();
                if (main != null)
                    return main;
                if (uiThread == null)
                {
                    uiThread = new Thread(RunPrograms);
                    uiThread.SetApartmentState(ApartmentState.STA);
                    uiThread.IsBackground = true;
                    uiThread.Start();
                    // At the end of the tests the runtime stops the UI thread; the program closes
                    // then without asking.
                    AppDomain.CurrentDomain.ProcessExit += (s, e) =>
                    {
                        MainDialog last = (MainDialog)typeof(MainDialog).GetField("instance", Any).GetValue(null);
                        if (last != null)
                            typeof(MainDialog).GetField("ShutMeDown", Any).SetValue(last, true);
                    };
                }
                if (!running)
                {
                    // A program that has quit closed its database: a new start is a new process,
                    // so the profile singleton is made again too.
                    if (started)
                        typeof(Definitions).GetField("instance", Any).SetValue(null, null);
                    started = running = true;
                    startProgram.Set();
                }
                // Under Mono a dialog the start shows (from the main window's Load) runs while the
                // main window's handle is still being made; until that is over, InvokeRequired is
                // false and Invoke runs on the calling thread. The start is over once it is true.
                for (int i = 0; i < 600 && ((main = Running()) == null || !main.InvokeRequired); i++)
                    Thread.Sleep(100);
                if (main == null)
                    throw new TimeoutException("The main window did not open.");
                return main;
            }
        }

        private static void RunPrograms()
        {
            while (true)
            {
                startProgram.WaitOne();
                try
                {
                    typeof(MainDialog).Assembly.EntryPoint.Invoke(null, null);
                }
                finally
                {
                    running = false;
                }
            }
        }

        private static MainDialog Running()
        {
            MainDialog main = (MainDialog)typeof(MainDialog).GetField("instance", Any).GetValue(null);
            if (!running || main == null || !main.IsHandleCreated || main.IsDisposed)
                return null;
            return main.Visible ? main : null;
        }

        /// <summary>
        /// Whether the program runs (Program.Main has not returned).
        /// </summary>
        public static bool IsRunning
        {
            get { return running; }
        }

        public static T Ui<T>(Func<T> f)
        {
            return (T)Main.Invoke(f);
        }

        public static void Ui(Action a)
        {
            Main.Invoke(a);
        }

        /// <summary>
        /// Runs an action on the UI thread without waiting for it, for actions that open modal windows.
        /// </summary>
        public static void Post(Action a)
        {
            Main.BeginInvoke(a);
        }

        /// <summary>
        /// A field of an object (private ones included); read on the UI thread.
        /// </summary>
        public static T Get<T>(object owner, string name)
        {
            return Ui(() => (T)Member(owner, name).GetValue(owner));
        }

        public static T Get<T>(string name)
        {
            return Get<T>(Main, name);
        }

        public static void Set(object owner, string name, object value)
        {
            Ui(() => Member(owner, name).SetValue(owner, value));
        }

        private static FieldInfo Member(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>
        /// Calls a method of an object (private ones included) on the UI thread.
        /// </summary>
        public static object Call(object owner, string name, params object[] args)
        {
            return Ui(() => owner.GetType().GetMethod(name, Any).Invoke(owner, args));
        }

        /// <summary>
        /// Clicks a button of a form (by its field name) as the user does; false when it is disabled
        /// or hidden. The click runs without waiting, since it may open a modal window.
        /// </summary>
        public static bool Click(object form, string button)
        {
            Button b = Get<Button>(form, button);
            if (!Ui(() => b.Enabled && b.Visible))
                return false;
            Post(() => b.PerformClick());
            return true;
        }

        public static bool Click(string button)
        {
            return Click(Main, button);
        }

        /// <summary>
        /// Waits until the condition, checked on the UI thread, holds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (Ui(condition))
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>
        /// Waits until a window is closed and, for a modal one, the code that showed it has gone on:
        /// under Mono a closed modal window's loop runs on, hidden, until the next window message
        /// comes (a test's Invoke is not one).
        /// </summary>
        public static bool WaitClosed(Form form, int seconds = 30)
        {
            return WaitFor(() => (form.IsDisposed || !form.Visible) && !form.Modal, seconds);
        }

        /// <summary>
        /// A shown window of the program of the given type (waits for it), or null; typeName picks
        /// one of Mono's own dialog forms by class name. Closed modal windows stay hidden in the
        /// list of open forms under Mono.
        /// </summary>
        public static T OpenForm<T>(int seconds = 30, string typeName = null) where T : Form
        {
            T form = null;
            WaitFor(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (typeName == null || f.GetType().Name == typeName))) != null, seconds);
            return form;
        }

        /// <summary>
        /// Closes the self-closing messages the program shows, so the next step need not wait.
        /// </summary>
        public static void CloseMessages()
        {
            Ui(() =>
            {
                foreach (Helpers.TimedMessage m in Application.OpenForms.OfType<Helpers.TimedMessage>().ToList())
                    m.Close();
            });
        }

        /// <summary>
        /// Quits the program with Close and Yes.
        /// </summary>
        public static void Quit()
        {
            // Under Mono a closed modal window's loop runs on, hidden, until the next window message
            // comes (a test's Invoke is not one). A main window closed inside that loop does not end
            // Application.Run, as Mono posts the quit only from the main window's own loop; so Quit
            // waits until the UI thread has left every ShowDialog.
            Xunit.Assert.True(WaitFor(() => !new System.Diagnostics.StackTrace().GetFrames().Any(f => f.GetMethod()?.Name == "ShowDialog")));
            Xunit.Assert.True(Click("buttonClose"));
            Xunit.Assert.True(Click(OpenForm<QuitDialog>(), "buttonYes"));
            for (int i = 0; i < 100 && running; i++)
                Thread.Sleep(100);
            Xunit.Assert.False(running);
        }

        /// <summary>
        /// Connects the main window to the simulator stand-in, as the Connect button does, and waits
        /// for the first data of the user aircraft.
        /// </summary>
        public static MainDialog Connect()
        {
            MainDialog main = Main;
            if (Get<object>(main, "simconnect") == null)
                Click(main, "buttonLoad");
            if (!WaitFor(() => main.userPosition != null && main.userPosition.Title != null && StandIn.Current != null, 60))
                throw new TimeoutException("No connection to the simulator stand-in.");
            return main;
        }
    }
}
