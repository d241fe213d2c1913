/*
 * Handles the main dialog's user actions and the simulator work they start over the SimConnect
 * link. It saves the user's position to the position database and loads saved positions, either by
 * loading a saved flight file or by writing a position directly onto the user aircraft. It
 * creates, recycles and removes the static aircraft and scenery objects spawned around the user.
 * Pending creates sit in createAiFIFO and createObjectsFIFO, and free request ids are found by
 * scanning those queues. Many handlers reset minimizeTimeout and shutdownTimeout, and modal child
 * windows stop minimizeTimer until they close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using Microsoft.Win32;
using System.Diagnostics;
using LockheedMartin.Prepar3D.SimConnect;
using WhereAreMyAircraft.Database;

namespace WhereAreMyAircraft
{
    public partial class MainDialog : Form
    {
        /// <summary>
        /// When the form closes, UnFreezeUser is called so its effect does not outlast the form;
        /// the close itself is never cancelled here.
        /// </summary>
        private void Ufd_FormClosing(object sender, FormClosingEventArgs e)
        {
            UnFreezeUser();
        }
        
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Every later step talks to the simulator, so without a connection the click does
            // nothing at all, not even the state resets below.
            if (simconnect == null) return;
            // Recording stops before anything is saved: the log entry is dropped and the recording
            // LED is set to its dark image.
            currentLogEntry = null;
            recording = false;
            pbRec.Image = global::WhereAreMyAircraft.Properties.Resources.led_circle_green_dark;
            // Same reset pair used by the other handlers in this file: the idle counter restarts
            // at zero and shutdownTimeout goes to -1.
            minimizeTimeout = 0;
            shutdownTimeout = -1;

            // Set on every connected click, even when the database rejects the position; only
            // pbAutowarp_Click clears it in this file.
            userWarped = true;

            // All the follow-up work happens only when AddPositionToDataBase returns true, so a
            // rejected position changes neither the file, the combobox nor the sim menu.
            if (profile.AddPositionToDataBase(userPosition))
            {
                // The file is written before the combobox and the sim menu are rebuilt, so both
                // show the database as stored.
                profile.WritePositionDatabase(false);
                ReloadPositionCombobox();
                CreateSimMenu();
                // SimConnect shows this yellow line inside the simulator for 2 seconds, so the
                // user sees the result there even when the dialog is minimized.
                simconnect.Text(SIMCONNECT_TEXT_TYPE.PRINT_YELLOW, 2f, MainDialog.EVENTS.MESSAGE, "WAMA: Position saved.");
                if (WindowState != FormWindowState.Minimized)
                { //only show this when not in minimized mode
                    // ShowDialog is modal, so this handler does not return until the timed message
                    // closes.
                    WhereAreMyAircraft.Helpers.TimedMessage dialog = new WhereAreMyAircraft.Helpers.TimedMessage("Position saved", 2);
                    dialog.StartPosition = FormStartPosition.CenterParent;
                    dialog.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Snapshots the current payload into pos.inventory and asks the simulator to save a flight
        /// file for pos. The file name comes from pos.guid, or from a fixed default name when
        /// defaultVehicle is true. For example, guid "abc" gives POSFLIGHT_abc plus
        /// Definitions.flightPlanSuffix inside profile.wamaDocumentsPath. If an alternate database
        /// path is set, a second save with the same file name goes there. Each call adds exactly
        /// one FINAL_SAVE entry and one path to the two FIFO lists, even when two saves are
        /// requested.
        /// </summary>
        public void SaveFlightForPosition(Database.AircraftPosition pos, bool defaultVehicle)
        {
            // A null list is replaced and an existing one is cleared, so the inventory always ends
            // up holding only what is attached right now.
            if (pos.inventory == null)
            {
                pos.inventory = new List<Database.InventoryItem>();
            }
            pos.inventory.Clear();
            //this is the only place where we should really read the details of the payloadstations while we are in flight
            //because we are gathering stuff for save states or setting up warped positions. We must not do it constantly
            //since we want the user to be able to unload/load units
           
            foreach (Database.PayloadStation s in payloadStations.Values)
            {
                // Stations with no attached-item list add nothing. Items are added by reference,
                // in the order the payloadStations dictionary enumerates.
                if (s.attachedItems != null)
                {
                    foreach (Database.InventoryItem i in s.attachedItems)
                    {
                        pos.inventory.Add(i);
                    }
                }
            }
            if (defaultVehicle)
            {
                // Every default-vehicle save overwrites the same file, while position saves get
                // one file per guid.
                pos.flightFile = Path.Combine(profile.wamaDocumentsPath, "POSFLIGHT_DEFAULT" + Definitions.flightPlanSuffix);
            }
            else
            {
                pos.flightFile = Path.Combine(profile.wamaDocumentsPath, "POSFLIGHT_" + pos.guid + Definitions.flightPlanSuffix);
            }
            // The description text embeds the guid in angle brackets. The last argument passes 0
            // as the save flags.
            simconnect.FlightSave(pos.flightFile, "Flight data for saved position <" + pos.guid + ">", "Saved automatically", 0);
            // A null or empty AlternateDataBasePath both mean no mirror copy is saved.
            if (profile.AlternateDataBasePath != null && profile.AlternateDataBasePath.Length > 0)
            { //we need to save a copy on the other computer if path is set
                FileInfo fi = new FileInfo(pos.flightFile);
                // Only the file name is kept from the primary path, so the mirror copy has the
                // same name inside the alternate folder.
                string aFile = Path.Combine(profile.AlternateDataBasePath, fi.Name);
                simconnect.FlightSave(aFile, "Flight data for saved position <" + pos.guid + ">", "Saved automatically", 0);
            }
            // The counter and both lists grow together, keeping one save type and one path per
            // request so their positions stay matched.
            flightSaveRequests++;
            SavedTypeFIFO.Add(SAVE_TYPE.FINAL_SAVE);
            SavedFlightsFIFO.Add(pos.flightFile);
        }

        /// <summary>
        /// Removes the first static aircraft with this guid, both from the simulator and from the
        /// local list. If none matches, nothing happens.
        /// </summary>
        public void RemoveStaticAircraft(string guid)
        {
            foreach (StaticAircraft sa in staticAircraft)
            {
                if (sa.guid == guid)
                {
                    simconnect.AIRemoveObject(sa.objectId, DATA_REQUESTS.GENERIC_REMOVE);
                    // The loop must end right after Remove, because continuing to enumerate a list
                    // that has just been modified would throw.
                    staticAircraft.Remove(sa);
                    break;
                }
            }
        }

        
        /// <summary>
        /// Returns the lowest offset from REQUEST_AI_BASE whose request id is not bound by any
        /// aircraft still waiting in createAiFIFO. The range includes REQUEST_AI_END. For example,
        /// if the queue holds aircraft bound to base+0 and base+1, the scan returns 2. When every
        /// id in the range is taken, it returns -1. The cost grows with range size times queue
        /// length.
        /// </summary>
        public int GetFreeCreateRequestOffset()
        {
            DATA_REQUESTS baseRequest = DATA_REQUESTS.REQUEST_AI_BASE;
            int count = 0;
            while ((int)baseRequest + count <= (int)DATA_REQUESTS.REQUEST_AI_END)
            {
                bool found = false;
                foreach (StaticAircraft sa in createAiFIFO)
                {
                    // Compares as ints because the bound request is a DATA_REQUESTS value while
                    // the candidate is computed as base plus count.
                    if ((int)(sa.boundCreateRequest()) == ((int)baseRequest + count))
                    {
                        found = true; break;
                    }
                }
                if (!found)
                {
                    return count;
                }
                count++;
            }
            return -1;
        }
        
        
        /// <summary>
        /// Same scan as GetFreeCreateRequestOffset, but it runs from REQUEST_OBJECT_BASE to
        /// REQUEST_OBJECT_END against createObjectsFIFO. It returns the first offset whose id no
        /// queued object holds, or -1 when the whole range is in use. An id becomes free again only
        /// when its object leaves createObjectsFIFO.
        /// </summary>
        public int GetFreeObjectCreateRequestOffset()
        {
            DATA_REQUESTS baseRequest = DATA_REQUESTS.REQUEST_OBJECT_BASE;
            int count = 0;
            while ((int)baseRequest + count <= (int)DATA_REQUESTS.REQUEST_OBJECT_END)
            {
                bool found = false;
                foreach (StaticObject so in createObjectsFIFO)
                {
                    if ((int)(so.boundCreateRequest()) == ((int)baseRequest + count))
                    {
                        found = true; break;
                    }
                }
                if (!found)
                {
                    return count;
                }
                count++;
            }
            return -1;
        }

        /// <summary>
        /// Opens the database editor modally, preselecting posToLoad's guid when a position is
        /// chosen and passing null otherwise. The minimize timer is stopped for the whole session
        /// and restarted in DbeWindowClosed.
        /// </summary>
        private void buttonDatabase_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            minimizeTimer.Stop();
            myDBE = DatabaseEditor.Instance;
            myDBE.StartPosition = FormStartPosition.CenterParent;
            myDBE.FormClosed += new FormClosedEventHandler(DbeWindowClosed);
            // An exception from Initialize is logged with its stack trace and shown for a moment.
            // The editor is still opened afterwards.
            try
            {
                if (posToLoad == null) { myDBE.Initialize(null); }
                else { myDBE.Initialize(posToLoad.guid); }
            }
            catch (Exception ex)
            {
                profile.logIt("DBE Error: " + ex.Message);
                profile.logIt(ex.StackTrace);
                Helpers.TimedMessage dialog = new Helpers.TimedMessage("Error in SimObjects!", 5);
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ShowDialog(this);
            }
            // The cursor must be restored before ShowDialog, since that call blocks until the
            // editor closes.
            this.Cursor = Cursors.Default;
            myDBE.ShowDialog(this);
        }

        /// <summary>
        /// Undoes buttonDatabase_Click's setup: it drops the editor reference and restarts the
        /// minimize countdown from zero. It then rebuilds the combobox and the sim menu, because
        /// the editor may have changed the positions.
        /// </summary>
        public void DbeWindowClosed(object sender, EventArgs e)
        {
            myDBE = null;
            minimizeTimeout = 0;
            minimizeTimer.Start();
            ReloadPositionCombobox();
            CreateSimMenu();
        }

        /// <summary>
        /// Sends the stored simTime to the simulator as zulu year, day of year, hour and minute.
        /// simTime.time is read as seconds since midnight.
        /// </summary>
        private void SetUTCTimestamp()
        {
            // Integer division truncates. For example, time 45296 gives hour 45296/3600 = 12. The
            // minute is (45296 - 43200)/60 = 2096/60 = 34. The remaining 56 seconds are not sent.
            int hour = simTime.time / 60 / 60;
            int minute = (simTime.time - hour * 60 * 60) / 60;

            //set the time in the sim for the warped position
            simconnect.TransmitClientEvent(
                SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.ZULU_YEAR_SET,
                Convert.ToUInt32(simTime.year), NOTIFICATION_GROUPS.GROUP2,
                SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            // The year is sent before the day of year, so the day is applied within the intended
            // year.
            simconnect.TransmitClientEvent(
                SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.ZULU_DAY_SET,
                Convert.ToUInt32(simTime.dayOfYear), NOTIFICATION_GROUPS.GROUP2,
                SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            simconnect.TransmitClientEvent(
                SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.ZULU_HOURS_SET,
                Convert.ToUInt32(hour), NOTIFICATION_GROUPS.GROUP2,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            simconnect.TransmitClientEvent(
                SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.ZULU_MINUTES_SET,
                Convert.ToUInt32(minute), NOTIFICATION_GROUPS.GROUP2,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
        }

        /// <summary>
        /// Loads the position chosen in posToLoad, if one is set. The entry is looked up again by
        /// guid in profile.database.positions, so a guid no longer in the database does nothing.
        /// With InstaSwitch on, the vehicle is changed by title and the saved attitude and speed
        /// are written straight to the user object. Otherwise all spawned models are removed and
        /// the position's flight file is loaded. Only the first entry with a matching guid is used.
        /// </summary>
        private void buttonEnter_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            if (posToLoad != null)
            {
                foreach (AircraftPosition plane in profile.database.positions)
                {
                    if (plane.guid.Equals(posToLoad.guid))
                    {
                        // The position's time is updated before loading, whichever branch is
                        // taken.
                        profile.UpateTime(plane.guid);
                        UpdateInventory(plane);
                        if (profile.InstaSwitch)
                        {
                            // ChangeVehicle is given only the title. The position struct written
                            // right after it supplies the location, attitude and speed.
                            simconnect.ChangeVehicle(plane.title);
                            setPositionStruct strukt;
                            strukt.latitude = plane.latitude;
                            strukt.longitude = plane.longitude;
                            strukt.altitude = plane.altitude;
                            strukt.pitch = plane.pitch;
                            strukt.bank = plane.bank;
                            strukt.heading = plane.heading;
                            strukt.speed = plane.speed;
                            simconnect.SetDataOnSimObject(DEFINITIONS.SET_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, strukt);
                        }
                        else
                        {
                            // Spawned models are removed before the flight loads, and currentPos
                            // is set so later code knows which position is being entered.
                            RemoveAllModels();
                            currentPos = plane;
                            LoadFlight(plane.flightFile);

                        // The "Loading aircraft" message belongs to the flight-file branch only;
                        // InstaSwitch shows no dialog.
                        if (WindowState != FormWindowState.Minimized)
                        { //only show this when not in minimized mode
                            WhereAreMyAircraft.Helpers.TimedMessage dialog = new WhereAreMyAircraft.Helpers.TimedMessage("Loading aircraft", 5);
                            dialog.StartPosition = FormStartPosition.CenterParent;
                            dialog.ShowDialog(this);
                        }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the live model with this guid. Static aircraft are searched first, and on a
        /// match the method returns without looking at scenery objects.
        /// </summary>
        public void RemoveOneModel(string guid)
        {
            foreach (StaticAircraft sa in staticAircraft)
            {
                // Definitions.createId is the value written back after removal, so an entry still
                // carrying it is skipped as having no object to remove.
                if (sa.guid.Equals(guid) && (sa.objectId != Definitions.createId))
                {
                    simconnect.AIRemoveObject(sa.objectId, DATA_REQUESTS.GENERIC_REMOVE);
                    // The entry is reset to createId before it leaves the list, so any other
                    // holder of this object sees it as removed.
                    sa.objectId = Definitions.createId;
                    staticAircraft.Remove(sa);
                    return;
                }
            }
            foreach (StaticObject sa in staticObjects.Values)
            {
                if (sa.guid.Equals(guid) && (sa.objectId != Definitions.createId))
                {
                    simconnect.AIRemoveObject(sa.objectId, DATA_REQUESTS.GENERIC_REMOVE);
                    sa.objectId = Definitions.createId;
                    // Removing from the dictionary while enumerating its Values is only acceptable
                    // because the loop breaks right after.
                    staticObjects.Remove(sa.guid);
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the live scenery object with this guid and immediately requests it again from
        /// the simulator, reusing the same StaticObject. The spawn data comes from
        /// profile.GetSceneryObject. The create call depends on the data: static traffic is spawned
        /// as a parked ATC aircraft at createOnIcao. Gate objects go to a random gate at that
        /// airport. Anything else goes to its stored location. When the object id range is
        /// exhausted, the object stays removed and nothing is queued.
        /// </summary>
        public void RecycleStaticModel(string guid)
        {
            foreach (StaticObject st in staticObjects.Values)
            {
                if (st.guid.Equals(guid) && (st.objectId != Definitions.createId))
                {
                    simconnect.AIRemoveObject(st.objectId, DATA_REQUESTS.GENERIC_REMOVE);
                    st.objectId = Definitions.createId;
                    staticObjects.Remove(st.guid);

                    Database.ObjectPosition sceneryObject = profile.GetSceneryObject(guid);
                    // The location is cloned, so the altitude and heading handling below leaves
                    // the stored scenery object unchanged.
                    GeoLocation loc = sceneryObject.GetLoc().clone();
                    //let's get a free REQUEST_x
                    int createRequestOffset = GetFreeObjectCreateRequestOffset();
                    if (createRequestOffset == -1)
                    { //no request for new airplane available. We will try again later.
                        break; //should never happen. The limit for objects is very high
                    }
                    // These two fields give the object the request id that the free-offset scan
                    // checks. The id counts as taken once st is added to createObjectsFIFO at the
                    // end.
                    st.baseCreateRequest = DATA_REQUESTS.REQUEST_OBJECT_BASE;
                    st.createRequestOffset = createRequestOffset;
                    if (Definitions.creationLog) profile.logIt("Static object create: " + st.Title);
                    if (sceneryObject.staticTraffic)
                    {
                        // The empty string is the tail number argument, so no tail number is set;
                        // the airport id decides where the parked aircraft appears.
                        simconnect.AICreateParkedATCAircraft(st.Title, "", sceneryObject.createOnIcao, st.boundCreateRequest());
                    }
                    else
                    {
                        //the SDK says in regards to AICreateSimulatedObject()
                        //
                        //The altitude value is ignored if it's less than the ground altitude at the specified location, and the object will
                        //be placed on the ground. To place an object above the ground you need to use AICreateEnrouteATCAircraft instead,
                        //and providing a valid flight plan file information.
                        //
                        //If the aircraft is to be created with zero airspeed and on the ground, the altitude must be set to zero.
                        //Black magic level: 3103, the orientation of this aircraft is usually quite odd on the ground (a few mostly helicopters)
                        //Setting a very high altitude to make it falling to the ground in a relatively soft way. 
                        
                        if (sceneryObject.atGate)
                        {
                            //Default loading position is gate.
                            //If your aircraft is loaded from the default position (as if you were loading a flight from a gate)
                            //then the SetInitPosition function call is ignored.

                            //get all gates information at an airport
                            List<GateInformation> gis = profile.gateinfo.GetGatesForAirport(sceneryObject.createOnIcao);
                            // One gate is picked at random. If it is already occupied, no create
                            // call is made on this pass, but st is still timestamped and queued
                            // below.
                            if (gis != null && gis.Count > 0)
                            {
                                GateInformation candidate = gis[rnd.Next(gis.Count)];
                                if (!candidate.occupied)
                                {
                                    // The gate is marked occupied before the create is sent, so a
                                    // later recycle at the same airport will not pick it.
                                    candidate.occupied = true;
                                    SIMCONNECT_DATA_INITPOSITION init;
                                    init.Altitude = loc.Altitude;
                                    // An altitude of exactly 0 is swapped for 20000; any other
                                    // stored altitude is passed unchanged.
                                    if (loc.Altitude == 0) init.Altitude = 20000;
                                    init.Latitude = candidate.MyLocation.Latitude;
                                    init.Longitude = candidate.MyLocation.Longitude;
                                    init.Pitch = 0;
                                    init.Bank = 0;
                                    // Gate headings are stored in radians, while the init position
                                    // takes degrees. Pitch and bank are simply zeroed here.
                                    init.Heading = GeoCalc.RadiansToDegrees(candidate.MyLocation.Heading);
                                    init.OnGround = 1;
                                    init.Airspeed = 0;
                                    simconnect.AICreateSimulatedObject(st.Title, init, st.boundCreateRequest());
                                }
                            }                           
                        }
                        else  //not at gate
                        {
                            SIMCONNECT_DATA_INITPOSITION init;
                            init.Altitude = loc.Altitude;
                            if (loc.Altitude == 0) init.Altitude = 20000;
                            init.Latitude = loc.Latitude;
                            init.Longitude = loc.Longitude;
                            init.Pitch = GeoCalc.RadiansToDegrees(loc.Pitch);
                            init.Bank = GeoCalc.RadiansToDegrees(loc.Bank);
                            init.Heading = GeoCalc.RadiansToDegrees(loc.Heading);
                            init.OnGround = 1;
                            // unloadedItemGuid is cleared on the first non-gate recreate whether
                            // or not it matched, so the airborne exception applies at most once.
                            if (unloadedItemGuid != null)
                            { //Special case - the scene item was unloaded but the user is loaded on it - put in back into the air when reloading it!
                              //if user has landed satisfactorily, onGround is now != 1
                                if (unloadedItemGuid.Equals(sceneryObject.guid) && userSus.onGround == 0)
                                {
                                    // Only when the user sits on this object and is not on the
                                    // ground is the object created at the user's altitude and not
                                    // forced onto the ground.
                                    init.Altitude = userSus.altitude;
                                    init.OnGround = 0;
                                }
                                unloadedItemGuid = null;    //consumed - no need to try it next time
                            }
                            init.Airspeed = 0;
                            simconnect.AICreateSimulatedObject(st.Title, init, st.boundCreateRequest());
                        }
                    }
                    // The timestamp records when the create was requested. Queuing st keeps its
                    // request id reserved until it is taken out of createObjectsFIFO elsewhere.
                    st.createTimestamp = DateTime.Now;
                    createObjectsFIFO.Add(st);
                    break;
                }
            }
        }

        /// <summary>
        /// Removes every scenery item of the scene through RemoveOneModel. An unknown scene guid
        /// does nothing, and items with no live object are skipped inside RemoveOneModel.
        /// </summary>
        public void RemoveOneScene(string sceneGuid)
        {
            Scene scene = profile.GetScene(sceneGuid);
            if (scene != null)
            {
                foreach (ObjectPosition scenery in scene.scenery)
                {
                    //the state may als have been corrupted during a crash with models unloaded...
                    RemoveOneModel(scenery.guid);
                }
            }
        }

        /// <summary>
        /// Removes every static aircraft and scenery object from the simulator and empties both
        /// collections. A remove is sent for each entry whatever its objectId. Pending creates in
        /// the FIFO queues are not touched.
        /// </summary>
        public void RemoveAllModels()
        {
            foreach (StaticAircraft sa in staticAircraft)
            {
                simconnect.AIRemoveObject(sa.objectId, DATA_REQUESTS.GENERIC_REMOVE);
            }
            staticAircraft.Clear();
            foreach (StaticObject sa in staticObjects.Values)
            {
                simconnect.AIRemoveObject(sa.objectId, DATA_REQUESTS.GENERIC_REMOVE);
            }
            staticObjects.Clear();
            // Disabling Enter and clearing posToLoad together means a later Enter click cannot act
            // on a position chosen before the reset.
            buttonEnter.Enabled = false;
            posToLoad = null;
        }

        /// <summary>
        /// Loads the position selected in the combobox. If cbCurrentPos is checked, a temporary
        /// copy of its flight file is first moved to the user's current location. When the link is
        /// up and the simulation is running, models are removed and the flight is loaded directly.
        /// Otherwise the sim is launched with the file, or the file is copied into the sim's
        /// documents folder for manual loading.
        /// </summary>
        private void buttonFlyThis_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            foreach (AircraftPosition aircraftPosition in profile.database.positions)
            {
                if (aircraftPosition.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid))
                {
                    Cursor.Current = Cursors.WaitCursor;
                    currentPos = aircraftPosition;
                    profile.UpateTime(aircraftPosition.guid);
                    UpdateInventory(aircraftPosition);

                    string aFile = aircraftPosition.flightFile;
                    // A latitude and longitude both equal to 0 count as having no user position,
                    // so the saved flight file is used unchanged.
                    if (cbCurrentPos.Checked && File.Exists(aircraftPosition.flightFile) 
                        && userPosition != null && (userPosition.Latitude != 0 || userPosition.Longitude != 0))
                    {
                        // Any extension other than .flt, compared case-insensitively, is handled
                        // as the XML format.
                        if (aircraftPosition.flightFile.ToLower().EndsWith(".flt"))
                        {
                            aFile = Path.Combine(profile.configPath, "TemporaryFlight.flt");
                            // The original is never edited: the copy overwrites the previous
                            // temporary file in configPath, and only the copy gets the new
                            // position.
                            File.Copy(aircraftPosition.flightFile, aFile, true);
                            SavedSimText ssText = new SavedSimText(aFile);
                            ssText.SetNewPosition(userPosition);
                        }
                        else
                        {
                            aFile = Path.Combine(profile.configPath, "TemporaryFlight.fxml");
                            File.Copy(aircraftPosition.flightFile, aFile, true);
                            SavedSimXml xssXml = new SavedSimXml(aFile);
                            xssXml.SetNewPosition(userPosition);
                        }
                    }
                    // A stored gate becomes the database's departure gate; a null gate keeps the
                    // previous value.
                    if (aircraftPosition.gate != null) profile.database.departureGate = aircraftPosition.gate;
                    // The checkbox is cleared on every attempt, including the offline paths, so
                    // the next load uses the saved position again.
                    cbCurrentPos.Checked = false; //always
                    if ((simconnect != null) && (ViewReady && SimulationRunning))
                    {
                        RemoveAllModels();
                        LoadFlight(aFile);

                        if (WindowState != FormWindowState.Minimized)
                        { //only show this when not in minimized mode
                            WhereAreMyAircraft.Helpers.TimedMessage dialog = new WhereAreMyAircraft.Helpers.TimedMessage("Loading aircraft", 5);
                            dialog.StartPosition = FormStartPosition.CenterParent;
                            dialog.ShowDialog(this);
                        }
                    }
                    else
                    {   //somehow the app is running without our link established
                        // If the sim process is not running, it is launched with the flight file.
                        // The path is wrapped in quotes so spaces in it stay one argument.
                        if (!profile.isProcessRunning(Definitions.PROCNAME))
                        {
                            try
                            {
                                profile.LaunchApp("\"" + aFile + "\"");
                            }
                            catch
                            {
                                // Any exception from LaunchApp gets the same message about the
                                // registry path. The cursor is reset before returning.
                                MessageBox.Show("Sorry, path to " + Definitions.APPNAME + " could not be determined from the registry.\nPlease start the sim manually");
                                Cursor.Current = Cursors.Default;
                                return;
                            }
                        }
                        else
                        {
                            // The target is always named WamaFlight.FLT, whatever extension aFile
                            // has, and an older copy is overwritten.
                            File.Copy(aFile, Path.Combine(profile.simDocumentsPath, "WamaFlight.FLT"), true);
                            WhereAreMyAircraft.Helpers.TimedMessage dialog = new WhereAreMyAircraft.Helpers.TimedMessage("Flight has been prepared, load <WamaFlight.flt>.", 5);
                            dialog.StartPosition = FormStartPosition.CenterParent;
                            dialog.ShowDialog(this);
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// In the MSFS version we need to save the flight file and modify it to allow us to load it from "Custom Flights"
        /// </summary>
        private void SaveMsfsFlight(string flightFile, string spbFile, string flightname)
        {
            // Copies a flight file into the LocalState folder next to the sim's LocalCache folder
            // under the name WamaFlight.FLT. Every occurrence of flightname in its lines is
            // renamed to WamaFlight, and a matching SPB file is copied alongside. If the sim, the
            // cache folder or LocalState cannot be found, nothing is written.
            SceneryFinder sf = new SceneryFinder();
            if (sf.mySim != null)
            {
                DirectoryInfo di = new DirectoryInfo(sf.mySim.LocalCache);
                if (di.Exists)
                {
                    //yeah - it must be replaced with "...\LocalState"
                    di = new DirectoryInfo(Path.Combine(di.Parent.FullName, "LocalState"));
                    if (di.Exists)
                    {
                        string aFile = Path.Combine(di.FullName, "WamaFlight.FLT");
                        File.Copy(flightFile, aFile, true);
                        List<string> lines = new List<string>();
                        Encoding enc = Encoding.Default;
                        // The text is read in ISO-8859-1 with byte-order-mark detection on, so a
                        // BOM in the file overrides that encoding. The whole file is read into
                        // memory and the reader closed before the same file is rewritten.
                        using (var reader = new StreamReader(aFile, Encoding.GetEncoding("ISO-8859-1"), true))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                // Replace changes every occurrence in the line. For example,
                                // flightname "MyFlight" turns "Title=MyFlight" into
                                // "Title=WamaFlight", and it also changes the name where it
                                // appears inside longer text.
                                if (line.Contains(flightname))
                                {
                                    lines.Add(line.Replace(flightname, "WamaFlight"));
                                }
                                else
                                {
                                    lines.Add(line);
                                }
                            }
                        }
                        using (StreamWriter writer = new StreamWriter(aFile, false, Encoding.GetEncoding("ISO-8859-1")))
                        {
                            foreach (String line in lines) writer.WriteLine(line);
                        }
                        // The SPB copy is optional. Without it, only the edited FLT is written.
                        if (File.Exists(spbFile)) File.Copy(spbFile, Path.Combine(di.FullName, "WamaFlight.SPB"), true);
                    }
                }
            }
        }


        private void UpdateInventory(AircraftPosition planePos)
        {
            foreach (InventoryItem i in planePos.inventory)
            {
            }
        }

        /// <summary>
        /// Rebuilds the combobox from the position database, selects the first entry and uses its
        /// title as the tooltip. Sort works on the database list itself, so positions stay in that
        /// order afterwards. With no positions, nothing is selected and the Google Earth button is
        /// disabled.
        /// </summary>
        public void ReloadPositionCombobox()
        {
            comboBoxPlaneModels.Items.Clear();
            profile.database.positions.Sort();
            foreach (AircraftPosition pos in profile.database.positions)
            {
                comboBoxPlaneModels.Items.Add(new ComboItem(pos.guid, pos.DisplayStr));
            }
            if (comboBoxPlaneModels.Items.Count > 0)
            {
                comboBoxPlaneModels.SelectedItem = comboBoxPlaneModels.Items[0];
                myToolTip.SetToolTip(comboBoxPlaneModels, ((ComboItem)comboBoxPlaneModels.Items[0]).title);
            }
            if (comboBoxPlaneModels.Items.Count == 0)
            {
                buttonGoogleEarth.Enabled = false;
            }
            else
            {
                buttonGoogleEarth.Enabled = true;
            }
        }

        /// <summary>
        /// With a simulator connection, this handler only sends a FlightPlan system-state request;
        /// the export does not happen here. Without a connection, the selected position is exported
        /// to KML and profile.tempKmzFile is opened with its associated program. Any exception in
        /// either path shows the same failure message.
        /// </summary>
        private void buttonGoogleEarth_Click(object sender, EventArgs e)
        {
            if (comboBoxPlaneModels.SelectedItem == null || comboBoxPlaneModels.Items.Count == 0) return;
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            try
            {
                if (simconnect != null)
                {
                    simconnect.RequestSystemState(DATA_REQUESTS.REQUEST_FLIGHT_PLAN, "FlightPlan");  //third time for flight plan
                }
                else
                {
                    myKmlHandler.KmlExportLookAt(((ComboItem)comboBoxPlaneModels.SelectedItem).guid, null);
                    Process prc = System.Diagnostics.Process.Start(profile.tempKmzFile);
                }
            }
            catch
            {
                MessageBox.Show("Opening Google Earth failed!");
            }
        }

        /// <summary>
        /// The settings window is modal. The minimize timer is stopped while it is open and
        /// restarted by set_FormClosed.
        /// </summary>
        private void buttonSettings_Click(object sender, EventArgs e)
        {
            minimizeTimer.Stop();
            shutdownTimeout = -1;
            AppSettings set = new AppSettings();
            set.FormClosed += new FormClosedEventHandler(set_FormClosed);
            set.ShowDialog(this);
        }

        private void set_FormClosed(object sender, FormClosedEventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            minimizeTimer.Start();
        }

        /// <summary>
        /// The three mouse handlers let the user drag the window by its client area. The grab point
        /// is kept in _Offset, in client coordinates.
        /// </summary>
        private void MainDialog_MouseDown(object sender, MouseEventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            _Moving = true;
            _Offset = new Point(e.X, e.Y);
        }

        private void MainDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                // The form moves by the cursor's distance from the grab point. For example, a grab
                // at (10,5) followed by the mouse at (14,7) moves the window 4 right and 2 down.
                // Because the form follows the cursor, the grab point stays under it.
                Point newLocation = this.Location;
                newLocation.X += (e.X - _Offset.X);
                newLocation.Y += (e.Y - _Offset.Y);
                this.Location = newLocation;
            }
        }

        private void MainDialog_MouseUp(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                _Moving = false;
            }
        }

        private void lblClose_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            // The label turns gray while buttonClose_Click runs, since that call is synchronous,
            // and gets its orange color back afterwards.
            lblClose.ForeColor = Color.Gray;
            buttonClose_Click(null, null);
            lblClose.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF5A00");
        }

        private void comboBoxPlaneModels_KeyPress(object sender, KeyPressEventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            // Marking every key press as handled stops typed characters, so the combobox can only
            // be changed by picking an entry.
            e.Handled = true;
        }

        /// <summary>
        /// Flips Autostart and updates its image. Turning it on also starts a connection through
        /// buttonLoad_Click, but only when there is no link and connectionTimer is not already
        /// running. Turning it off stops connectionTimer.
        /// </summary>
        private void pbAutostart_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            profile.Autostart = !profile.Autostart;
            if (profile.Autostart)
            {
                pbAutostart.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_on; ;
                if (simconnect == null && !connectionTimer.Enabled)buttonLoad_Click(null, null);
            }
            else
            {
                pbAutostart.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_off; ;
                connectionTimer.Stop();
            }
        }

        /// <summary>
        /// Flips Autowarp. Switching it on clears userWarped, the only place in this file that does
        /// so. buttonWarp_Click also calls this handler to switch Autowarp off before a manual
        /// warp.
        /// </summary>
        private void pbAutowarp_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            profile.Autowarp = !profile.Autowarp;
            if (profile.Autowarp)
            {
                pbAutowarp.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_on; ;
                userWarped = false;
            }
            else
            {
                pbAutowarp.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_off; ;
            }
        }

        /// <summary>
        /// Only flips the Autosave setting and its on/off image.
        /// </summary>
        private void pbAutosave_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            profile.Autosave = !profile.Autosave;
            if (profile.Autosave)
            {
                pbAutosave.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_on; ;
            }
            else
            {
                pbAutosave.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_off; ;
            }
        }

        /// <summary>
        /// The send-flight-number button is enabled only when the text is not empty, cbFlightNumber
        /// is checked and Fly This is enabled; in every other case it is disabled.
        /// </summary>
        private void tbFlightNumber_TextChanged(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            if (tbFlightNumber.Text != null && tbFlightNumber.Text.Length > 0 && cbFlightNumber.Checked)
            {
                //we cannot send a flight number when the sim runs the generalplane (no plane was ever loaded since sim start),
                //so check "Fly This" Button
                if (buttonFlyThis.Enabled)
                {
                    setSendFltNumButton(true);
                    return;
                }
            }
            setSendFltNumButton(false);
        }

        /// <summary>
        /// Selects the combobox entry with this guid and runs the warp handler on it. An unknown
        /// guid leaves the selection unchanged and warps nothing.
        /// </summary>
        public void WarpMeThere(string guid)
        {
            foreach (ComboItem item in comboBoxPlaneModels.Items)
            {
                if (item.guid.Equals(guid))
                {
                    comboBoxPlaneModels.SelectedItem = item;
                    buttonWarp_Click(null, null);
                    break;
                }
            }
        }

        /// <summary>
        /// Warps the user to the selected position. If the saved aircraft has the user's title and
        /// ShowDuplicates is off, the user takes the saved position exactly. Otherwise the user is
        /// placed on the ground beside the saved aircraft, facing back toward it. Targets under 10
        /// Nm away, or any target when there is no default vehicle, are reached by slewing and
        /// writing the position. Farther targets load the default vehicle's flight file with the
        /// new position written into it.
        /// </summary>
        private void buttonWarp_Click(object sender, EventArgs e)
        {
            if (comboBoxPlaneModels.SelectedItem == null) return;
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            AircraftPosition planePos = null;
            GeoLocation loc = null;

            // The struct starts zeroed because only some branches fill it in, while it is passed
            // on in every case that reaches SetDataOnSimObject.
            setPositionStruct strukt = default(setPositionStruct);       //we need this in either case

            foreach (AircraftPosition aircraftPosition in profile.database.positions)
            {
                if (aircraftPosition.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid))
                { //We found the position but we don't warp there if it's a duplicate  (Except a Save has been requested before)
                    if (aircraftPosition.title.Equals(userPosition.Title) && !profile.ShowDuplicates)
                    {
                        strukt.latitude = aircraftPosition.latitude;
                        strukt.longitude = aircraftPosition.longitude;
                        strukt.altitude = aircraftPosition.altitude;
                        strukt.pitch = aircraftPosition.pitch;
                        strukt.bank = aircraftPosition.bank;
                        strukt.heading = aircraftPosition.heading;
                        strukt.speed = aircraftPosition.speed;
                        loc = new GeoLocation(aircraftPosition.latitude, aircraftPosition.longitude, aircraftPosition.altitude);
                        loc.Heading = GeoCalc.RadiansToDegrees(aircraftPosition.heading);
                        planePos = null;
                        break;
                    }
                    else
                    { //all fine - not a duplicate and we can easily do the warp
                        // The loop keeps running after this, so if several entries share the guid,
                        // the last non-duplicate match wins unless a duplicate match breaks out
                        // first.
                        planePos = aircraftPosition;
                    }
                }
            }

            if (planePos != null)
            {
                // A manual warp to another aircraft switches Autowarp off, through its click
                // handler so the image changes as well.
                if (profile.Autowarp) pbAutowarp_Click(null, null);

                // The bearing is the aircraft heading plus 235 degrees, and the distance is both
                // wingspans added together minus 5. For example, heading 90 gives a point on
                // bearing 325; adding 180 gives 505, which the one-time wrap turns into 145, so
                // the user faces the aircraft.
                double hed = GeoCalc.RadiansToDegrees(planePos.heading) + 235.0;
                loc = GeoCalc.FindPointAtDistanceFrom(planePos.GetLoc(), hed,
                    planePos.wingspan + userPosition.Wingspan - 5, 0);
                strukt.latitude = loc.Latitude;
                strukt.longitude = loc.Longitude;
                strukt.altitude = 0;
                strukt.pitch = 0;
                strukt.bank = 0;
                hed += 180;
                if (hed > 360) hed -= 360;
                strukt.heading = GeoCalc.DegreesToRadians(hed);
                strukt.speed = 0;
                posToLoad = null; //small chance - but one might push load and warp in the same second, which might cause problems with loadbutton click
                // loc.Heading holds degrees in both branches; it is turned into radians only for
                // the file rewrite further down.
                loc.Heading = hed;
            }
            if (loc != null)
            {
                // distanceFeet divided by the feet in a nautical mile gives the distance in Nm,
                // which decides between slewing and loading a flight.
                double distance = GeoCalc.distanceFeet(userPosition, loc) / Definitions.NmInFeet;  //in Nm
                if (distance < 10 || profile.database.defaultVehicle == null)
                {
                    // Slew is switched on before the position is written, and slewReleaseTimer is
                    // started to end it later.
                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.SLEW_ON,
                         1, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.DEFAULT);
                    slewReleaseTimer.Start();
                    simconnect.SetDataOnSimObject(DEFINITIONS.SET_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, strukt);
                }
                else
                {
                    // Without a flight file, a default-vehicle save is requested first. If the
                    // file does not exist when checked right after, the warp ends without loading
                    // anything.
                    if (profile.database.defaultVehicle.flightFile == null) SaveFlightForPosition(profile.database.defaultVehicle, true);
                    FileInfo myFile = new FileInfo(profile.database.defaultVehicle.flightFile);
                    if (myFile.Exists)
                    {
                        loc.Heading = GeoCalc.DegreesToRadians(loc.Heading);
                        // The default flight file itself is rewritten with the target position, in
                        // the text or XML format chosen by its extension.
                        if (myFile.Extension.ToLower().Equals(".flt"))
                        {
                            SavedSimText ssText = new SavedSimText(myFile.FullName);
                            ssText.SetNewPosition(loc);
                        }
                        else
                        {
                            SavedSimXml xssXml = new SavedSimXml(myFile.FullName);
                            xssXml.SetNewPosition(loc);
                        }
                        Cursor.Current = Cursors.WaitCursor;
                        RemoveAllModels();
                        LoadFlight(profile.database.defaultVehicle.flightFile);

                        if (WindowState != FormWindowState.Minimized)
                        { //only show this when not in minimized mode
                            WhereAreMyAircraft.Helpers.TimedMessage dialog = new WhereAreMyAircraft.Helpers.TimedMessage("Warping", 5);
                            dialog.StartPosition = FormStartPosition.CenterParent;
                            dialog.ShowDialog(this);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Slews the user next to the first scenery object with this guid, searching scene by
        /// scene. The point lies 20 units away on the object's heading plus 235 degrees, and the
        /// user faces back toward the object. Distance is not checked, so the slew path is always
        /// used. An unknown guid does nothing.
        /// </summary>
        public void WarpToStaticObject(string guid)
            {
            foreach (Scene scene in profile.database.scenes)
            {
                foreach (ObjectPosition objPos in scene.scenery)
                {
                    if (objPos.guid.Equals(guid))
                    {
                        double fromHead = GeoCalc.RadiansToDegrees(objPos.heading) + 235;
                        GeoLocation loc = GeoCalc.FindPointAtDistanceFrom(objPos.GetLoc(), fromHead, 20, 0);
                        setPositionStruct strukt;
                        strukt.latitude = loc.Latitude;
                        strukt.longitude = loc.Longitude;
                        strukt.altitude = 0;
                        strukt.pitch = 0;
                        strukt.bank = 0;
                        fromHead += 180;
                        if (fromHead > 360) fromHead -= 360;
                        strukt.heading = GeoCalc.DegreesToRadians(fromHead);
                        strukt.speed = 0;
                        posToLoad = null; //small chance - but one might push load and warp in the same second, which might cause problems with loadbutton click

                        simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.SLEW_ON,
                             1, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.DEFAULT);
                        slewReleaseTimer.Start();
                        simconnect.SetDataOnSimObject(DEFINITIONS.SET_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, strukt);
                        // return leaves both loops once the first match has been warped to.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Flips Autominimize and starts or stops minimizeTimer to match, resetting the countdown
        /// to zero in both cases.
        /// </summary>
        private void pbAutoMinimize_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            profile.Autominimize = !profile.Autominimize;
            if (profile.Autominimize)
            {
                pbAutoMinimize.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_on; ;
                minimizeTimeout = 0;
                minimizeTimer.Start();
            }
            else
            {
                pbAutoMinimize.Image = global::WhereAreMyAircraft.Properties.Resources.WAMA_off; ;
                minimizeTimeout = 0;
                minimizeTimer.Stop();
            }
        }

        private void lbMinimize_Click(object sender, EventArgs e)
        {
            //the user clicked manually, so we obey... to minimize!
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// TRUE if user has record something to save
        /// </summary>
        public bool SavePossible
        {
            // The getter only reads the Save button's Enabled state, so it changes whenever that
            // button is enabled or disabled.
            get 
                {
                    return buttonSave.Enabled; //the button is linked to this condition in “OnFinalSave”
                }
        }
    }
}
