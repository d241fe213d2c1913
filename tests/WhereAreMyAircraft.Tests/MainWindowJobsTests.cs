/*
 * Drives the running program's main window through ProgramHost and sets simulator variables
 * through StandIn, then checks the simulator, the position database and the flight files on disk.
 * Each test starts from the constructor, which connects, closes leftover messages, records the
 * settings and saved positions already present, and puts the user in the own aircraft on the ramp.
 * Dispose undoes what the test added, within the same running program. Helpers wait on polled
 * conditions instead of fixed delays, because the main window sees simulator changes and writes
 * files some time after a click. The last theory writes flight files itself and reads them back
 * through the text and XML readers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.Helpers;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    /// <summary>
    /// The main window's jobs with saved aircraft against the simulator stand-in: save the current
    /// position, warp to a saved one, fly a saved aircraft, enter the aircraft in front, leave to the
    /// default vehicle, and the flight files these jobs read and rewrite.
    /// </summary>
    public class MainWindowJobsTests : IDisposable
    {
        /// <summary>
        /// The title the user sits in between jobs; Dispose always puts the user back into it.
        /// </summary>
        private const string Own = "Mooney Bravo";
        /// <summary>
        /// A second aircraft title, saved at another spot so that warp, fly and enter have
        /// something other than the user's aircraft to act on.
        /// </summary>
        private const string Other = "Extra 300S";
        /// <summary>
        /// The title made default vehicle by SetDefaultVehicle; Dispose removes it from the
        /// favourites only when the default vehicle's guid changed.
        /// </summary>
        private const string Avatar = "Maule M7 260C";
        /// <summary>
        /// Latitude, longitude and altitude of the ramp; every test measures its other spots by
        /// bearing and distance from here.
        /// </summary>
        private static readonly GeoLocation Ramp = new GeoLocation(47.456422, -122.308194, 433);

        /// <summary>
        /// State seen before the test, restored by Dispose; these fields are read only there.
        /// </summary>
        private readonly AircraftPosition oldDefault;
        private readonly List<string> oldGuids;
        private readonly bool oldInstaSwitch;

        // the running program (the quit test starts it again)
        private MainDialog main { get { return ProgramHost.Main; } }
        /// <summary>
        /// Read through ProgramHost on each access, like main, so a test that restarts the program
        /// reaches the new profile.
        /// </summary>
        private Definitions profile { get { return ProgramHost.Get<Definitions>("profile"); } }

        public MainWindowJobsTests()
        {
            // Connecting comes first, because the profile reads below and PlaceUser need the
            // program and StandIn.
            ProgramHost.Connect();
            // a message another test left open keeps the main window disabled
            ProgramHost.CloseMessages();
            // Each read goes through ProgramHost.Ui, so the profile is touched on the window's
            // thread and not on the test thread.
            oldInstaSwitch = ProgramHost.Ui(() => profile.InstaSwitch);
            oldDefault = ProgramHost.Ui(() => profile.database.defaultVehicle);
            // Only the guids are kept, so Dispose can tell which positions the test added by their
            // absence from this list.
            oldGuids = ProgramHost.Ui(() => profile.database.positions.Select(p => p.guid).ToList());
            // Puts the user on a known spot with heading 90 and the parking brake set, so every
            // test starts from the same place.
            PlaceUser(Own, Ramp, 90);
        }

        /// <summary>
        /// Puts the user back into the own aircraft on the ramp and removes the positions, the
        /// default vehicle and the settings a test added.
        /// </summary>
        public void Dispose()
        {
            // After a failed restart or a lost simulator there is nothing to reset, and the calls
            // below would fail.
            if (!ProgramHost.IsRunning || StandIn.Current == null)
                return;
            ProgramHost.CloseMessages();
            // Moving the user back before the database is edited leaves the window following the
            // own aircraft and not a vehicle the test loaded.
            PlaceUser(Own, Ramp, 90);
            ProgramHost.Ui(() =>
            {
                // ToList copies the matches first, since the loop removes from the same positions
                // list it filters.
                foreach (AircraftPosition pos in profile.database.positions.Where(p => !oldGuids.Contains(p.guid)).ToList())
                {
                    // The model is removed from the window before its entry leaves the database,
                    // so both are gone when the database is written.
                    main.RemoveOneModel(pos.guid);
                    profile.database.positions.Remove(pos);
                }
                // Compared by guid, with null allowed on both sides: a test that set the default
                // vehicle to null and never set a new one still counts as changed when the old one
                // was not null.
                if (profile.database.defaultVehicle?.guid != oldDefault?.guid)
                {
                    profile.RemoveFavouriteFromDatabase(Avatar);
                    profile.database.defaultVehicle = oldDefault;
                }
                profile.InstaSwitch = oldInstaSwitch;
                // Saving here keeps the positions added by the test out of the database file the
                // next test and the next start read.
                profile.WritePositionDatabase(false);
                // The combobox is filled again from the reduced list, so it shows no guid that
                // Dispose removed.
                main.ReloadPositionCombobox();
            });
        }

        // ---- helpers ------------------------------------------------------------------------

        /// <summary>
        /// Sets the user aircraft in the simulator (title, position, heading in degrees) and waits
        /// until the main window has seen it.
        /// </summary>
        private void PlaceUser(string title, GeoLocation at, double headingDeg)
        {
            // The heading is set in radians and each value goes into a simulator variable; the
            // window then sees them by its own reads, which is why the method waits below.
            StandIn.SetVariable("TITLE", title);
            StandIn.SetVariable("PLANE LATITUDE", at.Latitude);
            StandIn.SetVariable("PLANE LONGITUDE", at.Longitude);
            // Ground and plane altitude are equal, so the aircraft stands on the ground at the
            // given spot.
            StandIn.SetVariable("GROUND ALTITUDE", at.Altitude);
            StandIn.SetVariable("PLANE ALTITUDE", at.Altitude);
            StandIn.SetVariable("PLANE HEADING DEGREES TRUE", GeoCalc.DegreesToRadians(headingDeg));
            StandIn.SetVariable("BRAKE PARKING INDICATOR", 1);
            // Passes once the window has the new title and a position within 1 ft of the target,
            // with 10 as the time limit.
            Assert.True(ProgramHost.WaitFor(() => main.userPosition.Title == title
                && GeoCalc.distanceFeet(main.userPosition, at) < 1, 10), "the main window did not see the user at the new place");
        }

        /// <summary>
        /// Reads the simulator's own latitude and longitude and not the window's copy, so tests see
        /// where a slew or a load really put the user.
        /// </summary>
        private static GeoLocation UserInSim()
        {
            return new GeoLocation((double)StandIn.GetVariable("PLANE LATITUDE"), (double)StandIn.GetVariable("PLANE LONGITUDE"));
        }

        /// <summary>
        /// Asserts that a TimedMessage opened within the limit and closes it, since an open message
        /// keeps the main window disabled.
        /// </summary>
        private static void DismissMessage()
        {
            Assert.NotNull(ProgramHost.OpenForm<TimedMessage>(10));
            ProgramHost.CloseMessages();
        }

        /// <summary>
        /// Saves the user's aircraft with "Save position now" and returns its database entry once
        /// the flight file has been written and reset.
        /// </summary>
        private AircraftPosition SaveHere()
        {
            // One second earlier than now, so an entry stamped within that second still passes the
            // >= check below.
            DateTime start = DateTime.Now.AddSeconds(-1);
            // The save button is enabled only while the aircraft stands, so the click waits for
            // that first.
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>("buttonSave").Enabled));
            Assert.True(ProgramHost.Click("buttonSave"));
            DismissMessage();
            // The title is taken from the window after the click, so the entry is matched to the
            // aircraft that was saved.
            string title = main.userPosition.Title;
            AircraftPosition pos = null;
            // pos is set inside the condition, and the && order means File.Exists is only asked
            // once an entry exists; an empty SavedFlightsFIFO shows no write is still queued.
            Assert.True(ProgramHost.WaitFor(() => (pos = profile.database.positions.FirstOrDefault(p => p.title == title && p.timestamp >= start)) != null
                && ProgramHost.Get<List<string>>("SavedFlightsFIFO").Count == 0 && File.Exists(pos.flightFile)));
            return pos;
        }

        /// <summary>
        /// Moves the user to the given spot under the given title and saves there, so one simulator
        /// can leave several saved aircraft behind.
        /// </summary>
        private AircraftPosition SaveAs(string title, GeoLocation at, double headingDeg)
        {
            PlaceUser(title, at, headingDeg);
            return SaveHere();
        }

        /// <summary>
        /// Makes the avatar the default vehicle the way the database editor's "set default" does.
        /// </summary>
        private void SetDefaultVehicle()
        {
            // The avatar stands 300 ft south of the ramp (bearing 180), heading 0, away from the
            // spots the other tests use.
            PlaceUser(Avatar, GeoCalc.FindPointAtDistanceFrom(Ramp, 180, 300, Ramp.Altitude), 0);
            // SetDefault runs on the window's thread and writes a flight file, so the method waits
            // for the queue to empty and that file to exist.
            ProgramHost.Ui(() => main.SetDefault());
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<List<string>>("SavedFlightsFIFO").Count == 0
                && File.Exists(profile.database.defaultVehicle.flightFile)));
            Assert.Equal(Avatar, profile.database.defaultVehicle.title);
        }

        /// <summary>
        /// Selects the entry by guid, as if picked in the window, before a button acts on it.
        /// </summary>
        private void Select(AircraftPosition pos)
        {
            ProgramHost.Ui(() => main.SelectAircraft(pos.guid));
        }

        /// <summary>
        /// Waits until a flight load has ended with the user in the given aircraft.
        /// </summary>
        private void WaitLoaded(string title)
        {
            // Needs both the simulator's title and the window's user title, so the load has
            // finished in both.
            Assert.True(ProgramHost.WaitFor(() => (string)StandIn.GetVariable("TITLE") == title && main.userPosition.Title == title, 20), "the flight did not load");
        }

        /// <summary>
        /// The distance is shown in the failure text, so a miss shows how far off it was.
        /// </summary>
        private static void AssertNear(GeoLocation expected, GeoLocation actual, double feet)
        {
            double d = GeoCalc.distanceFeet(expected, actual);
            Assert.True(d < feet, "off by " + d + " ft");
        }

        // ---- jobs -------------------------------------------------------------------------------

        [Fact]
        public void SaveWritesFlightFileAndDatabaseEntry()
        {
            // Saved on the ramp at heading 90, as set by the constructor.
            AircraftPosition pos = SaveHere();

            // The flight file lies in the program's documents folder and is named after the
            // position's guid.
            Assert.Equal(Path.Combine(profile.wamaDocumentsPath, "POSFLIGHT_" + pos.guid + ".fxml"), pos.flightFile);
            AssertNear(Ramp, pos.GetLoc(), 1);
            // The guid in the database file shows that the entry was written to disk and not only
            // kept in memory.
            Assert.Contains(pos.guid, File.ReadAllText(Path.Combine(profile.wamaDocumentsPath, "WAMA_Position_DB.xml")));
            SavedSimXml flight = new SavedSimXml(pos.flightFile);
            Assert.Equal(Own, flight.modelName);
            AssertNear(Ramp, new GeoLocation(flight.latitude, flight.longitude), 3);
            // The file stores the heading in radians; converted back it must be 90 to one decimal
            // place.
            Assert.Equal(90, GeoCalc.RadiansToDegrees(flight.heading), 1);

            // only a standing aircraft can be saved
            StandIn.SetVariable("VELOCITY BODY Z", 5);
            Assert.True(ProgramHost.WaitFor(() => !ProgramHost.Get<Button>("buttonSave").Enabled));
            StandIn.SetVariable("VELOCITY BODY Z", 0);
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>("buttonSave").Enabled));
        }

        // A simulator that is parked already when the program starts is no brake set: nothing
        // is saved then.
        [Fact]
        public void AutosaveSavesWhenTheParkingBrakeIsSet()
        {
            // The setting is recorded so the finally block can put it back however the test ends.
            bool autosave = ProgramHost.Ui(() => profile.Autosave);
            try
            {
                if (!autosave)
                    ProgramHost.Call(main, "pbAutosave_Click", null, null);
                StandIn.SetVariable("BRAKE PARKING INDICATOR", 0);
                // Releasing the brake first makes the next set a change from off to on, which is
                // what triggers the save.
                Assert.True(ProgramHost.WaitFor(() => !main.userPosition.ParkingBrakeOn));
                // Taken before the brake is set, so the autosaved entry is stamped at or after it.
                DateTime start = DateTime.Now;
                StandIn.SetVariable("BRAKE PARKING INDICATOR", 1);
                AircraftPosition pos = null;
                Assert.True(ProgramHost.WaitFor(() => (pos = profile.database.positions.FirstOrDefault(p => p.title == Own && p.timestamp >= start)) != null
                    && ProgramHost.Get<List<string>>("SavedFlightsFIFO").Count == 0));
                Assert.True(File.Exists(pos.flightFile));

                // The simulator quits and comes back parked while the program stays open.
                StandIn.SetVariable("BRAKE PARKING INDICATOR", 0);
                Assert.True(ProgramHost.WaitFor(() => !main.userPosition.ParkingBrakeOn));
                Assert.True(StandIn.SendSystemEvent("Quit"));
                // A null simconnect field shows the program dropped the connection after the
                // simulator's Quit event.
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<object>("simconnect") == null));
                StandIn.SetVariable("BRAKE PARKING INDICATOR", 1);
                // Nothing may be stamped after this time: reconnecting with the brake already set
                // is no change from off to on.
                DateTime reconnect = DateTime.Now;
                ProgramHost.Connect();
                Assert.True(ProgramHost.WaitFor(() => main.userPosition.ParkingBrakeOn));
                Assert.DoesNotContain(ProgramHost.Ui(() => profile.database.positions.ToList()), p => p.timestamp >= reconnect);

                // The same holds after a full program restart: autosave stays on and the brake is
                // already set, yet no position is saved.
                ProgramHost.Quit();
                DateTime restart = DateTime.Now;
                ProgramHost.Connect();
                Assert.True(ProgramHost.Ui(() => profile.Autosave && main.userPosition.ParkingBrakeOn));
                Assert.DoesNotContain(ProgramHost.Ui(() => profile.database.positions.ToList()), p => p.timestamp >= restart);
            }
            finally
            {
                // Autosave is a toggle, so the handler is called again only when the setting
                // differs from the start.
                if (ProgramHost.Ui(() => profile.Autosave) != autosave)
                    ProgramHost.Call(main, "pbAutosave_Click", null, null);
            }
        }

        /// <summary>
        /// other lies 600 ft north of the ramp, heading 90; own lies 600 ft east, heading 45; the
        /// user starts on the ramp.
        /// </summary>
        [Fact]
        public void WarpNearSlewsBesideTheSavedAircraftOrOntoTheOwnSpot()
        {
            GeoLocation spot = GeoCalc.FindPointAtDistanceFrom(Ramp, 0, 600, Ramp.Altitude);
            AircraftPosition other = SaveAs(Other, spot, 90);
            AircraftPosition own = SaveAs(Own, GeoCalc.FindPointAtDistanceFrom(Ramp, 90, 600, Ramp.Altitude), 45);
            PlaceUser(Own, Ramp, 90);

            Select(other);
            Assert.True(ProgramHost.Click("buttonWarp"));
            // beside it, at its heading + 235 degrees, both wingspans less 5 ft away, facing it
            Assert.True(ProgramHost.WaitFor(() => GeoCalc.distanceFeet(UserInSim(), spot) < 200));
            Assert.Equal(1.0, StandIn.GetVariable("IS SLEW ACTIVE"));
            GeoLocation at = UserInSim();
            // The gap is the saved wingspan plus the user's wingspan less 5 ft, to the nearest
            // foot.
            Assert.Equal(other.wingspan + main.userPosition.Wingspan - 5, GeoCalc.distanceFeet(spot, at), 0);
            // With the saved heading of 90, the bearing from the spot to the user is 90 + 235 =
            // 325.
            Assert.Equal(325, GeoCalc.degreeBearing(spot, at), 0);
            // Facing the saved aircraft means the bearing from the user back to the spot, 325 -
            // 180 = 145.
            Assert.Equal(145, GeoCalc.RadiansToDegrees((double)StandIn.GetVariable("PLANE HEADING DEGREES TRUE")), 0);
            // The timer is on after a slew warp, so slew mode is not left on.
            Assert.True(ProgramHost.Get<Timer>("slewReleaseTimer").Enabled);

            // Warping to a saved position of the user's own title puts the user on its exact spot
            // with its heading of 45, not beside it.
            Select(own);
            Assert.True(ProgramHost.Click("buttonWarp"));
            Assert.True(ProgramHost.WaitFor(() => GeoCalc.distanceFeet(UserInSim(), own.GetLoc()) < 1));
            Assert.Equal(45, GeoCalc.RadiansToDegrees((double)StandIn.GetVariable("PLANE HEADING DEGREES TRUE")), 0);
        }

        [Fact]
        public void WarpFarLoadsTheDefaultVehicleBesideTheSavedAircraft()
        {
            // Bearing 0 from the ramp at distance 15, set to altitude 300, so the spot counts as
            // far for warp.
            GeoLocation far = GeoCalc.FindPointAtDistanceFrom(Ramp, 0, 15);
            far.Altitude = 300;
            AircraftPosition other = SaveAs(Other, far, 90);
            // With no default vehicle there is nothing to load, so the first warp below has to
            // slew.
            ProgramHost.Ui(() => profile.database.defaultVehicle = null);
            PlaceUser(Own, Ramp, 90);

            // without a default vehicle even a far warp slews there
            Select(other);
            Assert.True(ProgramHost.Click("buttonWarp"));
            Assert.True(ProgramHost.WaitFor(() => GeoCalc.distanceFeet(UserInSim(), far) < 200));
            // The title is unchanged: no other aircraft was loaded.
            Assert.Equal(Own, StandIn.GetVariable("TITLE"));

            SetDefaultVehicle();
            PlaceUser(Own, Ramp, 90);
            // Read while the user is in the own aircraft, before the warp loads the avatar, and
            // used in the gap below.
            double halfSpan = main.userPosition.Wingspan;

            Select(other);
            Assert.True(ProgramHost.Click("buttonWarp"));
            // A far warp with a default vehicle shows a message and loads the avatar's flight
            // instead of slewing.
            DismissMessage();
            WaitLoaded(Avatar);
            GeoLocation at = UserInSim();
            Assert.Equal(other.wingspan + halfSpan - 5, GeoCalc.distanceFeet(far, at), 0);
            // The default vehicle's flight file is rewritten with the place and heading the warp
            // chose, and loading it put the user there.
            SavedSimXml flight = new SavedSimXml(profile.database.defaultVehicle.flightFile);
            AssertNear(at, new GeoLocation(flight.latitude, flight.longitude), 3);
            // The same 145 as a near warp: the saved heading 90 plus 235, turned around to face
            // the saved aircraft.
            Assert.Equal(145, GeoCalc.RadiansToDegrees(flight.heading), 0);
        }

        [Fact]
        public void FlyThisLoadsTheSavedFlightHereOrThere()
        {
            // The saved aircraft lies 600 ft north of the ramp, and the user stays on the ramp.
            GeoLocation spot = GeoCalc.FindPointAtDistanceFrom(Ramp, 0, 600, Ramp.Altitude);
            AircraftPosition other = SaveAs(Other, spot, 90);
            PlaceUser(Own, Ramp, 90);
            // the flight loads at the sim's own time, not at the time it was saved
            new SavedSimXml(other.flightFile).SetNewTime(2020, 3, 3600);
            // Read before the load, to compare with the values after it.
            double year = (double)StandIn.GetVariable("LOCAL YEAR"), day = (double)StandIn.GetVariable("LOCAL DAY OF YEAR");

            Select(other);
            Assert.True(ProgramHost.Click("buttonFlyThis"));
            DismissMessage();
            WaitLoaded(Other);
            AssertNear(spot, UserInSim(), 3);
            Assert.Equal(year, StandIn.GetVariable("LOCAL YEAR"));
            Assert.Equal(day, StandIn.GetVariable("LOCAL DAY OF YEAR"));

            // from my current position: the saved file keeps its place
            GeoLocation here = GeoCalc.FindPointAtDistanceFrom(Ramp, 200, 800, Ramp.Altitude);
            PlaceUser(Own, here, 30);
            Select(other);
            // With the box checked, the saved aircraft is loaded at the user's current spot and
            // heading.
            ProgramHost.Ui(() => ProgramHost.Get<CheckBox>("cbCurrentPos").Checked = true);
            Assert.True(ProgramHost.Click("buttonFlyThis"));
            DismissMessage();
            WaitLoaded(Other);
            AssertNear(here, UserInSim(), 3);
            Assert.Equal(30, GeoCalc.RadiansToDegrees((double)StandIn.GetVariable("PLANE HEADING DEGREES TRUE")), 0);
            // The box is cleared after one use, so the next load goes back to the saved spot.
            Assert.False(ProgramHost.Get<CheckBox>("cbCurrentPos").Checked);
            // Read back from disk: the saved flight file still holds the spot where it was saved,
            // not the user's spot.
            SavedSimXml saved = new SavedSimXml(other.flightFile);
            AssertNear(spot, new GeoLocation(saved.latitude, saved.longitude), 3);
        }

        [Fact]
        public void FlyThisWithTimeOverrideInLocalAndZulu()
        {
            GeoLocation spot = GeoCalc.FindPointAtDistanceFrom(Ramp, 0, 600, Ramp.Altitude);
            AircraftPosition other = SaveAs(Other, spot, 90);
            PlaceUser(Own, Ramp, 90);
            // Restored in the finally block, because the window keeps the override between loads.
            CheckBox change = ProgramHost.Get<CheckBox>("cbChangeTime");
            try
            {
                // OnClick is called, as a user click would, so the box's handlers run and Local is
                // selected.
                ProgramHost.Call(change, "OnClick", EventArgs.Empty);
                Assert.True(change.Checked && ProgramHost.Get<RadioButton>("rbLocal").Checked);
                ProgramHost.Ui(() =>
                {
                    // Date and time are separate pickers; only the time picker's time of day
                    // counts, here 06:30.
                    ProgramHost.Get<DateTimePicker>("dtpDate").Value = new DateTime(2025, 3, 10);
                    ProgramHost.Get<DateTimePicker>("dtpTime").Value = new DateTime(2025, 3, 10, 6, 30, 0);
                });
                Select(other);
                Assert.True(ProgramHost.Click("buttonFlyThis"));
                DismissMessage();
                WaitLoaded(Other);
                Assert.Equal(2025.0, StandIn.GetVariable("LOCAL YEAR"));
                // 10 March 2025 is day 31 + 28 + 10 = 69 of the year.
                Assert.Equal(69.0, StandIn.GetVariable("LOCAL DAY OF YEAR"));
                // 06:30 is 6.5 × 3600 = 23400 seconds; up to 60 seconds more are allowed for the
                // time that passes during the load.
                Assert.InRange((double)StandIn.GetVariable("LOCAL TIME"), 6.5 * 3600, 6.5 * 3600 + 60);

                PlaceUser(Own, Ramp, 90);
                ProgramHost.Ui(() =>
                {
                    // Zulu keeps the date from the first load and sets the time to 22:15.
                    ProgramHost.Get<RadioButton>("rbZulu").Checked = true;
                    ProgramHost.Get<DateTimePicker>("dtpTime").Value = new DateTime(2025, 3, 10, 22, 15, 0);
                });
                Select(other);
                Assert.True(ProgramHost.Click("buttonFlyThis"));
                DismissMessage();
                WaitLoaded(Other);
                // Polled, as the zulu variables may change after the title; 22:15 is 22.25 × 3600
                // = 80100 seconds, within 60 seconds.
                Assert.True(ProgramHost.WaitFor(() => (double)StandIn.GetVariable("ZULU YEAR") == 2025
                    && (double)StandIn.GetVariable("ZULU DAY OF YEAR") == 69 && Math.Abs((double)StandIn.GetVariable("ZULU TIME") - 22.25 * 3600) < 60));
            }
            finally
            {
                // Local is selected again before the box is cleared, so the next test starts from
                // the window's first state.
                ProgramHost.Ui(() => ProgramHost.Get<RadioButton>("rbLocal").Checked = true);
                if (change.Checked)
                    ProgramHost.Call(change, "OnClick", EventArgs.Empty);
            }
        }

        [Fact]
        public void EnterLoadsTheAircraftInFront()
        {
            // The saved aircraft lies 600 ft north of the ramp, heading 90.
            GeoLocation spot = GeoCalc.FindPointAtDistanceFrom(Ramp, 0, 600, Ramp.Altitude);
            AircraftPosition other = SaveAs(Other, spot, 90);
            // With InstaSwitch off, entering loads the saved flight; turned on later, it only
            // changes the vehicle and the place.
            ProgramHost.Ui(() => profile.InstaSwitch = false);
            // 20 ft from it, facing away: not offered
            PlaceUser(Own, GeoCalc.FindPointAtDistanceFrom(spot, 190, 20, Ramp.Altitude), 170);
            // The button is only judged after the window counts the saved aircraft among the
            // static aircraft it tracks.
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<List<StaticAircraft>>("staticAircraft").Any(a => a.guid == other.guid)));
            // A false check needs time to settle, so the test waits 1.5 s before asserting the
            // button stays off.
            System.Threading.Thread.Sleep(1500);
            Assert.False(ProgramHost.Get<Button>("buttonEnter").Enabled);
            // heading 350: it lies at bearing 10 (within 60 degrees across north)
            PlaceUser(Own, GeoCalc.FindPointAtDistanceFrom(spot, 190, 20, Ramp.Altitude), 350);
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>("buttonEnter").Enabled));

            Assert.True(ProgramHost.Click("buttonEnter"));
            DismissMessage();
            WaitLoaded(Other);
            AssertNear(spot, UserInSim(), 3);

            // InstaSwitch changes the vehicle and sets the saved place
            ProgramHost.Ui(() => profile.InstaSwitch = true);
            PlaceUser(Own, GeoCalc.FindPointAtDistanceFrom(spot, 190, 20, Ramp.Altitude), 350);
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>("buttonEnter").Enabled));
            Assert.True(ProgramHost.Click("buttonEnter"));
            // No message is shown; the title and the place change in the simulator directly,
            // within 3 ft of the saved spot.
            Assert.True(ProgramHost.WaitFor(() => (string)StandIn.GetVariable("TITLE") == Other && GeoCalc.distanceFeet(UserInSim(), spot) < 3));
        }

        [Fact]
        public void LeaveParksTheAircraftAndContinuesInTheDefaultVehicle()
        {
            // Leaving needs a default vehicle to continue in, so the avatar is made default first.
            SetDefaultVehicle();
            ProgramHost.Ui(() => profile.InstaSwitch = false);
            // 700 ft from the ramp at bearing 45, heading 200, where the own aircraft is parked.
            GeoLocation here = GeoCalc.FindPointAtDistanceFrom(Ramp, 45, 700, Ramp.Altitude);
            PlaceUser(Own, here, 200);
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>("bLeave").Enabled));
            // Taken before the click, so the parked entry made by leaving is told apart from older
            // ones.
            DateTime start = DateTime.Now;

            Assert.True(ProgramHost.Click("bLeave"));
            DismissMessage();
            WaitLoaded(Avatar);
            // The avatar is loaded where the own aircraft stood.
            AssertNear(here, UserInSim(), 3);
            // Leaving saved the own aircraft as a position at its spot, within 1 ft.
            AircraftPosition parked = ProgramHost.Ui(() => profile.database.positions.First(p => p.title == Own && p.timestamp >= start));
            AssertNear(here, parked.GetLoc(), 1);
            // Sitting in the default vehicle, there is nothing to leave, so the button turns off.
            Assert.True(ProgramHost.WaitFor(() => !ProgramHost.Get<Button>("bLeave").Enabled));

            // InstaSwitch changes the vehicle in place
            ProgramHost.Ui(() => profile.InstaSwitch = true);
            PlaceUser(Own, Ramp, 90);
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>("bLeave").Enabled));
            Assert.True(ProgramHost.Click("bLeave"));
            DismissMessage();
            // InstaSwitch still shows a message, but changes the title on the ramp without moving
            // the user.
            Assert.True(ProgramHost.WaitFor(() => (string)StandIn.GetVariable("TITLE") == Avatar));
            AssertNear(Ramp, UserInSim(), 1);
        }

        // Nothing is loaded: the user stays in the own aircraft, the saved position is kept and
        // the main window goes on following the simulator.
        [Fact]
        public void FlyingAnAircraftWhoseFlightFileIsGoneKeepsTheProgramRunning()
        {
            // Saved 600 ft north of the ramp, then its file is deleted while the database entry
            // stays.
            AircraftPosition other = SaveAs(Other, GeoCalc.FindPointAtDistanceFrom(Ramp, 0, 600, Ramp.Altitude), 90);
            PlaceUser(Own, Ramp, 90);
            File.Delete(other.flightFile);

            Select(other);
            Assert.True(ProgramHost.Click("buttonFlyThis"));
            DismissMessage();
            // Nothing signals that a load failed, so the test waits 1.5 s before checking that
            // nothing changed.
            System.Threading.Thread.Sleep(1500);
            Assert.Equal(Own, StandIn.GetVariable("TITLE"));
            Assert.Contains(ProgramHost.Ui(() => profile.database.positions.ToList()), p => p.guid == other.guid);
            // PlaceUser asserts the window sees the move, showing it still follows the simulator.
            PlaceUser(Own, GeoCalc.FindPointAtDistanceFrom(Ramp, 90, 300, Ramp.Altitude), 90);
        }

        [Fact]
        public void QuittingInFlightWritesTheOpenFlightToTheLogbook()
        {
            // 500 ft above ground counts as airborne, so the window opens a log entry with a
            // departure.
            StandIn.SetVariable("PLANE ALTITUDE", Ramp.Altitude + 500);
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Logbook.LogEntry>("currentLogEntry") != null
                && ProgramHost.Get<Logbook.LogEntry>("currentLogEntry").departure != null));
            // The guid is kept to find the entry in the restarted program's log.
            string guid = ProgramHost.Get<Logbook.LogEntry>("currentLogEntry").guid;

            ProgramHost.Quit();
            ProgramHost.Connect();
            // Taken after the restart, so it is the new profile, which read the log from disk.
            Definitions restarted = ProgramHost.Get<Definitions>("profile");
            Assert.NotNull(ProgramHost.Ui(() => restarted.GetEntryFromLog(guid)));
            // The entry is removed so it does not stay in the log for later runs.
            ProgramHost.Ui(() => restarted.RemoveEntryFromLog(guid));
        }

        // ---- flight files -----------------------------------------------------------------------

        /// <summary>
        /// Writes a flight file of the simulator's layout from section/property triples, names in
        /// other cases than the program asks for, plus a section the program does not know.
        /// </summary>
        private static string WriteFlight(string extension, string[][] props)
        {
            // Each call gets a new file in the temp folder, so the two theory cases do not share
            // one.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            if (extension == ".flt")
            {
                // GroupBy keeps sections in order of first appearance; each becomes a [name] line,
                // its key=value lines and a blank line.
                File.WriteAllLines(file, props.GroupBy(p => p[0]).SelectMany(g => new[] { "[" + g.Key + "]" }
                    .Concat(g.Select(p => p[1] + "=" + p[2])).Concat(new[] { "" })));
            }
            else
            {
                // The XML layout nests one Section element per section, each with Property
                // elements that carry the name and value as attributes.
                new System.Xml.Linq.XDocument(new System.Xml.Linq.XElement("SimBase.Document",
                    new System.Xml.Linq.XElement("Descr", "AceXML Document"),
                    new System.Xml.Linq.XElement("Flight.Sections", props.GroupBy(p => p[0]).Select(g =>
                        new System.Xml.Linq.XElement("Section", new System.Xml.Linq.XAttribute("Name", g.Key), g.Select(p =>
                            new System.Xml.Linq.XElement("Property", new System.Xml.Linq.XAttribute("Name", p[1]), new System.Xml.Linq.XAttribute("Value", p[2])))))))).Save(file);
            }
            return file;
        }

        /// <summary>
        /// The extension picks the reader: .flt gives SavedSimText, any other gives SavedSimXml.
        /// </summary>
        private static SavedSim Open(string file)
        {
            return file.EndsWith(".flt") ? (SavedSim)new SavedSimText(file) : new SavedSimXml(file);
        }

        // What the fly, leave and warp tests (all north and west of 0) don't reach: positions
        // south and east are read and written with their hemisphere letters, a negative heading
        // is written as 0..360, and resetting the ATC state drops the active plan and keeps the
        // rest of the file.
        [Theory]
        [InlineData(".flt")]
        [InlineData(".fxml")]
        public void FlightFileIsReadAndRewrittenInPlace(string extension)
        {
            // Some names are in lower case, such as longitude and path, so the readers must match
            // names regardless of case; Weather is the section the program does not know.
            string file = WriteFlight(extension, new[]
            {
                new[] { "Main", "Title", "Saved" },
                new[] { "SimVars.0", "Latitude", "S33° 56' 48.00\"" },
                new[] { "SimVars.0", "longitude", "E151° 10' 38.40\"" },
                new[] { "ATC_Aircraft.0", "ActiveFlightPlan", "True" },
                new[] { "ATC_ActiveFlightPlan.0", "path", @"C:\plans\a.pln" },
                new[] { "Weather", "Keep", "me" },
            });
            try
            {
                SavedSim sim = Open(file);
                // S33° 56' 48.00" is 33 + 56/60 + 48/3600 = 33.946667, negative for south.
                Assert.Equal(-33.946667, sim.latitude, 5);
                // E151° 10' 38.40" is 151 + 10/60 + 38.4/3600 = 151.177333, positive for east.
                Assert.Equal(151.177333, sim.longitude, 5);

                GeoLocation to = new GeoLocation(-34.5, -58.25, -12);
                // -10 degrees, given in radians, has to be written as 350.
                to.Heading = GeoCalc.DegreesToRadians(-10);
                sim.SetNewPosition(to);
                sim.ResetATC();

                // Opened again from disk, so the values come from the rewritten file and not the
                // object in memory.
                sim = Open(file);
                Assert.Equal(-34.5, sim.latitude, 5);
                Assert.Equal(-58.25, sim.longitude, 5);
                Assert.Equal(GeoCalc.DegreesToRadians(350), sim.heading, 5);
                string text = File.ReadAllText(file);
                // The plan path is gone, while the unknown Weather section and the Main title
                // stay.
                Assert.DoesNotContain("a.pln", text);
                Assert.Contains("me", text);
                Assert.Contains("Saved", text);
                // -34.5 is S34° 30'; -58.25 is W58° 15'. In XML the quotes in a value are written
                // as &quot;, and the check ignores case.
                foreach (string[] p in new[] { new[] { "ActiveFlightPlan", "False" }, new[] { "Latitude", "S34° 30' 0.00\"" }, new[] { "Longitude", "W58° 15' 0.00\"" } })
                    Assert.Contains(extension == ".flt" ? p[0] + "=" + p[1] : "\"" + p[0] + "\" Value=\"" + p[1].Replace("\"", "&quot;") + "\"", text, StringComparison.OrdinalIgnoreCase);
            }
            finally
            {
                // Deleted even when an assert fails, so temp files do not pile up.
                File.Delete(file);
            }
        }
    }
}
