using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.Logbook;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    /// <summary>
    /// The main window's jobs that run with the simulator: moving the own aircraft with the keys,
    /// flight number and flight plan, the time machine, saved aircraft and objects placed in the
    /// simulator, the in-sim menu and hotkeys, and the automatic logbook.
    /// </summary>
    public class SimulatorJobsTests
    {
        private static readonly string defaultScenario = Environment.GetEnvironmentVariable("SIMCONNECT_STANDIN_SCENARIO");

        private static double Num(string datumName)
        {
            return (double)StandIn.GetVariable(datumName);
        }

        /// <summary>
        /// Connects, waits until the short messages the program shows over the main window (they
        /// disable it) have closed, and until the program knows where the user aircraft is.
        /// </summary>
        private static MainDialog Ready()
        {
            MainDialog main = ProgramHost.Connect();
            Idle();
            Assert.True(ProgramHost.WaitFor(() => Math.Abs(main.userPosition.Latitude - Num("PLANE LATITUDE")) < 1e-6
                && Math.Abs(main.userPosition.Longitude - Num("PLANE LONGITUDE")) < 1e-6));
            return main;
        }

        /// <summary>
        /// A key going down or up in the program's window, as the message loop hands it to the
        /// message filters (the keyboard hook).
        /// </summary>
        private static void Key(Keys key, bool down)
        {
            MainDialog main = ProgramHost.Main;
            ProgramHost.Ui(() =>
            {
                Message m = Message.Create(main.Handle, down ? 0x0100 : 0x0101, (IntPtr)(int)key, IntPtr.Zero);
                Application.FilterMessage(ref m);
            });
        }

        private static void Keys3(Keys key, bool down)
        {
            foreach (Keys k in down ? new[] { Keys.ControlKey, Keys.ShiftKey, key } : new[] { key, Keys.ShiftKey, Keys.ControlKey })
                Key(k, down);
        }

        /// <summary>
        /// Holds Ctrl+Shift+key for most of a second and returns how far (feet) and where to (degrees) the
        /// user aircraft went, and how much its heading turned (degrees).
        /// </summary>
        private static double[] Hold(Keys key)
        {
            double lat = Num("PLANE LATITUDE"), lon = Num("PLANE LONGITUDE"), hdg = Num("PLANE HEADING DEGREES TRUE");
            Keys3(key, true);
            System.Threading.Thread.Sleep(800);
            Keys3(key, false);
            System.Threading.Thread.Sleep(300);
            double lat2 = Num("PLANE LATITUDE"), lon2 = Num("PLANE LONGITUDE");
            return new[]
            {
                GeoCalc.distanceFeet(lat, lon, lat2, lon2),
                GeoCalc.degreeBearing(lat, lon, lat2, lon2),
                GeoCalc.RadiansToDegrees(Num("PLANE HEADING DEGREES TRUE") - hdg)
            };
        }

        // Shift+F12 in the simulator switches the movement mode on; then Ctrl+Shift with the arrows
        // moves the own aircraft along its heading, to the right, and Page Up / Home turn it. Off
        // again (in-sim menu), the same keys do nothing.
        [Fact]
        public void MovesTheOwnAircraftWithTheKeys()
        {
            Ready();
            if (ProgramHost.Get<bool>("movementControlsActive"))
                Assert.True(StandIn.SelectMenuItem("Movement controls off"));
            Assert.True(ProgramHost.WaitFor(() => !ProgramHost.Get<bool>("movementControlsActive")));

            Assert.True(StandIn.SendEvent("Shift+F12"));
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<bool>("movementControlsActive")));
            Assert.Contains("Movement controls off", StandIn.MenuItems);
            double heading = GeoCalc.RadiansToDegrees(Num("PLANE HEADING DEGREES TRUE"));

            double[] forward = Hold(Keys.Up);
            Assert.InRange(forward[0], 2, 40);
            Assert.InRange(GeoCalc.GetAngleBetween(heading, forward[1]), -5, 5);
            double[] right = Hold(Keys.Right);
            Assert.InRange(right[0], 2, 40);
            Assert.InRange(GeoCalc.GetAngleBetween(heading + 90, right[1]), -5, 5);
            double[] turn = Hold(Keys.PageUp);
            Assert.InRange(turn[2], 1, 30);
            turn = Hold(Keys.Home);
            Assert.InRange(turn[2], -30, -1);

            Assert.True(StandIn.SelectMenuItem("Movement controls off"));
            Assert.True(ProgramHost.WaitFor(() => !ProgramHost.Get<bool>("movementControlsActive")));
            Assert.True(Hold(Keys.Up)[0] < 0.1);
        }

        private static string WritePlan(string name, double depLat, double depLon, double arrLat, double arrLon)
        {
            string file = Path.Combine(Definitions.Instance.wamaDocumentsPath, name + ".pln");
            new AiFlightPlan("KAAA", depLat, depLon, "KBBB", arrLat, arrLon, 5000).writeICAOPlanToFile(file);
            return file;
        }

        // Send data writes the flight number into the simulator and loads the plan chosen with
        // Find plan (a cancelled choice starts the auto-minimize countdown again too); the
        // simulator's FlightPlanActivated makes it the current plan, and FlightPlanDeactivated
        // clears it.
        [Fact]
        public void SendsTheFlightNumberAndLoadsTheFlightPlan()
        {
            MainDialog main = Ready();
            // The destination's name holds an ampersand.
            AirportCode named = new AirportCode { icao = "KBBB", description = "Bellevue & Kent" };
            ProgramHost.Ui(() => Definitions.Instance.icaoDB.AirportCodes.Add(named));
            string plan = WritePlan("sendplan", 47.5, -122.3, 47.9, -122.3);
            try
            {
                ProgramHost.Ui(() =>
                {
                    ProgramHost.Get<CheckBox>("cbFlightNumber").Checked = true;
                    ProgramHost.Get<TextBox>("tbFlightNumber").Text = "4711";
                    ProgramHost.Get<CheckBox>("cbFlightPlan").Checked = true;
                });
                foreach (string button in new[] { "cancelButton", "openSaveButton" })
                {
                    Assert.True(ProgramHost.Click("buttonFlightPlan"));
                    Form dialog = ProgramHost.OpenForm<Form>(10, "DialogForm");
                    FileDialog open = ProgramHost.Get<FileDialog>(dialog, "owner");
                    ProgramHost.Post(() =>
                    {
                        ProgramHost.Get<ComboBox>(open, "fileNameComboBox").Text = plan;
                        ProgramHost.Get<Button>(open, button).PerformClick();
                    });
                    Assert.True(ProgramHost.WaitFor(() => !dialog.Visible && ProgramHost.Get<Timer>("minimizeTimer").Enabled, 10));
                }
                Assert.Equal(plan, ProgramHost.Get<string>("flightPlanPath"));
                Assert.True(ProgramHost.Click("buttonSendFltNum"));

                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<AiFlightPlan>("currentFlightPlan") != null));
                Assert.Equal("4711", StandIn.GetVariable("ATC FLIGHT NUMBER"));
                Assert.Equal(plan, StandIn.FlightPlan);
                Assert.Equal(2, ProgramHost.Get<AiFlightPlan>("currentFlightPlan").waypoints.Count);
                Assert.Contains("Display flight plan", StandIn.MenuItems);

                // Without a flight number, Send is not offered.
                ProgramHost.Ui(() => ProgramHost.Get<TextBox>("tbFlightNumber").Text = "");
                Assert.False(ProgramHost.Click("buttonSendFltNum"));
            }
            finally
            {
                StandIn.SendSystemEvent("FlightPlanDeactivated");
                ProgramHost.Ui(() => Definitions.Instance.icaoDB.AirportCodes.Remove(named));
                ProgramHost.Ui(() => ProgramHost.Get<CheckBox>("cbFlightPlan").Checked = false);
                ProgramHost.Set(main, "flightPlanPath", "");
            }
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<AiFlightPlan>("currentFlightPlan") == null));
        }

        private static void PutUser(double lat, double lon)
        {
            StandIn.SetVariable("PLANE LATITUDE", lat);
            StandIn.SetVariable("PLANE LONGITUDE", lon);
        }

        private static bool Rate(double rate, int seconds = 15)
        {
            return ProgramHost.WaitFor(() => Num("SIMULATION RATE") == rate, seconds);
        }

        // Along an active plan the time machine doubles the sim rate up to MaxAcceleration once
        // the aircraft is beyond AutostartDistanceDeparture from the first waypoint, halves it near
        // a waypoint, and steps it back to 1 inside AutostartDistanceArrival of the last one (with
        // auto-pause once) or when it is switched off (checkbox or in-sim menu).
        [Fact]
        public void TimeMachineAcceleratesAlongTheActivePlan()
        {
            MainDialog main = Ready();
            Definitions profile = Definitions.Instance;
            double lat = main.userPosition.Latitude, lon = main.userPosition.Longitude;
            // 30 nm north to 30 nm south of the aircraft; the max. acceleration is 4.
            string plan = WritePlan("tmplan", lat + 0.5, lon, lat - 0.5, lon);
            bool tm = ProgramHost.Get<CheckBox>("cbActivateTM").Checked, autoPause = profile.AutoPause;
            double pauseDistance = profile.PauseDistance;
            Assert.Equal(4, profile.MaxAcceleration);
            Assert.Equal(20, profile.AutostartDistanceDeparture);
            try
            {
                // 10 nm from the departure: not yet.
                PutUser(lat + 0.5 - 10 / 60.0, lon);
                ProgramHost.Ui(() => ProgramHost.Get<CheckBox>("cbActivateTM").Checked = true);
                ProgramHost.Ui(() => main.LoadFlightPlan(plan));
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<AiFlightPlan>("currentFlightPlan") != null));
                Assert.False(Rate(2, 2));

                PutUser(lat, lon);
                Assert.True(Rate(4));
                Assert.False(Rate(8, 2));
                Assert.Contains("Time machine active", StandIn.Texts);

                // 2 nm from the first waypoint: halved, down to 1.
                PutUser(lat + 0.5 - 2 / 60.0, lon);
                Assert.True(Rate(1));
                PutUser(lat, lon);
                Assert.True(Rate(4));

                // 15 nm before the arrival: back to 1 and, with auto-pause at 16 nm, paused once;
                // after resuming it stays at 1 and is not paused again.
                ProgramHost.Ui(() =>
                {
                    profile.AutoPause = true;
                    profile.PauseDistance = 16;
                });
                PutUser(lat - 0.5 + 15 / 60.0, lon);
                Assert.True(Rate(1));
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<bool>("SimPaused")));
                Assert.True(StandIn.SendSystemEvent("Pause", 0));
                Assert.False(Rate(2, 2));
                Assert.False(ProgramHost.Get<bool>("SimPaused"));
                PutUser(lat, lon);

                // Off and on from the in-sim menu, off with the checkbox.
                Assert.True(StandIn.SelectMenuItem("Switch time machine off"));
                Assert.True(ProgramHost.WaitFor(() => !ProgramHost.Get<CheckBox>("cbActivateTM").Checked));
                Assert.True(StandIn.SelectMenuItem("Switch Time machine on"));
                Assert.True(Rate(4));
                ProgramHost.Ui(() => ProgramHost.Get<CheckBox>("cbActivateTM").Checked = false);
                Assert.True(Rate(1));
                Assert.False(ProgramHost.Get<bool>("AccelerationActive"));
            }
            finally
            {
                PutUser(lat, lon);
                StandIn.SendSystemEvent("FlightPlanDeactivated");
                ProgramHost.Ui(() =>
                {
                    ProgramHost.Get<CheckBox>("cbActivateTM").Checked = tm;
                    profile.AutoPause = autoPause;
                    profile.PauseDistance = pauseDistance;
                });
            }
            Assert.True(Rate(1));
        }

        private static AircraftPosition SavedAircraft(string title, double lat, double lon)
        {
            return new AircraftPosition
            {
                guid = Guid.NewGuid().ToString().ToUpper(),
                type = DATABASE_POSITION_TYPE.LIVE,
                title = title,
                latitude = lat,
                longitude = lon,
                altitude = 433,
                heading = 1.0,
                wingspan = 18,
                onGround = 1,
                timestamp = DateTime.Now
            };
        }

        private static SimObject InSim(string title)
        {
            return StandIn.Objects.FirstOrDefault(o => o.Title == title);
        }

        // USER_DATA_LOOP places the saved aircraft and the objects of active scenes within 10 nm
        // in the simulator (AICreate*, the assigned ids kept), and removes them when the user is
        // more than 10 nm away.
        [Fact]
        public void SavedAircraftAndSceneObjectsAppearWithinTenMiles()
        {
            MainDialog main = Ready();
            Definitions profile = Definitions.Instance;
            double lat = main.userPosition.Latitude, lon = main.userPosition.Longitude;
            AircraftPosition parked = SavedAircraft("Spawn Test Cub", lat, lon + 0.01);
            Scene scene = null;
            ObjectPosition crate = null;
            ProgramHost.Ui(() =>
            {
                profile.database.positions.Add(parked);
                scene = profile.AddSceneToDataBase("Spawn test scene");
                crate = profile.AddSceneryToDataBase(scene.guid, new GeoLocation(lat + 0.005, lon, 433) { Title = "Spawn Test Crate" });
            });
            try
            {
                Assert.True(ProgramHost.WaitFor(() => InSim("Spawn Test Cub") != null && InSim("Spawn Test Crate") != null));
                SimObject ac = InSim("Spawn Test Cub"), obj = InSim("Spawn Test Crate");
                Assert.Equal(lat, ac.Latitude, 6);
                Assert.Equal(lon + 0.01, ac.Longitude, 6);
                Assert.Equal(lat + 0.005, obj.Latitude, 6);
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<System.Collections.Generic.List<StaticAircraft>>("staticAircraft")
                    .Any(a => a.guid == parked.guid && a.objectId == ac.Id)));
                Assert.True(ProgramHost.WaitFor(() => main.staticObjects.ContainsKey(crate.guid) && main.staticObjects[crate.guid].objectId == obj.Id));
                // Placed once only.
                System.Threading.Thread.Sleep(2000);
                Assert.Single(StandIn.Objects, o => o.Title == "Spawn Test Cub");
                Assert.Single(StandIn.Objects, o => o.Title == "Spawn Test Crate");

                // The simulator quits (its objects go with it) and starts again: after Connect both
                // are placed again.
                Assert.True(StandIn.SendSystemEvent("Quit"));
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<object>("simconnect") == null));
                Ready();
                Assert.True(ProgramHost.WaitFor(() => InSim("Spawn Test Cub") != null && InSim("Spawn Test Crate") != null));

                // 12 nm away: both are removed.
                PutUser(lat + 0.2, lon);
                Assert.True(ProgramHost.WaitFor(() => InSim("Spawn Test Cub") == null && InSim("Spawn Test Crate") == null));
                Assert.True(ProgramHost.WaitFor(() => !main.staticObjects.ContainsKey(crate.guid)
                    && !ProgramHost.Get<System.Collections.Generic.List<StaticAircraft>>("staticAircraft").Any(a => a.guid == parked.guid)));
            }
            finally
            {
                PutUser(lat + 0.2, lon);
                System.Threading.Thread.Sleep(1500);
                ProgramHost.Ui(() =>
                {
                    profile.database.positions.Remove(parked);
                    profile.DeleteSceneFromDataBase(scene.guid);
                });
                PutUser(lat, lon);
            }
        }

        private static bool Texts(string text, int before)
        {
            return ProgramHost.WaitFor(() => StandIn.Texts.Count(t => t == text) > before);
        }

        /// <summary>
        /// The user aircraft becomes another one, 0.5 nm further north (as the user switching
        /// aircraft and taxiing away in the simulator).
        /// </summary>
        private static void Elsewhere(double lat, double lon)
        {
            StandIn.SetVariable("TITLE", "Menu Test Elsewhere");
            PutUser(lat + 0.008, lon);
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Main.userPosition.Title == "Menu Test Elsewhere"));
        }

        private static bool BackAt(string title, double lat, double lon)
        {
            return ProgramHost.WaitFor(() => (string)StandIn.GetVariable("TITLE") == title
                && Math.Abs(Num("PLANE LATITUDE") - lat) < 1e-5 && Math.Abs(Num("PLANE LONGITUDE") - lon) < 1e-5);
        }

        /// <summary>
        /// Waits until the short messages shown over the main window have closed, as a user does
        /// before the next step.
        /// </summary>
        private static void Idle()
        {
            Assert.True(ProgramHost.WaitFor(() => !Application.OpenForms.OfType<Helpers.TimedMessage>().Any(), 10));
        }

        // The add-on menu in the simulator: "Save now" saves the position (as does the water
        // ballast trigger), a saved position's entry and "Fly last aircraft" load its flight.
        [Fact]
        public void InSimMenuSavesAndFliesSavedAircraft()
        {
            MainDialog main = Ready();
            Definitions profile = Definitions.Instance;
            string title = main.userPosition.Title;
            double lat = main.userPosition.Latitude, lon = main.userPosition.Longitude;
            int saved = StandIn.Texts.Count(t => t == "WAMA: Position saved.");
            Assert.True(StandIn.SelectMenuItem("Save now"));
            Assert.True(Texts("WAMA: Position saved.", saved));
            Idle();
            Assert.True(StandIn.SendEvent("TOGGLE_WATER_BALLAST_VALVE"));
            Assert.True(Texts("WAMA: Position saved.", saved + 1));
            AircraftPosition pos = ProgramHost.Ui(() => profile.database.positions.OrderBy(p => p.timestamp).Last());
            Assert.Equal(title, pos.title);
            Assert.True(ProgramHost.WaitFor(() => File.Exists(pos.flightFile)));
            Idle();

            Elsewhere(lat, lon);
            Assert.True(StandIn.SelectMenuItem(ProgramHost.Ui(() => pos.DisplayStr)));
            Assert.True(BackAt(title, lat, lon));
            Idle();

            Elsewhere(lat, lon);
            Assert.True(StandIn.SelectMenuItem("Fly last aircraft"));
            Assert.True(BackAt(title, lat, lon));
        }

        private static string[] LastMenu()
        {
            return StandIn.Texts.Last().Split('\n');
        }

        // Shift+F11 shows the favourites in a text menu of 7 entries per page; "Next" shows the
        // following page, and the entry chosen becomes the user aircraft.
        [Fact]
        public void FavouritesMenuPagesAndChangesTheAircraft()
        {
            Ready();
            Definitions profile = Definitions.Instance;
            string title = (string)StandIn.GetVariable("TITLE");
            string[] favs = Enumerable.Range(1, 9).Select(i => "Fav Test " + i).ToArray();
            ProgramHost.Ui(() =>
            {
                foreach (string f in favs)
                    profile.AddFavouriteToDatabase(new AircraftPosition { guid = Guid.NewGuid().ToString(), title = f });
            });
            try
            {
                string[] all = ProgramHost.Ui(() => profile.GetFavourites().Select(f => f.title).ToArray());
                int shown = StandIn.Texts.Length;
                Assert.True(StandIn.SendEvent("Shift+F11"));
                Assert.True(ProgramHost.WaitFor(() => StandIn.Texts.Length > shown));
                Assert.Equal(new[] { "WAMA X", "Favourites", "Close", "Next" }.Concat(all.Take(7)), LastMenu());

                // Pages until the last entry, then choose it.
                for (int page = 1; !LastMenu().Contains(favs[8]); page++)
                {
                    shown = StandIn.Texts.Length;
                    Assert.True(StandIn.SelectMenuItem("Next"));
                    Assert.True(ProgramHost.WaitFor(() => StandIn.Texts.Length > shown));
                    Assert.Equal(all.Skip(7 * page).Take(7), LastMenu().Skip(4));
                }
                Assert.True(StandIn.SelectMenuItem(favs[8]));
                Assert.True(ProgramHost.WaitFor(() => (string)StandIn.GetVariable("TITLE") == favs[8]));
            }
            finally
            {
                ProgramHost.Ui(() =>
                {
                    foreach (string f in favs)
                        profile.RemoveFavouriteFromDatabase(f);
                });
                StandIn.SetVariable("TITLE", title);
            }
        }

        // An aircraft saved in flight is frozen where it loads; Shift+Ctrl+F in the simulator
        // releases it.
        [Fact]
        public void ShiftCtrlFUnfreezesTheUser()
        {
            MainDialog main = Ready();
            ProgramHost.Call(main, "FreezeUser");
            Assert.Equal(1.0, StandIn.GetVariable("IS LATITUDE LONGITUDE FREEZE ON"));
            Assert.True(StandIn.SendEvent("Shift+Ctrl+F"));
            Assert.True(ProgramHost.WaitFor(() => Num("IS LATITUDE LONGITUDE FREEZE ON") == 0 && Num("IS ALTITUDE FREEZE ON") == 0
                && Num("IS ATTITUDE FREEZE ON") == 0));
            Assert.False(ProgramHost.Get<bool>("userFrozen"));
        }

        /// <summary>
        /// The simulator quits and starts again with a scenario (its lines), or as at the start of
        /// the tests when none is given; then Connect.
        /// </summary>
        private static MainDialog Restart(params string[] scenario)
        {
            Ready();
            Assert.True(StandIn.SendSystemEvent("Quit"));
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<object>("simconnect") == null));
            string file = defaultScenario;
            if (scenario.Length > 0)
            {
                file = Path.Combine(Definitions.Instance.wamaDocumentsPath, "jobs-scenario.txt");
                File.WriteAllLines(file, scenario);
            }
            Environment.SetEnvironmentVariable("SIMCONNECT_STANDIN_SCENARIO", file);
            StandIn.Reset();
            return Ready();
        }

        // A scripted flight from Seattle-Tacoma: a hop shorter than MinDuration (lowered here, as
        // a user would) is not logged; the next take-off opens a log entry and its landing writes
        // it, with departure and arrival, to the logbook database.
        [Fact]
        public void LogbookRecordsATakeOffAndALanding()
        {
            Definitions profile = Definitions.Instance;
            double minDuration = profile.MinDuration, waypointSeconds = profile.WaypointSeconds;
            const string title = "Logbook Test Baron";
            try
            {
                profile.MinDuration = 0.05;
                profile.WaypointSeconds = 1;
                MainDialog main = Restart("title=" + title, "latitude=47.4490", "longitude=-122.3093", "altitude=433", "on_ground=1",
                    "route=7,47.4490,-122.3093,433,1", "route=9,47.4470,-122.3093,433,1", "route=10,47.4460,-122.3093,533,0",
                    "route=11,47.4440,-122.3093,433,1", "route=13,47.4420,-122.3093,433,1", "route=15,47.4350,-122.3093,1433,0",
                    "route=18,47.4100,-122.3093,1433,0", "route=20,47.4000,-122.3093,433,1", "route=22,47.3990,-122.3093,433,1");
                Assert.Equal(title, main.userPosition.Title);
                LogEntry entry = null;
                Assert.True(ProgramHost.WaitFor(() => (entry = profile.GetEntries(title, DateTime.MinValue, DateTime.MaxValue, null, null).FirstOrDefault()) != null, 30));
                Assert.Single(profile.GetEntries(title, DateTime.MinValue, DateTime.MaxValue, null, null));
                Assert.Equal(47.442, entry.departure.latitude, 2);
                Assert.Equal(47.400, entry.arrival.latitude, 2);
                Assert.True(entry.arrival.timestamp > entry.departure.timestamp);
                profile.RemoveEntryFromLog(entry.guid);
            }
            finally
            {
                profile.MinDuration = minDuration;
                profile.WaypointSeconds = waypointSeconds;
                Restart();
            }
        }

        // A saved aircraft whose model is not installed (exception 22) is placed as the default
        // replacement at its position; when that fails too, the position is left out.
        [Fact]
        public void SavedAircraftOfAMissingModelGetsTheDefaultReplacement()
        {
            Definitions profile = Definitions.Instance;
            string replacement = profile.DefaultReplacement;
            MainDialog main = Restart("installed=Piper Cub");
            double lat = main.userPosition.Latitude, lon = main.userPosition.Longitude;
            AircraftPosition jet = SavedAircraft("Missing Test Jet", lat, lon + 0.01);
            AircraftPosition glider = SavedAircraft("Missing Test Glider", lat, lon - 0.01);
            try
            {
                Assert.Equal("Piper Cub", replacement);
                ProgramHost.Ui(() => profile.database.positions.Add(jet));
                Assert.True(ProgramHost.WaitFor(() => StandIn.Objects.Any(o => o.Title == "Piper Cub" && Math.Abs(o.Longitude - (lon + 0.01)) < 1e-6)));
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<System.Collections.Generic.List<StaticAircraft>>("staticAircraft").Any(a => a.guid == jet.guid)));

                profile.DefaultReplacement = "Missing Test Cub";
                ProgramHost.Ui(() => profile.database.positions.Add(glider));
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<System.Collections.Generic.List<string>>("failedObjects").Contains(glider.guid)));
                System.Threading.Thread.Sleep(1500);
                Assert.Single(StandIn.Objects, o => o.Title == "Piper Cub");
                Assert.Empty(ProgramHost.Get<System.Collections.Generic.List<StaticAircraft>>("createAiFIFO"));
            }
            finally
            {
                profile.DefaultReplacement = replacement;
                ProgramHost.Ui(() =>
                {
                    profile.database.positions.Remove(jet);
                    profile.database.positions.Remove(glider);
                });
                Restart();
            }
        }
    }
}
