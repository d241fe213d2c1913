using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.Logbook;

namespace WhereAreMyAircraft
{
    public partial class MainDialog : Form
    {
        /// <summary>
        /// Handles plain events: the subscribed system events, the in-sim menu selections, the
        /// hotkeys, the triggers mapped onto cockpit controls and the observed sim events. Also
        /// called by FakeEvent with a null sender, so only the simconnect field is used here.
        /// </summary>
        private void simconnect_OnRecvEvent(SimConnect sender, SIMCONNECT_RECV_EVENT recEvent)
        {
            try
            {
                switch (recEvent.uEventID)
                {
                    case (uint)EVENTS.PAUSE:
                        SimPaused = recEvent.dwData == 1;
                        if (SimPaused && (myPauseWindow == null || myPauseWindow.IsDisposed))
                        {
                            myPauseWindow = new PauseWindow();
                            myPauseWindow.Show();
                        }
                        if (!SimPaused && myPauseWindow != null)
                        {
                            myPauseWindow.Close();
                            myPauseWindow = null;
                        }
                        break;
                    case (uint)EVENTS.SIM:
                        SimulationRunning = recEvent.dwData == 1;
                        if (SimulationRunning) ViewReady = true;
                        break;
                    case (uint)EVENTS.SIM_START:
                        SimulationRunning = true;
                        ViewReady = true;
                        break;
                    case (uint)EVENTS.SIM_STOP:
                        SimulationRunning = false;
                        break;
                    case (uint)EVENTS.VIEW:
                        ViewReady = true;
                        break;
                    case (uint)EVENTS.CRASHED:
                        // Only logged: after a real crash the sim reloads the flight (FlightLoaded
                        // resets the logbook and the models), and failures inside the message pump
                        // arrive here as well (see FakeEvent).
                        profile.logIt("Crash reported");
                        break;
                    case (uint)EVENTS.FLIGHTPLAN_DISABLED:
                        currentFlightPlan = null;
                        AccelerationActive = false;
                        break;
                    case (uint)EVENTS.SCREENSHOT:
                        // The sim names its screenshots like "2024-1-2_13-5-9-640.bmp"; the pattern
                        // leaves out the milliseconds (USER_DATA_LOOP looks the file up).
                        DateTime now = DateTime.Now;
                        screenShotTimestamps.Add(now.Year + "-" + now.Month + "-" + now.Day + "_" + now.Hour + "-" + now.Minute + "-" + now.Second + "-*");
                        break;
                    case (uint)EVENTS.SLING_PICKUP_RELEASE:
                        // The released object's position is stored when the reply arrives.
                        if (slungObject != null)
                            simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_OBJECT_POSITION, DEFINITIONS.SET_POSITIONSTRUCT, slungObject.objectId, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                        break;
                    case (uint)EVENTS.DISPLAY_MENU:
                        // Text menu result: 0 is "Close", 1 is "Next", 2 to 9 are the entries of the
                        // page shown. Higher values report the menu state, not a selection.
                        if (currentMenu == null || recEvent.dwData > 9) break;
                        if (recEvent.dwData == 1)
                            simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_NEXT_PAGE, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                        if (recEvent.dwData >= 2)
                            simconnect.ChangeVehicle((string)currentMenu.GetIdAtIndex((int)recEvent.dwData - 2));
                        break;
                    case (uint)EVENTS.DISPLAY_FLIGHTPLAN:
                    case (uint)MENU_EVENTS.DISPLAY_FLIGHTPLAN:
                        if (currentFlightPlan != null) buttonGoogleEarth_Click(null, null);
                        break;
                    case (uint)EVENTS.TRIGGER_SAVE:
                    case (uint)MENU_EVENTS.SAVE_NOW:
                        buttonSave_Click(null, null);
                        break;
                    case (uint)EVENTS.TRIGGER_FLYNOW:
                    case (uint)MENU_EVENTS.FLY_LOOKING_AT:
                        buttonEnter_Click(null, null);
                        break;
                    case (uint)EVENTS.TRIGGER_DEFAULT:
                    case (uint)MENU_EVENTS.FLY_DEFAULT:
                        if (bLeave.Enabled) bLeave_Click(null, null);
                        break;
                    case (uint)MENU_EVENTS.FLY_LAST_AC:
                        // The last aircraft is the one saved or flown most recently.
                        AircraftPosition last = null;
                        foreach (AircraftPosition pos in profile.database.positions)
                        {
                            if (last == null || pos.timestamp > last.timestamp) last = pos;
                        }
                        if (last != null)
                        {
                            SelectAircraft(last.guid);
                            buttonFlyThis_Click(null, null);
                        }
                        break;
                    case (uint)MENU_EVENTS.PLAYBACK_LANDING:
                        PlaybackRecording(Path.Combine(profile.simDocumentsPath, "last_landing.fsr"));
                        break;
                    case (uint)MENU_EVENTS.START_ACCELERATION:
                        cbActivateTM.Checked = true;
                        break;
                    case (uint)MENU_EVENTS.STOP_ACCELERATION:
                        cbActivateTM.Checked = false;
                        break;
                    case (uint)MENU_EVENTS.TOGGLE_AC_MOVEMENT_CTRLS:
                    case (uint)INPUT_EVENTS.TOGGLE_MOVEMENT_MODE:
                        pbMoveOwnAc_Click(null, null);
                        break;
                    case (uint)MENU_EVENTS.ARM_RECORDING:
                        videoRecArmed = true;
                        CreateSimMenu();
                        break;
                    case (uint)MENU_EVENTS.STOP_RECORDING:
                        DiscardRecording();
                        CreateSimMenu();
                        break;
                    case (uint)INPUT_EVENTS.SHOW_FAV_MENU:
                        currentMenu = new SimulatorMenu(MENU_TYPE.FAVOURITES, "Favourites");
                        foreach (AircraftPosition fav in profile.GetFavourites())
                        {
                            currentMenu.AddItem(fav.title, fav.title);
                        }
                        currentMenu.ShowMenu(simconnect);
                        break;
                    case (uint)INPUT_EVENTS.UNFREEZE_USER:
                        UnFreezeUser();
                        break;
                    default:
                        // A saved position chosen in the in-sim menu, found by the event bound to
                        // it in CreateSimMenu.
                        if (recEvent.uEventID >= (uint)MENU_EVENTS.FLY_SAVED_AC_BEGIN && recEvent.uEventID <= (uint)MENU_EVENTS.FLY_SAVED_AC_END)
                        {
                            foreach (AircraftPosition pos in profile.database.positions)
                            {
                                if (pos.boundEvent == (MENU_EVENTS)recEvent.uEventID)
                                {
                                    SelectAircraft(pos.guid);
                                    buttonFlyThis_Click(null, null);
                                    break;
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                profile.logIt("simconnect_OnRecvEvent " + recEvent.uEventID + " EXCEPTION! " + ex.Message);
                profile.logIt(ex.StackTrace);
            }
        }

        /// <summary>
        /// Saves the current flight first (its weather goes with the loaded flight); the
        /// FlightSaved event of that save then loads flightFile (GET_SAVE_FOR_LOAD_FINISHED).
        /// </summary>
        public void LoadFlight(string flightFile)
        {
            if (simconnect == null) return;
            flightToLoad = flightFile;
            simconnect.FlightSave(Path.Combine(profile.wamaDocumentsPath, "POSFLIGHT_CURRENT" + Definitions.flightPlanSuffix), "Current flight", "Saved automatically", 0);
            flightSaveRequests++;
            SavedTypeFIFO.Add(SAVE_TYPE.SAVE_TO_LOAD);
        }

        /// <summary>
        /// With "override date/time" ticked, the pickers give the time the next flight is loaded
        /// with: local time is written into the flight file, zulu time is set after the load.
        /// </summary>
        private void SetSimTimeFromPickers()
        {
            if (!cbChangeTime.Checked) return;
            DateTime dt = dtpDate.Value.Date + dtpTime.Value.TimeOfDay;
            if (rbLocal.Checked)
            {
                simTime.localYear = dt.Year;
                simTime.localDayOfYear = dt.DayOfYear;
                simTime.localTime = (int)dt.TimeOfDay.TotalSeconds;
            }
            else
            {
                simTime.year = dt.Year;
                simTime.dayOfYear = dt.DayOfYear;
                simTime.time = (int)dt.TimeOfDay.TotalSeconds;
            }
        }

        private void rbLocal_CheckedChanged(object sender, EventArgs e)
        {
            profile.ZuluTime = !rbLocal.Checked;
            SetSimTimeFromPickers();
        }

        /// <summary>
        /// Wired to Click; the check state has already changed when it runs.
        /// </summary>
        private void cbChangeTime_CheckedChanged(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            profile.ChangeTime = cbChangeTime.Checked;
            if (cbChangeTime.Checked)
            {
                rbLocal.Checked = true;
                dtpDate.Value = DateTime.Now;
                dtpTime.Value = DateTime.Now;
                timeValueChanged = false;
                SetSimTimeFromPickers();
            }
            dtpTime.Enabled = cbChangeTime.Checked;
            dtpDate.Enabled = cbChangeTime.Checked;
        }

        private void dtpDate_ValueChanged(object sender, EventArgs e)
        {
            timeValueChanged = true;
            SetSimTimeFromPickers();
        }

        private void dtpTime_ValueChanged(object sender, EventArgs e)
        {
            timeValueChanged = true;
            SetSimTimeFromPickers();
        }

        private void cbActivateTM_CheckedChanged(object sender, EventArgs e)
        {
            profile.TimeMachine = cbActivateTM.Checked;
            // Switching off while accelerating hands over to INITIALIZE_LOOP, which steps the
            // rate back to 1 and restarts the user loop.
            if (!cbActivateTM.Checked && AccelerationActive && simconnect != null)
            {
                AccelerationActive = false;
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.USER_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.NEVER, 0, 0, 0, 0);
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.INITIALIZE_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, 0, 0, 0, 0);
            }
            CreateSimMenu();
        }

        private void comboBoxPlaneModels_SelectedIndexChanged(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            if (comboBoxPlaneModels.SelectedItem != null)
                myToolTip.SetToolTip(comboBoxPlaneModels, ((ComboItem)comboBoxPlaneModels.SelectedItem).title);
        }

        /// <summary>
        /// Widens the opened list to its longest entry.
        /// </summary>
        private void AdjustWidthComboBox_DropDown(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            int width = comboBox.Width;
            foreach (object item in comboBox.Items)
            {
                width = Math.Max(width, TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width + SystemInformation.VerticalScrollBarWidth);
            }
            comboBox.DropDownWidth = width;
        }

        /// <summary>
        /// Parks the current aircraft (saves its position) and continues in the default vehicle at
        /// the same spot: by ChangeVehicle with InstaSwitch or when the default vehicle has no
        /// flight file, else by loading its flight file moved to the current position.
        /// </summary>
        private void bLeave_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            AircraftPosition defaultVehicle = profile.database.defaultVehicle;
            if (simconnect == null || userPosition == null || defaultVehicle == null) return;
            buttonSave_Click(null, null);
            if (profile.InstaSwitch || defaultVehicle.flightFile == null || !File.Exists(defaultVehicle.flightFile))
            {
                simconnect.ChangeVehicle(defaultVehicle.title);
                return;
            }
            if (defaultVehicle.flightFile.ToLower().EndsWith(".flt"))
            {
                SavedSimText ssText = new SavedSimText(defaultVehicle.flightFile);
                ssText.SetNewPosition(userPosition);
            }
            else
            {
                SavedSimXml xssXml = new SavedSimXml(defaultVehicle.flightFile);
                xssXml.SetNewPosition(userPosition);
            }
            Cursor.Current = Cursors.WaitCursor;
            RemoveAllModels();
            LoadFlight(defaultVehicle.flightFile);
        }

        /// <summary>
        /// The time machine's "Settings" button opens the program settings.
        /// </summary>
        private void ibTimeMachine_Click(object sender, EventArgs e)
        {
            buttonSettings_Click(sender, e);
        }

        private void ibDestinations_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            // Only one destination finder is open at a time; closing it clears the field.
            if (myDestFinderWindow != null) return;
            myDestFinderWindow = new DestinationFinder();
            myDestFinderWindow.StartPosition = FormStartPosition.CenterParent;
            myDestFinderWindow.FormClosed += new FormClosedEventHandler(MyDestFinderWindow_FormClosed);
            myDestFinderWindow.Show();
        }

