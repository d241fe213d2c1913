/*
 * Drives the running program's dialogs from the test thread and checks what each one changes in
 * the main window, the profile and the files it writes. Each test acts through ProgramHost, which
 * reaches the program's windows and private members by name and runs code on the UI thread with Ui
 * or Post, and through StandIn, which sets the variables and sends the events the program reads.
 * The constructor connects and records which positions already exist, and Dispose closes leftover
 * dialogs and deletes every position a test added. Some tests call ProgramHost.Quit and then reach
 * the program again, so the profile has to carry their settings and paths across the restart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.Helpers;
using WhereAreMyAircraft.Logbook;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    /// <summary>
    /// The windows the main window opens: settings, destination finder, saved-aircraft list,
    /// account migration at start, pause window and the self-closing messages.
    /// </summary>
    public class DialogTests : IDisposable
    {
        /// <summary>
        /// Aircraft titles used for the saved positions; SaveAs matches a saved position by title,
        /// so the two must differ.
        /// </summary>
        private const string Own = "Mooney Bravo";
        private const string Other = "Extra 300S";
        /// <summary>
        /// Fixed spot all saved positions are placed at or measured from; the third value is the
        /// altitude.
        /// </summary>
        private static readonly GeoLocation Ramp = new GeoLocation(47.456422, -122.308194, 433);

        /// <summary>
        /// Guids of the positions present before the test, so Dispose can tell which ones the test
        /// added.
        /// </summary>
        private readonly List<string> oldGuids;

        /// <summary>
        /// Main window and profile, fetched from the program on each access, so they refer to the
        /// current instance after a restart.
        /// </summary>
        private static MainDialog main { get { return ProgramHost.Main; } }
        private static Definitions profile { get { return ProgramHost.Get<Definitions>("profile"); } }

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one and Dispose
        /// after it.
        /// </summary>
        public DialogTests()
        {
            ProgramHost.Connect();
            // The database list is read on the UI thread because the program changes it from
            // there.
            oldGuids = ProgramHost.Ui(() => profile.database.positions.Select(p => p.guid).ToList());
        }

        /// <summary>
        /// Closes the windows a test left open and removes the positions it saved.
        /// </summary>
        public void Dispose()
        {
            // After a test that ends with the program stopped there is nothing to close or remove.
            if (!ProgramHost.IsRunning)
                return;
            ProgramHost.Ui(() =>
            {
                // ToList copies the forms first because closing one removes it from OpenForms
                // while it is being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is TimedMessage || f is SelectPosition || f is DestinationFinder || f is AppSettings).ToList())
                    f.Close();
                foreach (AircraftPosition pos in profile.database.positions.Where(p => !oldGuids.Contains(p.guid)).ToList())
                {
                    // The model is removed from the main window before its position leaves the
                    // list; the database file is then written and the combo box reloaded from the
                    // shortened list.
                    main.RemoveOneModel(pos.guid);
                    profile.database.positions.Remove(pos);
                }
                profile.WritePositionDatabase(false);
                main.ReloadPositionCombobox();
            });
        }

        // ---- helpers ------------------------------------------------------------------------

        /// <summary>
        /// Puts the user into an aircraft at a place and saves it with "Save position now".
        /// </summary>
        private static AircraftPosition SaveAs(string title, GeoLocation at)
        {
            StandIn.SetVariable("TITLE", title);
            StandIn.SetVariable("PLANE LATITUDE", at.Latitude);
            StandIn.SetVariable("PLANE LONGITUDE", at.Longitude);
            // Waits until the program has taken up the new title and place, less than one foot
            // from the target, and allows saving.
            Assert.True(ProgramHost.WaitFor(() => main.userPosition.Title == title && GeoCalc.distanceFeet(main.userPosition, at) < 1
                && ProgramHost.Get<Button>("buttonSave").Enabled, 10));
            // One second earlier than now, so a save stamped in the same second still counts,
            // while older positions with the same title do not.
            DateTime start = DateTime.Now.AddSeconds(-1);
            Assert.True(ProgramHost.Click("buttonSave"));
            AircraftPosition pos = null;
            // Returns only once the new position is in the database and the list under
            // SavedFlightsFIFO is empty, so nothing of the save is still waiting in that list.
            Assert.True(ProgramHost.WaitFor(() => (pos = profile.database.positions.FirstOrDefault(p => p.title == title && p.timestamp >= start)) != null
                && ProgramHost.Get<List<string>>("SavedFlightsFIFO").Count == 0));
            return pos;
        }

        /// <summary>
        /// Starts the program again and answers the account question it asks while its main window
        /// loads (only the question's own form is touched until the start has ended).
        /// </summary>
        private static void StartAndAnswer(string button, string oldAccount)
        {
            // The getter runs on another thread because starting blocks until the account question
            // is answered.
            Task start = Task.Run(() => ProgramHost.Main);
            MigrateAccount ask = null;
            // Polls every 100 ms for up to 300 rounds (30 seconds) until the question form exists
            // and has a window handle, because Invoke needs that handle.
            for (int i = 0; i < 300 && (ask == null || !ask.IsHandleCreated); i++)
            {
                Thread.Sleep(100);
                // OpenForms can change while it is read from this thread, which throws
                // InvalidOperationException; the next round simply tries again.
                try { ask = Application.OpenForms.OfType<MigrateAccount>().FirstOrDefault(); }
                catch (InvalidOperationException) { }
            }
            Assert.NotNull(ask);
            // The buttons and the label are private fields, so they are found by field name; the
            // button argument must be one of those field names, such as buttonNo.
            Button b = (Button)typeof(MigrateAccount).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ask);
            Label question = (Label)typeof(MigrateAccount).GetField("lblQuestion", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ask);
            // The label is read and the button clicked through Invoke, on the thread that owns the
            // question form.
            string text = (string)ask.Invoke(new Func<string>(() => question.Text));
            ask.Invoke(new Action(() => b.PerformClick()));
            // The text is checked only after the click and the finished start; a failing check
            // before the click would leave the question open and the start blocked.
            Assert.True(start.Wait(60000));
            Assert.Contains(oldAccount, text);
        }

        /// <summary>
        /// Opens the settings with a main window button, sets one setting in the property grid and
        /// closes the window; returns the value the grid showed before.
        /// </summary>
        private static object ChangeSetting(string button, string setting, object value)
        {
            Assert.True(ProgramHost.Click(button));
            AppSettings settings = ProgramHost.OpenForm<AppSettings>();
            PropertyGrid grid = ProgramHost.Get<PropertyGrid>(settings, "pgSettings");
            object old = ProgramHost.Ui(() =>
            {
                // The setting is changed through its property descriptor on the grid's object, not
                // by typing in the grid; an unknown setting name gives a null descriptor.
                PropertyDescriptor shown = TypeDescriptor.GetProperties(grid.SelectedObject)[setting];
                object before = shown.GetValue(grid.SelectedObject);
                shown.SetValue(grid.SelectedObject, value);
                return before;
            });
            // Waiting for the window to hide makes sure the close has run before the caller checks
            // the profile or its file.
            Assert.True(ProgramHost.Click(settings, "buttonClose"));
            Assert.True(ProgramHost.WaitFor(() => !settings.Visible));
            return old;
        }

        /// <summary>
        /// Stores an airport the way the database editor's scenery scan does: its runways, then the
        /// airport itself, in one transaction.
        /// </summary>
        private static void AddScannedAirport(string icao, GeoLocation from, double bearing, double nm, double runwayFeet)
        {
            // The airport lies nm nautical miles from the start point on the given bearing; its
            // single runway sits at the same point with the given length.
            GeoLocation at = GeoCalc.FindPointAtDistanceFrom(from, bearing, nm);
            ProgramHost.Ui(() =>
            {
                profile.gateinfo.BeginTransaction();
                profile.gateinfo.AddRunway(new RunwayInformation { icao = icao, latitude = at.Latitude, longitude = at.Longitude, heading = 90, length = runwayFeet, width = 150, rwnum = 9, rwid = "" });
                profile.gateinfo.AddAirport(new AirportInformation { icao = icao, latitude = at.Latitude, longitude = at.Longitude });
                profile.gateinfo.CommitTransaction();
            });
        }

        /// <summary>
        /// One string per result row, its cells' shown text joined by " | ", the form the
        /// destination asserts compare against.
        /// </summary>
        private static List<string> Rows(DestinationFinder finder)
        {
            return ProgramHost.Ui(() => ProgramHost.Get<DataGridView>(finder, "dgvDestinations").Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue))).ToList());
        }

        // ---- jobs -------------------------------------------------------------------------------

        // A setting changed in the settings window is used at once, written to the profile and
        // read again at the next start; the time machine's Settings button opens the same window.
        [Fact]
        public void SettingChangedInTheSettingsWindowIsUsedAndKeptAfterARestart()
        {
            // A forward speed of 5 makes the program disable saving, which is the effect the
            // speed-check setting must switch off.
            StandIn.SetVariable("VELOCITY BODY Z", 5);
            try
            {
                Assert.True(ProgramHost.WaitFor(() => !ProgramHost.Get<Button>("buttonSave").Enabled));
                // Asserts the grid showed false before, then checks that the Save button becomes
                // enabled without a restart and that the setting is in the config file.
                Assert.Equal(false, ChangeSetting("buttonSettings", "DisableSpeedCheck", true));
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>("buttonSave").Enabled));
                Assert.Contains("<disableSpeedCheck>true</disableSpeedCheck>", File.ReadAllText(profile.configFile));

                // the next start reads it from the profile
                ProgramHost.Quit();
                // After Quit, reading through the time machine's Settings button must show true,
                // which could only come from the profile read at the new start.
                Assert.Equal(true, ChangeSetting("ibTimeMachine", "DisableSpeedCheck", false));
                Assert.Contains("<disableSpeedCheck>false</disableSpeedCheck>", File.ReadAllText(profile.configFile));
            }
            finally
            {
                StandIn.SetVariable("VELOCITY BODY Z", 0);
                // The setting is reset only when a failed step left it on, so later tests keep the
                // speed check.
                if (ProgramHost.Ui(() => profile.DisableSpeedCheck))
                    ChangeSetting("buttonSettings", "DisableSpeedCheck", false);
            }
        }

        // Airports filled by a scan are found around the user by distance or by flight time at the
        // cruise speed (190 kn), with a runway in the length range, nearest first; the ranges are
        // kept in the profile.
        [Fact]
        public void DestinationsAroundTheUserComeFromTheScannedAirports()
        {
            GeoLocation here = ProgramHost.Ui(() => main.userPosition.clone());
            // The search ranges and the add-on-only flag are changed by the finder, so the six
            // ranges are kept here and restored in finally.
            double[] kept = ProgramHost.Ui(() => new[] { profile.DTimeFrom, profile.DTimeTo, profile.DDistanceFrom, profile.DDistanceTo, profile.DRwLenFrom, profile.DRwLenTo });
            bool noAddons = ProgramHost.Ui(() => profile.gateinfo.GetNumberOfAddonAirports() == 0);
            object cruise = StandIn.GetVariable("ESTIMATED CRUISE SPEED");
            // Distance 100 to 300 nm and runway 3000 to 20000 ft leave ZZ01 (200 nm) and ZZ02 (120
            // nm); ZZ03 is too near, ZZ04's 2000 ft runway too short, ZZ05 too far.
            AddScannedAirport("ZZ01", here, 90, 200, 6000);
            AddScannedAirport("ZZ02", here, 10, 120, 9000);
            AddScannedAirport("ZZ03", here, 180, 50, 9000);
            AddScannedAirport("ZZ04", here, 270, 150, 2000);
            AddScannedAirport("ZZ05", here, 45, 400, 9000);
            try
            {
                Assert.True(ProgramHost.Click("ibDestinations"));
                DestinationFinder finder = ProgramHost.OpenForm<DestinationFinder>();
                ProgramHost.Ui(() =>
                {
                    ProgramHost.Get<NumericUpDown>(finder, "nudDistanceFrom").Value = 100;
                    ProgramHost.Get<NumericUpDown>(finder, "nudDistanceTo").Value = 300;
                    ProgramHost.Get<NumericUpDown>(finder, "nudRwLenFrom").Value = 3000;
                    ProgramHost.Get<NumericUpDown>(finder, "nudRwLenTo").Value = 20000;
                    ProgramHost.Get<NumericUpDown>(finder, "nudTimeFrom").Value = 30;
                    ProgramHost.Get<NumericUpDown>(finder, "nudTimeTo").Value = 45;
                    ProgramHost.Get<CheckBox>(finder, "cbAddonOnly").Checked = false;
                });

                Assert.True(ProgramHost.Click(finder, "buttonFindDistance"));
                Assert.True(ProgramHost.WaitFor(() => Rows(finder).Count > 0));
                // Times at 190 kn: 120 nm takes 0.63 h, shown as 38 m; 200 nm takes 1.05 h, shown
                // as 1h 3m. ZZ02 comes first as the nearer one.
                Assert.Equal(new[] { "ZZ02 | ZZ02 | 120 nm/ 38 m | 10°", "ZZ01 | ZZ01 | 200 nm/ 1h 3m | 90°" }, Rows(finder));

                // 30 to 45 minutes at 190 kn: 95 to 142.5 nm
                Assert.True(ProgramHost.Click(finder, "buttonFindTime"));
                Assert.True(ProgramHost.WaitFor(() => Rows(finder).Count == 1));
                Assert.StartsWith("ZZ02 |", Rows(finder)[0]);

                // an unknown cruise speed: no search by time, distances without times
                StandIn.SetVariable("ESTIMATED CRUISE SPEED", 0.0);
                // Waits for the program to see the zero speed before the finder is asked,
                // otherwise the old 190 kn would still be used.
                Assert.True(ProgramHost.WaitFor(() => main.userPosition.CruiseSpeed == 0));
                Assert.True(ProgramHost.Click(finder, "buttonFindTime"));
                TimedMessage message = ProgramHost.OpenForm<TimedMessage>(10);
                Assert.Contains("unknown", ProgramHost.Get<Label>(message, "lblMessage").Text);
                ProgramHost.Ui(() => message.Close());
                Assert.True(ProgramHost.Click(finder, "buttonFindDistance"));
                // With no cruise speed the distance column drops the time part, as in "120 nm"
                // against "120 nm/ 38 m" above.
                Assert.True(ProgramHost.WaitFor(() => Rows(finder).Count == 2 && Rows(finder)[0] == "ZZ02 | ZZ02 | 120 nm | 10°"));

                // add-on airports only: those the scan found in add-on scenery
                GeoLocation addon = GeoCalc.FindPointAtDistanceFrom(here, 90, 200);
                // ZZ01 is entered again as an add-on airport at the same point; with add-on only
                // checked it is the single row, its description shown in capitals.
                ProgramHost.Ui(() => profile.gateinfo.AddAddonAirport(new AirportInformation { icao = "ZZ01", description = "Addon field", latitude = addon.Latitude, longitude = addon.Longitude }));
                ProgramHost.Ui(() => ProgramHost.Get<CheckBox>(finder, "cbAddonOnly").Checked = true);
                Assert.True(ProgramHost.Click(finder, "buttonFindDistance"));
                Assert.True(ProgramHost.WaitFor(() => Rows(finder).Count == 1 && Rows(finder)[0].StartsWith("ZZ01 | ADDON FIELD")));

                Assert.True(ProgramHost.Click(finder, "buttonClose"));
                // Closing disposes the finder and clears the main window's myDestFinderWindow
                // reference.
                Assert.True(ProgramHost.WaitFor(() => finder.IsDisposed && ProgramHost.Get<DestinationFinder>("myDestFinderWindow") == null));
                // The values typed into the finder are written back to the profile on close.
                Assert.Equal(new[] { 30.0, 45, 100, 300, 3000, 20000 }, ProgramHost.Ui(() => new[] { profile.DTimeFrom, profile.DTimeTo, profile.DDistanceFrom, profile.DDistanceTo, profile.DRwLenFrom, profile.DRwLenTo }));
                Assert.True(ProgramHost.Ui(() => profile.AddonDestinationsOnly));
            }
            finally
            {
                StandIn.SetVariable("ESTIMATED CRUISE SPEED", cruise);
                ProgramHost.Ui(() =>
                {
                    foreach (string icao in new[] { "ZZ01", "ZZ02", "ZZ03", "ZZ04", "ZZ05" })
                        profile.gateinfo.ClearSingleAirport(icao);
                    // The add-on list is wiped only when it was empty before the test, so add-on
                    // airports found earlier survive.
                    if (noAddons)
                        profile.gateinfo.ClearAddonAirports();
                    profile.DTimeFrom = kept[0];
                    profile.DTimeTo = kept[1];
                    profile.DDistanceFrom = kept[2];
                    profile.DDistanceTo = kept[3];
                    profile.DRwLenFrom = kept[4];
                    profile.DRwLenTo = kept[5];
                    profile.AddonDestinationsOnly = false;
                });
            }
        }

        // A right click on the saved-aircraft combo box lists the saved aircraft; the one picked
        // there is selected in the main window.
        [Fact]
        public void SavedAircraftPickedFromTheListIsSelectedInTheMainWindow()
        {
            // The other aircraft is saved at a point moved north of the ramp, so the two saved
            // positions lie at different places.
            AircraftPosition other = SaveAs(Other, GeoCalc.FindPointAtDistanceFrom(Ramp, 0, 600, Ramp.Altitude));
            ProgramHost.CloseMessages();
            AircraftPosition own = SaveAs(Own, Ramp);
            ProgramHost.CloseMessages();
            ComboBox combo = ProgramHost.Get<ComboBox>("comboBoxPlaneModels");
            // Starting with the own aircraft selected makes the later change to the other one
            // visible in the combo box.
            ProgramHost.Ui(() => main.SelectAircraft(own.guid));

            // The right click is queued with Post rather than run with Ui, so the test thread can
            // go on to find the list window while the call may still be running.
            ProgramHost.Post(() => ProgramHost.Call(combo, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
            SelectPosition list = ProgramHost.OpenForm<SelectPosition>();
            ProgramHost.Ui(() =>
            {
                DataGridView grid = ProgramHost.Get<DataGridView>(list, "dgvPositions");
                // The list shows one row per saved position, with the guid in the first cell.
                Assert.Equal(profile.database.positions.Count, grid.Rows.Count);
                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == other.guid).Selected = true;
            });
            Assert.True(ProgramHost.Click(list, "buttonSelect"));

            Assert.True(ProgramHost.WaitFor(() => list.IsDisposed));
            // Picking the row closes the list and selects that guid in the combo box.
            Assert.Equal(other.guid, ProgramHost.Ui(() => ((ComboItem)combo.SelectedItem).guid));

            // the list opens again after it was closed
            ProgramHost.Post(() => ProgramHost.Call(combo, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
            // A new, visible list that is not the disposed one; Dispose closes it.
            Assert.True(ProgramHost.WaitFor(() => Application.OpenForms.OfType<SelectPosition>().Any(f => f != list && f.Visible)));
        }

        // A position database whose flight files lie in another account's documents folder makes
        // the program ask at start: No keeps the paths (and asks again), Yes moves them to this
        // account and writes the database. Logbook screenshots alone in another account's folder
        // (of another length than this one's) are moved the same way.
        [Fact]
        public void PathsOfAnotherAccountAreMovedAtStartOnYesAndKeptOnNo()
        {
            AircraftPosition pos = SaveAs(Other, GeoCalc.FindPointAtDistanceFrom(Ramp, 0, 600, Ramp.Altitude));
            ProgramHost.CloseMessages();
            string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The flight file is moved to the same relative path under a temporary folder, as if
            // saved by another account: the part after the documents folder is kept and only the
            // root is swapped.
            string ownFile = pos.flightFile;
            string oldAccount = Path.Combine(Path.GetTempPath(), "OtherAccount");
            string oldFile = oldAccount + ownFile.Substring(home.Length);
            ProgramHost.Ui(() => pos.flightFile = oldFile);
            // The changed path stays only in memory until Quit, which is assumed to write it to
            // the database read by the next start.
            ProgramHost.Quit();

            // No keeps the foreign path, so the next start asks again; Yes then swaps the root
            // back to this account's folder and writes the position file.
            StartAndAnswer("buttonNo", oldAccount);
            Assert.Equal(oldFile, ProgramHost.Ui(() => profile.database.positions.First(p => p.guid == pos.guid).flightFile));
            ProgramHost.Quit();

            StartAndAnswer("buttonYes", oldAccount);
            Assert.Equal(ownFile, ProgramHost.Ui(() => profile.database.positions.First(p => p.guid == pos.guid).flightFile));
            Assert.Contains(ownFile, File.ReadAllText(ProgramHost.Ui(() => profile.positionFile)));

            // A new logbook entry whose only screenshot path points into the other account's
            // folder; after Yes at the next start the path must point to this account's screenshot
            // folder.
            string guid = Guid.NewGuid().ToString().ToUpper();
            string ownShot = Path.Combine(ProgramHost.Ui(() => profile.screenshotsDocumentsPath), "shot.jpg");
            ProgramHost.Ui(() => profile.logBook.AddEntryToLogbook(new LogEntry
            {
                guid = guid, aircraft = Other, departure = new LogSet(0, Ramp.Latitude, Ramp.Longitude, Ramp.Altitude, DateTime.Now),
                arrival = new LogSet(1, Ramp.Latitude, Ramp.Longitude, Ramp.Altitude, DateTime.Now),
                screenshots = new List<ScreenShot> { new ScreenShot(Ramp.Latitude, Ramp.Longitude, Ramp.Altitude, DateTime.Now, oldAccount + ownShot.Substring(home.Length)) }
            }));
            ProgramHost.Quit();
            StartAndAnswer("buttonYes", oldAccount);
            Assert.Equal(ownShot, ProgramHost.Ui(() => profile.GetEntryFromLog(guid).screenshots.Single().fileName));
            // The entry is removed here because Dispose only cleans up saved positions.
            ProgramHost.Ui(() => profile.RemoveEntryFromLog(guid));
        }

        // The Pause event opens the pause window; resuming or the simulator quitting closes it.
        [Fact]
        public void PauseWindowIsShownWhileTheSimulatorIsPaused()
        {
            try
            {
                // A second Pause 1 while the window is open must not open another one; after Pause
                // 0 no pause window may remain.
                Assert.True(StandIn.SendSystemEvent("Pause", 1));
                PauseWindow paused = ProgramHost.OpenForm<PauseWindow>(10);
                Assert.NotNull(paused);
                Assert.True(StandIn.SendSystemEvent("Pause", 1));
                Assert.True(StandIn.SendSystemEvent("Pause", 0));
                Assert.True(ProgramHost.WaitFor(() => paused.IsDisposed && !Application.OpenForms.OfType<PauseWindow>().Any(), 10));

                Assert.True(StandIn.SendSystemEvent("Pause", 1));
                paused = ProgramHost.OpenForm<PauseWindow>(10);
                // The Quit event must close the pause window and drop the simconnect reference.
                Assert.True(StandIn.SendSystemEvent("Quit"));
                Assert.True(ProgramHost.WaitFor(() => paused.IsDisposed && ProgramHost.Get<object>("simconnect") == null, 10));
            }
            finally
            {
                // Sent even when an assert failed, so later tests do not start with the simulator
                // paused.
                StandIn.SendSystemEvent("Pause", 0);
            }
        }
    }
}
