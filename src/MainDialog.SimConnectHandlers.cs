/*
 * Receives SimConnect callbacks for the main dialog and turns them into changes of shared dialog
 * state. That state covers the detected simulator and its documents path, the lists of live AI,
 * aircraft in transfer, placed static aircraft and objects, the creation FIFOs, the active flight
 * plan and the enabled buttons. Connection open detects the simulator and asks for the system
 * state, and the system-state and file events then enable or disable the UI and request the user
 * aircraft data. AI position data feeds realAi and moves AI that come too close to placed models,
 * while exception and object-removal callbacks push failed models into failedObjects for another
 * placement attempt. CreateSimMenu rebuilds the in-sim menu from this state when a flight plan
 * arrives, and a few UI helpers for screenshots and position keys sit alongside.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using WhereAreMyAircraft.Database;

namespace WhereAreMyAircraft
{
    public partial class MainDialog : Form
    {
        /*
         * SIMCONNECT HANDLER
         */
        private void simconnect_OnRecvPlaybackStateChanged(SimConnect sender, SIMCONNECT_RECV_PLAYBACK_STATE_CHANGED data)
        {
            // Any value other than 1 counts as stopped, so playbackActive follows each playback
            // state change the simulator reports.
            if (data.hasPlaybackStarted == 1)
            {
                playbackActive = true;
            }
            else
            {
                playbackActive = false;
            }
        }


        /// <summary>
        /// Rebuilds the whole add-on menu from current state, so it has to run again after anything
        /// it reads changes, as the flight plan handlers here do. It returns at once without a
        /// connection, which is the case after a quit. Each fixed entry passes its own menu data
        /// number, while saved positions get consecutive event ids and data values starting at
        /// FLY_SAVED_AC_BEGIN.
        /// </summary>
        public void CreateSimMenu()
        {
            if (simconnect == null) return;
            // menuIdx caps how many saved positions get listed; only the value 12 set below ever
            // reaches the loop.
            int menuIdx = 13;
            // Deleting the top item first keeps repeated rebuilds from stacking duplicate menus.
            simconnect.MenuDeleteItem(MainDialog.MENU_EVENTS.TOP_MENU);
            simconnect.MenuAddItem("WAMA", MainDialog.MENU_EVENTS.TOP_MENU, 200);
            simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU,"Save now", MainDialog.MENU_EVENTS.SAVE_NOW,202);
            simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Fly last aircraft", MainDialog.MENU_EVENTS.FLY_LAST_AC, 201);
            menuIdx = 12;
            // simDocumentsPath is set when the connection opens, so whether the playback entry
            // appears depends on the simulator detected there.
            String fileName = Path.Combine(profile.simDocumentsPath, "last_landing.fsr");
            if (File.Exists(fileName))
            {
                simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Play back last landing", MainDialog.MENU_EVENTS.PLAYBACK_LANDING,206);
            }
            // When the checkbox is checked, only the off entry is shown. When it is unchecked, the
            // on entry appears only while the checkbox is enabled; otherwise neither entry
            // appears.
            if (cbActivateTM.Checked)
            {
                simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Switch time machine off", MainDialog.MENU_EVENTS.STOP_ACCELERATION,207);
            }
            else
            {
                if (cbActivateTM.Enabled) simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Switch Time machine on", MainDialog.MENU_EVENTS.START_ACCELERATION,208);
            }
            if (movementControlsActive)
            {
                simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Movement controls off", MainDialog.MENU_EVENTS.TOGGLE_AC_MOVEMENT_CTRLS,209);
            }
            else
            {
                simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Movement controls on", MainDialog.MENU_EVENTS.TOGGLE_AC_MOVEMENT_CTRLS,209);
            }
            if (currentFlightPlan != null)
            {
                simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Display flight plan", MainDialog.MENU_EVENTS.DISPLAY_FLIGHTPLAN,210);
            }
            // With landing recording on, a running recording offers only the stop entry; the arm
            // entry appears only when nothing runs, nothing is armed yet and manual arming is set.
            if (profile.RecordLandings)
            {
                if (videoRecActive)
                {
                    simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Stop and discard recording", MainDialog.MENU_EVENTS.STOP_RECORDING, 212);
                } else
                {
                    if (!videoRecArmed && profile.ArmManually)
                    {
                        simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Arm recording", MainDialog.MENU_EVENTS.ARM_RECORDING,211);
                    }
                }
            }
            if (posToLoad != null)
            {
                // Each optional item above the saved-position list takes one slot from the
                // position budget.
                menuIdx--;
                simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Enter the aircraft in front of me", MainDialog.MENU_EVENTS.FLY_LOOKING_AT,204);
            }
            // The leave entry needs a known default vehicle and a user aircraft whose title is
            // neither that vehicle's title nor any title the profile treats as a default vehicle.
            if (profile.database.defaultVehicle != null
                && userPosition != null
                && !userPosition.Title.Equals(profile.database.defaultVehicle.title)
                && !profile.IsDefaultVehicle(userPosition.Title))
            {
                menuIdx--;
                simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "Leave my current aircraft", MainDialog.MENU_EVENTS.FLY_DEFAULT,205);
       
            }

            // The header entry is always added before the positions, even when the database holds
            // none.
            simconnect.MenuAddSubItem(MainDialog.MENU_EVENTS.TOP_MENU, "--- Choose saved position ---", MainDialog.MENU_EVENTS.CHOOSE_SAVED_POS,203);
            MainDialog.MENU_EVENTS menuEvent = MainDialog.MENU_EVENTS.FLY_SAVED_AC_BEGIN;
            uint menuData = Convert.ToUInt32(MainDialog.MENU_EVENTS.FLY_SAVED_AC_BEGIN);
            // Positions are listed in database order, and each listed one stores its event id in
            // boundEvent so a menu pick can be mapped back to it. Example: with both optional
            // items present menuIdx drops to 10, so the first 10 positions get events
            // FLY_SAVED_AC_BEGIN through FLY_SAVED_AC_BEGIN + 9 and the loop stops.
            foreach (AircraftPosition pos in profile.database.positions)
            {
                simconnect.MenuAddSubItem(MENU_EVENTS.TOP_MENU, pos.DisplayStr, menuEvent, menuData);
                pos.boundEvent = menuEvent;
                menuEvent++;
                menuData++;
                menuIdx--;
                // Positions past the cap are left out of the menu, and their boundEvent is not
                // touched in this call.
                if (menuIdx == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Identifies the simulator from the connection's application name and build number and
        /// sets actualSim and the documents folder under profile.documentsPath. It then asks for
        /// the "Sim" and "AircraftLoaded" system states, whose answers arrive in
        /// simconnect_OnRecvSystemState.
        /// </summary>
        private void simconnect_OnRecvOpen(SimConnect sender, SIMCONNECT_RECV_OPEN data)
        {
            // Both sides are lower-cased, so the vendor match ignores case.
            if (data.szApplicationName.ToLower().Contains("Lockheed".ToLower()))
            {
                // Versions are tested from newest down and the first match wins; a vendor name
                // matching none of V6 to V2 falls through to P3D_V1.
                if (data.szApplicationName.ToLower().Contains("V6".ToLower()))
                {
                    actualSim = SIMULATOR.P3D_V6;
                    profile.simDocumentsPath = Path.Combine(profile.documentsPath, "Prepar3D V6 Files");
                }
                else
                {
                    if (data.szApplicationName.ToLower().Contains("V5".ToLower()))
                    {
                        actualSim = SIMULATOR.P3D_V5;
                        profile.simDocumentsPath = Path.Combine(profile.documentsPath, "Prepar3D V5 Files");
                    }
                    else
                    {
                        if (data.szApplicationName.ToLower().Contains("V4".ToLower()))
                        {
                            actualSim = SIMULATOR.P3D_V4;
                            profile.simDocumentsPath = Path.Combine(profile.documentsPath, "Prepar3D V4 Files");
                        }
                        else
                        {
                            if (data.szApplicationName.ToLower().Contains("V3".ToLower()))
                            {
                                actualSim = SIMULATOR.P3D_V3;
                                profile.simDocumentsPath = Path.Combine(profile.documentsPath, "Prepar3D V3 Files");
                            }
                            else
                            {
                                if (data.szApplicationName.ToLower().Contains("V2".ToLower()))
                                {
                                    actualSim = SIMULATOR.P3D_V2;
                                    profile.simDocumentsPath = Path.Combine(profile.documentsPath, "Prepar3D V2 Files");
                                }
                                else
                                {
                                    actualSim = SIMULATOR.P3D_V1;
                                    profile.simDocumentsPath = Path.Combine(profile.documentsPath, "Prepar3D Files");
                                }
                            }
                        }
                    }
                }
            } else
            {
                // New FSX builds have wrong name in receive open
                if (data.dwApplicationBuildMajor > 200000)
                {
                    // Without the vendor name only the build major number decides, and a value
                    // above 200000 means MSFS.
                    actualSim = SIMULATOR.MSFS;
                    profile.simDocumentsPath = Path.Combine(profile.documentsPath, "Microsoft Flight Simulator 2020 Files");
                }
                else { 
                    // A build major from 61638 up to 200000 counts as FSX_SE and anything lower as
                    // FSX; both use the same documents folder.
                    if (data.dwApplicationBuildMajor > 61637)
                    {
                        actualSim = SIMULATOR.FSX_SE;
                        profile.simDocumentsPath = Path.Combine(profile.documentsPath, "Flight Simulator X Files");
                    } else
                    {
                        actualSim = SIMULATOR.FSX;
                        profile.simDocumentsPath = Path.Combine(profile.documentsPath, "Flight Simulator X Files");
                    }
                }
            }
            // The answer to "Sim" drives the button states and the first request for user aircraft
            // data.
            this.simconnect.RequestSystemState(MainDialog.DATA_REQUESTS.SYSTEM_STATE, "Sim");
            this.simconnect.RequestSystemState(MainDialog.DATA_REQUESTS.AIRCRAFT_STATE, "AircraftLoaded");
        }

        private void simconnect_OnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
        {
            // Simulator shutting down while our window is open is the major reason for crashes
            // So close every window open, and then it's a little less crash prone
            if (myPauseWindow != null)
            {
                // The pause window is closed and its reference dropped, so later code finds null
                // instead of a window that outlived the simulator.
                myPauseWindow.Close();
                myPauseWindow = null;
            }
            simconnect = null; // Because the SIMCONNECT manager won't do any more stuff then
            this.closeConnection();
            // Autostart is checked only after the connection is closed, so the timer starts from a
            // zero shutdownTimeout with no live connection.
            if (profile.Autostart)
            {
                shutdownTimeout = 0;
                shutdownTimer.Start();
            }
        }

        /// <summary>
        /// Reacts to the simulator removing the object whose id is in dwData. The id is looked up
        /// in aiTransList, realAi, staticAircraft and staticObjects in that order. A match among
        /// the static aircraft or objects ends the handler, so the collections after it are not
        /// searched. Any exception is logged together with showString, which names the case being
        /// handled.
        /// </summary>
        private void simconnect_OnRecvEventObjectAddremove(SimConnect sender, SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE recEvent)
        {
            String showString = "";
            try
            {
                switch (recEvent.uEventID)
                {
                    // Only object removal is handled. Other ids fall through with nothing
                    // done.
                    case (uint)EVENTS.OBJECT_REMOVED:
                        // showString records the case reached so the catch block can name it in
                        // the log.
                        showString = "OBJECT_REMOVED";
                        // This object removal was planned (probably duplicate), so we don't track any longer
                        foreach (AiInTransfer x in aiTransList)
                        {
                            if (x.objectId == recEvent.dwData)
                            {
                                // An arrived transfer is dropped from tracking. One still under
                                // way keeps its entry, gets deleteTimer stamped and has its id
                                // reset to Definitions.createId.
                                if (x.arrived)
                                {
                                    aiTransList.Remove(x);
                                }
                                else
                                {
                                    x.deleteTimer = DateTime.Now; // Try to create new model next time
                                    x.objectId = Definitions.createId;
                                }
                                break;
                            }
                        }
                        // A removed live AI simply leaves realAi; a later position report for the
                        // same id would add it again as a new entry.
                        foreach (AiAircraft item in realAi)
                        {
                            if (item.objectId == recEvent.dwData)
                            {
                                {
                                    realAi.Remove(item);
                                    break;
                                }
                            }
                        }
                        // Now check if my failed models are still present
                        foreach (StaticAircraft aStat in staticAircraft)
                        {
                            if (aStat.objectId == recEvent.dwData)
                            {
                                aStat.objectId = Definitions.createId; // Try to create new model next time
                                staticAircraft.Remove(aStat); // Don't check it any longer, will be tracked in checkAi
                                failedObjects.Add(aStat.guid); // So will try to place it again
                                return;
                            }
                        }
                        // staticObjects is keyed by guid, which is why removal uses aStat.guid;
                        // removing while enumerating Values works only because return follows at
                        // once.
                        foreach (StaticObject aStat in staticObjects.Values)
                        {
                            if (aStat.objectId == recEvent.dwData)
                            {
                                aStat.objectId = Definitions.createId; // Try to create new model next time
                                staticObjects.Remove(aStat.guid); // Don't check it any longer, will be tracked in checkAi
                                failedObjects.Add(aStat.guid); // So will try to place it again
                                return;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                profile.logIt("Exception in simconnect_OnRecvEventObjectAddremove" + ex.Message);
                profile.logIt("method: " + showString);
                profile.logIt(ex.StackTrace);
            }

        }

        /// <summary>
        /// Handles data replies requested by type. Only GET_AI_POSITION_DATA is acted on, and only
        /// for objects that are not the user aircraft. The handler keeps realAi current, marks or
        /// removes aircraft in transfer by their traffic state, and moves AI that would collide
        /// with placed models or the user's gates. Nothing runs while SimPaused is set, and any
        /// exception is logged with its stack trace.
        /// </summary>
        private void simconnect_OnRecvSimobjectDataBytype(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data)
        {
            // Replies that arrive while paused are dropped, not queued, so a missed position only
            // comes back with the next report.
            if (SimPaused) return;
            try
            {
                switch ((MainDialog.DATA_REQUESTS)data.dwRequestID)
                {
                    case MainDialog.DATA_REQUESTS.GET_AI_POSITION_DATA:
                        this.lastAiUpdate = DateTime.Now; // For movement timout detection when in other window
                        // The reply is copied into the aisus field, and everything below reads
                        // that field.
                        this.aisus = (MainDialog.aiPositionStruct)data.dwData[0];
                        if (this.aisus.isUserSim == 0)
                        {
                            // Update the position
                            // Don't update attributes - they won't change anyhow and the double() thing to GUID is expansive
                            bool found = false;
                            foreach (AiAircraft aiHit in realAi)
                            {
                                if (aiHit.objectId == data.dwObjectID)
                                {
                                    found = true;
                                    
                                    // The altitude is reduced by staticCgToGnd before the update,
                                    // while new entries below are created with the raw altitude.
                                    aiHit.update(aisus.latitude, aisus.longitude, aisus.altitude-aisus.staticCgToGnd, 
                                        aisus.heading, aisus.pitch, aisus.bank, aisus.trafficState);
                                    break;
                                }
                            }
                            // New object in sim - add to ai list
                            // Could be a static object as well which we should replace.
                            if (!found)
                            {
                                // The search string prefers atcModel, then atcType; "???" stays
                                // only when both are null or empty.
                                String searchString = "???";
                                if (aisus.atcModel != null && aisus.atcModel.Length > 0)
                                {
                                    searchString = aisus.atcModel;
                                }
                                else
                                {
                                    if (aisus.atcType != null && aisus.atcType.Length > 0)
                                    {
                                        searchString = aisus.atcType;
                                    }
                                }
                                // The full attribute set is taken from the report only here, when
                                // the object is first seen.
                                AiAircraft newAi = new AiAircraft(data.dwObjectID, aisus.title, aisus.atcId, searchString, 
                                    aisus.atcAirline, aisus.flightNumber, aisus.trafficState,
                                    aisus.numberOfEngines,aisus.engineType,aisus.wingspan,
                                    new GeoLocation(aisus.latitude, aisus.longitude, aisus.altitude));
                                realAi.Add(newAi);
                            }
                            // Timer done?
                            foreach (AiInTransfer aiHit in aiTransList)
                            {
                                if (aiHit.objectId == data.dwObjectID)
                                {
                                    // Only un-move !static aircraft
                                    if (aiHit.arrived)
                                    {
                                        if (aisus.trafficState.ToLower().Equals("sleep"))
                                        {
                                            simconnect.AIRemoveObject(data.dwObjectID, MainDialog.DATA_REQUESTS.GENERIC_REMOVE);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Normal airplanes indicate landing, but are not added to dB, or tracked themselves
                                        // static aircraft later don't indicate landing, AiAircraft tracks these
                                        if (aisus.trafficState.ToLower().Equals("landing"))
                                        {
                                            aiHit.arrived = true;
                                            return;
                                        }
                                    }
                                }
                            }
                            // Is plane in our vicinity without having an object id assigned?
                            GeoLocation aiLocation = new GeoLocation(aisus.latitude, aisus.longitude);
                            bool conflict = false;
                            // Check if already in our bag AI
                            bool aiAssigned = false;
                            // Walks all placed static aircraft. A matching object id marks the AI
                            // as one of ours and clears any conflict found so far. Otherwise the
                            // AI conflicts when it is closer than half its own wingspan plus the
                            // stored wingspan. Example: an AI with a 100 ft wingspan next to a
                            // placed model of 80 ft gives a limit of 50 + 80 = 130 ft, so 120 ft
                            // apart is a conflict.
                            foreach (StaticAircraft aiStat in staticAircraft)
                            {
                                if (aiStat.objectId == data.dwObjectID)
                                {
                                    aiAssigned = true;
                                    conflict = false;
                                    break;
                                }
                                double d = GeoCalc.distanceFeet(aiStat.location, aiLocation);
                                if (d < aisus.wingspan*0.5 + aiStat.location.Wingspan)
                                {
                                    conflict = true;
                                    // If so, sleep object that is close to avoid collision
                                }
                            }
                            // Not one of our own? Check objects bag
                            if (!aiAssigned)
                            {
                                // Placed objects are matched only by id; no distance test runs
                                // against them.
                                foreach (StaticObject ownObject in staticObjects.Values)
                                {
                                    if (ownObject.objectId == data.dwObjectID)
                                    {
                                        aiAssigned = true; ;
                                        conflict = false; // Already own
                                        break;
                                    }
                                }
                            }
                            // To check duplicate: Is there a user defined object close to over position?
                            if (!aiAssigned)
                            {
                                // Own models skip the gate check. Any other AI within 30 ft of the
                                // departure or arrival gate counts as a conflict, with departure
                                // checked first.
                                if (!conflict && profile.database.departureGate != null)
                                {
                                    double distToDeparture = GeoCalc.distanceFeet(aiLocation, profile.database.departureGate.MyLocation);
                                    if (distToDeparture < 30) conflict = true;
                                }
                                if (!conflict && profile.database.arrivalGate != null)
                                {
                                    double distToArrival = GeoCalc.distanceFeet(aiLocation, profile.database.arrivalGate.MyLocation);
                                    if (distToArrival < 30) conflict = true;
                                }
                            }
                            // Re-Park plane that will crash into us
                            if (conflict)
                            {
                                // The struct starts from default, so every field is set explicitly
                                // before it is written to this AI's own object id only.
                                MainDialog.setPositionStruct farPosition = default(MainDialog.setPositionStruct);
                                // This is enough to remove them from P3D - they get destroyed
                                farPosition.latitude = 0;
                                farPosition.longitude = -90;
                                farPosition.altitude = -100;
                                farPosition.pitch = 3;
                                farPosition.bank = 3;
                                farPosition.heading = 0;
                                farPosition.speed = 0; // Apparently needs to be set to avoid params error
                                simconnect.SetDataOnSimObject(DEFINITIONS.SET_POSITIONSTRUCT, data.dwObjectID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, farPosition);

                                // Needed: send plane on a nowhere flight plan
                                FileInfo fp = new FileInfo(Path.Combine(profile.configPath, "TPL.pln"));
                                // The deletion flight plan is written into the config folder only
                                // when the file is missing, and the same file is then reused and
                                // assigned to every moved aircraft.
                                if (!fp.Exists)
                                {
                                    AiFlightPlan apl = new AiFlightPlan(fp.FullName);
                                    apl.writeDeletionPlanToFile();
                                }
                                simconnect.AISetAircraftFlightPlan(data.dwObjectID, fp.FullName, DATA_REQUESTS.SEND_FPLAN);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                profile.logIt("Ex: " + ex.StackTrace);
            }
            
        }

        /// <summary>
        /// Registers struct T so client data received under dwID is marshalled as T; this needs a
        /// live connection, because simconnect is used without a null check.
        /// </summary>
        public void RegisterClientDataDefineStruct<T>(Enum dwID)
        {
            simconnect.RegisterStruct<SIMCONNECT_RECV_CLIENT_DATA, T>(dwID);
        }

        /// <summary>
        /// Handles exceptions the simulator reports for earlier requests. The listed codes are
        /// treated as a failed model creation and matched to the oldest pending creation request.
        /// Codes 3 and 11 are kept out of the log, and everything else is logged; with
        /// Definitions.creationLog set, every exception is logged.
        /// </summary>
        private void simconnect_OnRecvException(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data)
        {
            Console.WriteLine("Exception received: " + data.dwException.ToString() + " from " + data.dwSendID.ToString());
            bool writeException = true;
            if (data.dwException == 22
                || data.dwException == 31 || data.dwException == 32 || data.dwException == 33
                || data.dwException == 34 || data.dwException == 35
                || data.dwException == 36 || data.dwException == 37
                )
            {
                // Now we are getting complicated
                // We might have two requests in the FIFO - so first we have to find out, which
                // one the exception really belongs to
                // If we have an item in the FIFO, it's also not yet loaded. So if it's two, then the
                // user has placed some model which took 3 seconds - so it's still in the pipeline.
                // Position has higher priority in P3D - so the not loaded model would have an earlier time stamp.
                StaticAircraft rsc = null;
                StaticObject rso = null;
                // Only the head of each FIFO is considered, since the oldest pending request is
                // taken as the one that failed.
                if (createAiFIFO.Count > 0) rsc = createAiFIFO[0];
                if (createObjectsFIFO.Count > 0) rso = createObjectsFIFO[0];
                // Is object first?
                if (rsc != null && rso != null)
                {
                    // With both heads present the older timestamp keeps its claim; on equal
                    // timestamps the aircraft is chosen.
                    if (rso.createTimestamp < rsc.createTimestamp)
                    {
                        rsc = null;
                    }
                    else
                    {
                        rso = null;
                    }
                }
                if (rso != null)
                {
                    // A failed object gets no replacement; it leaves the FIFO and its guid goes to
                    // failedObjects.
                    createObjectsFIFO.RemoveAt(0);
                    if (Definitions.creationLog) profile.logIt("Model error - object suppressed");
                    failedObjects.Add(rso.guid);
                    return;
                }
                else if (rsc != null)
                {
                    createAiFIFO.RemoveAt(0);
                    // modelError marks a record that already stands for the default replacement,
                    // so a second failure puts its guid in failedObjects instead of retrying
                    // again.
                    if (rsc.modelError)
                    {
                        if (Definitions.creationLog) profile.logIt("Model error - position suppressed");
                        failedObjects.Add(rsc.guid);
                        return;
                    }
                    // Could not load model into nowhere safely, so place default model
                    SIMCONNECT_DATA_INITPOSITION openStart = new SIMCONNECT_DATA_INITPOSITION();
                    // A zero altitude on ground is replaced by 20000, and the stored angles are
                    // converted from radians to degrees for the init position.
                    openStart.Altitude = rsc.location.Altitude;
                    if (openStart.Altitude == 0 && rsc.location.OnGround > 0) openStart.Altitude = 20000;
                    openStart.Latitude = rsc.location.Latitude;
                    openStart.Longitude = rsc.location.Longitude;
                    openStart.Pitch = GeoCalc.RadiansToDegrees(rsc.location.Pitch);
                    openStart.Bank = GeoCalc.RadiansToDegrees(rsc.location.Bank);
                    openStart.Heading = GeoCalc.RadiansToDegrees(rsc.location.Heading); 
                    openStart.OnGround = Convert.ToUInt32(rsc.location.OnGround);
                    // A zero or negative stored speed gives airspeed 0. Otherwise the speed
                    // divided by Definitions.NmInFeet is scaled by 3600 and rounded by
                    // Convert.ToUInt32.
                    openStart.Airspeed = Convert.ToUInt32(((rsc.location.Speed > 0? rsc.location.Speed / Definitions.NmInFeet:0) * 60 * 60));
                    // A result of -1 means there is no free request slot. The record then stays
                    // out of the FIFO and is dropped, with no retry and no failedObjects entry.
                    int freeOffset = GetFreeCreateRequestOffset();
                    // No room -> suppress!
                    if (freeOffset != -1)
                    {
                        rsc.baseCreateRequest = DATA_REQUESTS.REQUEST_AI_BASE;
                        rsc.createRequestOffset = freeOffset;
                        // Both paths create profile.DefaultReplacement; AsObjects picks a
                        // simulated object, otherwise a non-ATC aircraft tagged "ERR".
                        if (profile.AsObjects)
                        {
                            if (Definitions.creationLog) profile.logIt("Default replacement create");
                            simconnect.AICreateSimulatedObject(profile.DefaultReplacement, openStart, rsc.boundCreateRequest());
                        } else
                        {
                            if (Definitions.creationLog) profile.logIt("Default replacement AI acft create");
                            simconnect.AICreateNonATCAircraft(profile.DefaultReplacement, "ERR", openStart, rsc.boundCreateRequest());
                        }
                        // The record goes back to the FIFO tail with a fresh timestamp and
                        // modelError set, so the next creation exception that falls on it is
                        // final.
                        rsc.modelError = true;
                        rsc.createTimestamp = DateTime.Now;
                        createAiFIFO.Add(rsc);
                    }
                }
                // Exceptions taken as model failures reach the log only when creationLog is set.
                writeException = false;
            }
            if (data.dwException == 3)
            {
                writeException = false; // Object can't be deleted (yet)
            }
            if (data.dwException == 11)
            {
                writeException = false; // No user aircraft yet
            }
            if (writeException || Definitions.creationLog)
            profile.logIt("Exception received: " + data.dwException.ToString() + " from " + data.dwSendID.ToString());
        }

        /// <summary>
        /// Handles answers to RequestSystemState calls, routed by request id.
        /// </summary>
        private void simconnect_OnRecvSystemState(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE recEvent)
        {
            switch ((MainDialog.DATA_REQUESTS)recEvent.dwRequestID)
            {
                case MainDialog.DATA_REQUESTS.SYSTEM_STATE:
                    Console.WriteLine("System State " + recEvent.dwInteger.ToString());
                    // State 1 while SimulationRunning re-enables the fly button and asks once for
                    // user aircraft data; the break inside this branch skips the disabling below.
                    // Any other answer disables all six buttons.
                    if (recEvent.dwInteger == 1
                        && SimulationRunning)
                    {
                        this.aircraftInitialized = false;
                        this.setWantToFlyButton(true);
                        this.simconnect.RequestDataOnSimObject(MainDialog.DATA_REQUESTS.GET_USER_AC_DATA, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0U, 0U, 0U);
                        break;
                    }
                    this.setWantToFlyButton(false);
                    this.setWarpButton(false);
                    this.setSaveButton(false);
                    this.setDestinationsButton(false);
                    this.setInventoryButton(false);
                    this.setGeLiveButton(false);
                    break;
                case MainDialog.DATA_REQUESTS.AIRCRAFT_STATE:
                    // We don't need aircraft state
                    break;
                // An empty or missing flight plan path leaves the plan null, and the export still
                // runs. SelectedItem is cast and read without a check, so an entry has to be
                // selected when this reply arrives.
                case MainDialog.DATA_REQUESTS.REQUEST_FLIGHT_PLAN:
                    AiFlightPlan flightPlan = null;
                    if (recEvent.szString != null && recEvent.szString.Length > 0 && File.Exists(recEvent.szString))
                    {
                        flightPlan = new AiFlightPlan(recEvent.szString);
                    }
                    myKmlHandler.KmlExportLookAt(((ComboItem)this.comboBoxPlaneModels.SelectedItem).guid, flightPlan);
                    try
                    {
                        // The exported file is opened through the shell's file association; any
                        // failure only shows a message.
                        System.Diagnostics.Process.Start(profile.tempKmzFile);
                    }
                    catch
                    {
                        // The same message as buttonGoogleEarth_Click gives without a connection.
                        MessageBox.Show("Opening Google Earth failed!");
                    }
                    break;
                // A valid file replaces currentFlightPlan, clears the auto-pause flag and rebuilds
                // the menu so the flight plan entry appears. An empty path or a missing file
                // leaves the current plan as it was.
                case MainDialog.DATA_REQUESTS.FLIGHTPLAN_ACTIVE:
                    if (recEvent.szString != null && recEvent.szString.Length > 0)
                    {
                        FileInfo fi = new FileInfo(recEvent.szString);
                        if (fi.Exists)
                        {
                            currentFlightPlan = new AiFlightPlan(fi.FullName);
                            autoPauseTriggered = false; // New flight plan resets this
                            CreateSimMenu();

                        }
                    }
                    break;
            }
        }        

        /// <summary>
        /// Handles file events from the simulator. Aircraft and flight loads reset the logbook and
        /// aircraftInitialized and ask again for the "Sim" state. Save events are paired with
        /// queued save types, and flight plan events set or clear currentFlightPlan.
        /// </summary>
        private void simconnect_OnRecvEventFilename(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME recEvent)
        {            
            switch ((MainDialog.VIEW_EVENTS)recEvent.uEventID)
            {
                case MainDialog.VIEW_EVENTS.FILE_LOADED:
                    // This event seems to be sent at start as well
                    if (ViewReady && SimulationRunning)
                    {
                        // When the guard holds, all six buttons are re-enabled, the model list is
                        // flagged for reload and the destination finder is closed. SimSystemState
                        // is set directly instead of waiting for the "Sim" answer requested
                        // alongside.
                        ResetLogbook();
                        this.aircraftInitialized = false;
                        this.userWarped = false;
                        this.setWantToFlyButton(true);
                        this.setGeLiveButton(true);
                        this.setWarpButton(true);
                        this.setSaveButton(true);
                        this.setDestinationsButton(true);
                        this.setInventoryButton(true);
                        this.reloadCombobox = true;
                        if (myDestFinderWindow != null) myDestFinderWindow.Close();
                        if (Definitions.TrackStartup) Console.WriteLine("AC load");
                        this.simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_USER_AC_DATA, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0U, 0U, 0U);
                        this.simconnect.RequestSystemState(MainDialog.DATA_REQUESTS.SYSTEM_STATE, "Sim");
                        SimSystemState = true;
                    }
                    break;
                case MainDialog.VIEW_EVENTS.FLIGHT_LOADED:
                    this.aircraftInitialized = false;
                    if (Definitions.TrackStartup) Console.WriteLine("Flight load");
                    ResetLogbook();
                    Cursor.Current = Cursors.Default;
                    // setTime is one-shot: it is cleared before SetUTCTimestamp runs, so the time
                    // is applied once per request.
                    if (this.setTime)
                    {
                        this.setTime = false;
                        this.SetUTCTimestamp();
                    }
                    // Placed models are removed on every flight load, and only then is SimLoading
                    // cleared.
                    RemoveAllModels();
                    SimLoading = false;
                    reloadCombobox = true;
                    if (myDestFinderWindow != null) myDestFinderWindow.Close();
                    this.simconnect.RequestSystemState(MainDialog.DATA_REQUESTS.SYSTEM_STATE, "Sim");
                    break;
                case MainDialog.VIEW_EVENTS.FLIGHT_SAVED:
                    // flightSaveRequests and SavedTypeFIFO have to grow together, one entry per
                    // requested save, since each save event consumes the oldest type. With the
                    // counter at zero no type is taken and only the state request runs.
                    if (flightSaveRequests > 0)
                    {
                        flightSaveRequests--;
                        MainDialog.SAVE_TYPE myType = SavedTypeFIFO[0]; // We are conservative for situation that two saves take place with only one savegame
                        SavedTypeFIFO.RemoveAt(0);
                        // A final save asks for user aircraft data under GET_SAVE_FINISHED. Any
                        // other type asks under GET_SAVE_FOR_LOAD_FINISHED, and only when
                        // flightToLoad is set; otherwise nothing follows.
                        if (myType == SAVE_TYPE.FINAL_SAVE)
                        {
                            this.simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_SAVE_FINISHED, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0U, 0U, 0U);
                        }
                        else
                        {
                            if (flightToLoad != null)
                            {
                                this.simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_SAVE_FOR_LOAD_FINISHED, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0U, 0U, 0U);
                            }
                        }
                    }
                    this.simconnect.RequestSystemState(MainDialog.DATA_REQUESTS.SYSTEM_STATE, "Sim");
                    break;
                case MainDialog.VIEW_EVENTS.FPLN_LOADED:
                    // The plan is cleared first, so a missing file leaves no plan; the menu is
                    // rebuilt only when a plan was loaded.
                    currentFlightPlan = null;
                    FileInfo fi = new FileInfo(recEvent.szFileName);
                    if (fi.Exists)
                    {
                        currentFlightPlan = new AiFlightPlan(fi.FullName);
                        autoPauseTriggered = false; // New Plan resets this
                        CreateSimMenu();
                    }
                    break;
                case MainDialog.VIEW_EVENTS.FPLN_CLEARED:
                    // Clearing the plan also stops acceleration. The menu is not rebuilt here, so
                    // a shown flight plan entry stays until the next rebuild.
                    currentFlightPlan = null;
                    AccelerationActive = false;
                    break;
            }
        }

        /// <summary>
        /// Pads to at least two digits and keeps at most the last three: 7 gives "07", 42 stays
        /// "42", 123 stays "123" and 1234 gives "234".
        /// </summary>
        private string make2Digits(int val)
        {
            string mr = val.ToString();
            if (val < 10)
            {
                mr = "0" + mr;
            }
            if (val >= 100)
            {
                mr = mr.Substring(mr.Length -3); // Just for a special hour from the prophecy book :-)
            }
            return mr;
        }

        // I can't believe that VS Developers still need to refer to some kind of drawing class to find one of the most basic functions in the OS
        // Incredible
        private void CaptureScreenshot()
        {
            // Grabs the screen that contains the origin point at its full size and saves it as
            // JPEG under profile.screenshotsDir, using the jgpEncoder and myEncoderParameters
            // fields. Every exception is swallowed, including a missing folder, so a failed
            // capture leaves no trace.
            try
            {
                //Creating a new Bitmap object
                System.Drawing.Rectangle bounds = Screen.GetBounds(Point.Empty);
                using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height))
                {
                    //Creating a Graphics object
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        // Source and destination both start at the origin, so the bitmap receives
                        // the screen area from its top-left corner.
                        g.CopyFromScreen(new System.Drawing.Point(), new System.Drawing.Point(), bounds.Size);
                    }

                    DateTime myTime = DateTime.Now;
                    // The parts are not padded, so a capture at 9 seconds and 5 milliseconds ends
                    // in "-9-5.jpg"; the milliseconds keep two captures taken within one second
                    // apart.
                    String tstamp = myTime.Year.ToString()
                        + "-" + myTime.Month.ToString()
                        + "-" + myTime.Day.ToString()
                        + "_" + myTime.Hour.ToString()
                        + "-" + myTime.Minute.ToString()
                        + "-" + myTime.Second.ToString()
                        + "-" + myTime.Millisecond.ToString()
                        + ".jpg";
                    tstamp = Path.Combine(profile.screenshotsDir.FullName, tstamp);
                    bitmap.Save(tstamp, jgpEncoder, myEncoderParameters);
                }
            }
            catch (Exception)
            {
            }
        }

        // Helper for above
        private ImageCodecInfo GetImgEncoder(ImageFormat format)
        {
            // Returns the first installed encoder whose FormatID equals the format's Guid, or null
            // when none matches, so callers have to handle null.
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        public void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Marking every key as an input key makes keys such as the arrows reach the key
            // handlers instead of moving focus between controls.
            e.IsInputKey = true;
        }

        public void PositionKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any key ends the repeated movement, and stepSize goes back to 1.0, so
            // holding a key again starts from the base step.
            movementTimer.Stop();
            movementInProgress = false;
            stepSize = 1.0; // Back to normal
        }
    }
}