        private void MyDestFinderWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            myDestFinderWindow = null;
        }

        private void ibLogBook_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            // Only one logbook window is open at a time; closing it clears the field.
            if (myLogBookWindow != null) return;
            myLogBookWindow = new EditLogBook();
            myLogBookWindow.StartPosition = FormStartPosition.CenterParent;
            myLogBookWindow.FormClosed += new FormClosedEventHandler(MyLogBookWindow_FormClosed);
            myLogBookWindow.Show();
        }

        private void MyLogBookWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            myLogBookWindow = null;
        }

        /// <summary>
        /// While active, the keyboard hook queues keys, and Ctrl+Shift with the arrows, Page Up
        /// and Home move the user aircraft.
        /// </summary>
        public void StartAircraftMoveControl()
        {
            movementControlsActive = true;
            UpdateMovementCB();
            CreateSimMenu();
        }

        public void StopAircraftMoveControl()
        {
            movementControlsActive = false;
            movementTimer.Stop();
            stepSize = 1;
            UpdateMovementCB();
            CreateSimMenu();
        }

        /// <summary>
        /// Grab (shift false): MOVEMENT_DATA_LOOP keeps the object 20 ft ahead of the user. Shift:
        /// the movement keys move the object instead of the user aircraft.
        /// </summary>
        public void SetLockedObject(string guid, bool shift)
        {
            ReleaseLockedObject();
            StaticObject sobj;
            if (simconnect == null || guid == null || !staticObjects.TryGetValue(guid, out sobj)) return;
            lockedObject = sobj;
            lockedObject.shift = shift;
            if (!movementCycleRunning)
            {
                movementCycleRunning = true;
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.MOVEMENT_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            }
            movementCycleTimeout = DateTime.Now;
        }

        /// <summary>
        /// Stores the locked object where it now stands. Does nothing when no object is locked.
        /// </summary>
        public void ReleaseLockedObject()
        {
            if (lockedObject == null) return;
            profile.UpdateSceneryInDataBase(lockedObject.guid, lockedObject.location);
            lockedObject = null;
        }

        /// <summary>
        /// Removes a placed scenery object from the sim; the caller has already removed it from
        /// the database.
        /// </summary>
        public void DeleteStaticObject(string guid)
        {
            if (lockedObject != null && lockedObject.guid.Equals(guid)) lockedObject = null;
            if (slungObject != null && slungObject.guid.Equals(guid)) slungObject = null;
            if (simconnect != null) RemoveOneModel(guid);
        }

        /// <summary>
        /// Makes the current aircraft the default vehicle (and a favourite).
        /// </summary>
        public void SetDefault()
        {
            if (simconnect == null || userPosition == null) return;
            profile.AddDefaultToDataBase(userPosition);
            profile.AddFavouriteToDatabase(userPosition);
            profile.WritePositionDatabase(false);
            CreateSimMenu();
        }

        public bool IsAiInTransit(string guid)
        {
            foreach (AiInTransfer item in aiTransList)
            {
                if (item.guid.Equals(guid)) return true;
            }
            foreach (AiInTransfer item in initTransferList)
            {
                if (item.guid.Equals(guid)) return true;
            }
            return false;
        }

        /// <summary>
        /// Queues an AI flight; USER_DATA_LOOP creates the aircraft from the take-off plan once the
        /// user is near its departure or arrival.
        /// </summary>
        public void CreateAiWithFlightplan(AiFlightPlan fp)
        {
            fp.writeTakeoffPlanToFile();
            AiInTransfer trans = new AiInTransfer();
            trans.guid = fp.guid;
            trans.fplan = fp;
            trans.objectId = Definitions.createId;
            trans.deleteTimer = DateTime.Now;
            aiTransList.Add(trans);
        }

        /// <summary>
        /// Drops the open log entry and the recording state, as a new aircraft or flight starts.
        /// </summary>
        private void ResetLogbook()
        {
            DiscardRecording();
            currentLogEntry = null;
            recording = false;
            videoRecArmed = false;
            touchdownRegistered = false;
            pbRec.Image = Properties.Resources.led_circle_green_dark;
        }

        /// <summary>
        /// Stops a running landing recording without keeping it.
        /// </summary>
        private void DiscardRecording()
        {
            if (!videoRecActive) return;
            videoRecActive = false;
            pbRec.Image = lastLedImage;
            if (simconnect != null)
                simconnect.StopRecorderAndSaveRecording(Path.Combine(profile.recordingDocumentsPath, "todelete.fsr"), "WAMA", false);
        }

        /// <summary>
        /// Writes an open flight (departed, not yet arrived) to the logbook now, the same way a
        /// landing does.
        /// </summary>
        public void ForceLogbookSave()
        {
            if (currentLogEntry == null || currentLogEntry.departure == null || currentLogEntry.arrival != null) return;
            try
            {
                StoreLogEntryArrival();
            }
            catch (Exception e)
            {
                profile.logIt("ForceLogbookSave: " + e.Message);
            }
            ResetLogbook();
        }

        /// <summary>
        /// Ends the open log entry at the user's last known position, names the nearest airport
        /// within 5 of departure and arrival when one is found, and writes the entry with its
        /// landing to the logbook.
        /// </summary>
        private void StoreLogEntryArrival()
        {
            currentLogEntry.arrival = new LogSet(1, userSus.latitude, userSus.longitude, userSus.altitude, DateTime.Now);
            AirportInformation aptInfo = profile.gateinfo.GetClosestAirport(new GeoLocation(currentLogEntry.departure.latitude, currentLogEntry.departure.longitude), 5);
            if (aptInfo != null)
                currentLogEntry.departure.location = aptInfo.icao;
            aptInfo = profile.gateinfo.GetClosestAirport(new GeoLocation(currentLogEntry.arrival.latitude, currentLogEntry.arrival.longitude), 5);
            if (aptInfo != null)
                currentLogEntry.arrival.location = aptInfo.icao;
            currentLogEntry.AddLanding(userSus.time, userSus.fuelTotalWeight, myLastState);
            profile.AddEntryToLogbook(currentLogEntry);
        }

        /// <summary>
        /// Returns a new bitmap of the given size cut from the middle of the source (a plain copy
        /// when the size is the source's own). The caller disposes both.
        /// </summary>
        private Bitmap CropScreenShot(Bitmap source, int width, int height)
        {
            width = Math.Min(width, source.Width);
            height = Math.Min(height, source.Height);
            Rectangle cut = new Rectangle((source.Width - width) / 2, (source.Height - height) / 2, width, height);
            Bitmap target = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(target))
            {
                g.DrawImage(source, new Rectangle(0, 0, width, height), cut, GraphicsUnit.Pixel);
            }
            return target;
        }

        /// <summary>
        /// Plays back the landing recorded for a logbook entry.
        /// </summary>
        public void PlaybackLandingFromLog(string guid)
        {
            LogEntry entry = profile.GetEntryFromLog(guid);
            if (entry != null && entry.RecordedLanding != null)
                PlaybackRecording(entry.RecordedLanding);
        }

        private void PlaybackRecording(string file)
        {
            if (simconnect == null || !File.Exists(file)) return;
            // Bookmark -1 and start time -1: from the beginning.
            simconnect.PlaybackRecording(file, -1, -1.0);
        }
    }
}
