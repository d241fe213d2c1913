/*
 * Holds part of the main form's simulator logic: resuming a saved logbook flight, switching a
 * once-per-second position request on and off, and comparing stored file paths with the current
 * user's documents folder. It also freezes the user aircraft, and moves cargo between scenery
 * objects and payload stations. The methods share form state: the simconnect link, userPosition,
 * currentLogEntry, payloadStations, the tagged weight array vna, staticObjects and
 * jumpingObjectId. Loading and unloading cargo change station contents and then call UpdateWeight,
 * which pushes the whole weight array to the user aircraft. StartJumpingObject ends any running
 * jump before it starts a new one, so only one object jumps at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using LockheedMartin.Prepar3D.SimConnect;
using System.Drawing.Drawing2D;
using System.IO.Compression;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.KML;
using WhereAreMyAircraft.Logbook;
using System.Windows.Forms.VisualStyles;

namespace WhereAreMyAircraft
{
    public partial class MainDialog : Form
    {
        /// <summary>
        /// Resumes the logging in progress for the aircraft the user has been flying.
        /// </summary>
        public int ResumeLog(LogEntry entry)
        {
            // Return codes: 1 when there is no simulator link or no user position yet, 2 when the
            // entry's aircraft title differs from the aircraft now flown, and 0 once logging has
            // resumed.
            if (simconnect == null || userPosition == null) return 1;
            if (!entry.aircraft.Equals(userPosition.Title)) return 2;
            
            currentLogEntry = entry;
            // A flight logged with route logging off has no route list.
            if (currentLogEntry.route == null) currentLogEntry.route = new List<LogSet>();

            // setIDs becomes one more than the highest id in the route, so new sets never reuse an
            // id. For ids 0, 3 and 5 it becomes 6; an empty route gives 0.
            currentLogEntry.setIDs = 0;
            foreach (LogSet ls in entry.route)
            {
                if (ls.id >= currentLogEntry.setIDs) currentLogEntry.setIDs = ls.id + 1;
            }
            // The stored totals become start readings, so that the next landing adds the resumed
            // part to them. The legs after the last route set that stays (the old arrival leg and
            // the dropped set's) are counted again from there.
            currentLogEntry.durationsim = userSus.time - entry.durationsim;
            // Worked numbers: with 3600 s logged and a sim time of 10000 s, durationsim becomes
            // 6400. With 500 burned and 2000 now aboard, fuelburn becomes 2500.
            currentLogEntry.fuelburn = userSus.fuelTotalWeight + entry.fuelburn;
            List<LogSet> route = currentLogEntry.route;
            // Takes off the leg from the last route set to the stored arrival point, in nautical
            // miles. This runs only when both exist.
            if (route.Count > 0 && entry.arrival != null)
                currentLogEntry.milesTraveled -= GeoCalc.distanceFeet(route[route.Count - 1].latitude, route[route.Count - 1].longitude, entry.arrival.latitude, entry.arrival.longitude) / Definitions.NmInFeet;
            // The last set and its leg are dropped only when more than two sets exist, so Count -
            // 2 is always a valid index here. Routes of one or two sets are kept whole.
            if (currentLogEntry.route.Count > 2)
            {
                currentLogEntry.milesTraveled -= GeoCalc.distanceFeet(route[route.Count - 2].latitude, route[route.Count - 2].longitude, route[route.Count - 1].latitude, route[route.Count - 1].longitude) / Definitions.NmInFeet;
                currentLogEntry.route.RemoveAt(currentLogEntry.route.Count - 1);
            }
            // With no arrival, the entry reads as a flight in progress again.
            currentLogEntry.arrival = null;

            // Logging restarts and the record indicator turns bright green.
            recording = true;
            pbRec.Image = Properties.Resources.led_circle_green_bright;

            return 0;

        }

        /// <summary>
        /// Local time selection is not available.
        /// </summary>
        private void rbZulu_CheckedChanged(object sender, EventArgs e)
        {
        }

        
        /// <summary>
        /// Uses the same request id for both branches, so the NEVER period cancels the SECOND
        /// request started earlier. It needs a live simconnect, because nothing here checks for
        /// null.
        /// </summary>
        public void ToggleGeLive()
        {
            if (!geLiveActive)
            {
                // Active from the start on, so that a Stop before the first export stops it.
                geLiveActive = true;
                // Cleared at every start, so each new live session starts with nothing written.
                geLiveLoopWritten = false;
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.GE_ONE_SECOND_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            }
            else
            {
                geLiveActive = false;
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.GE_ONE_SECOND_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            }
        }

        private void iBGeLiveView_Click(object sender, EventArgs e)
        {
            // Without a simulator link the dialog is not shown.
            if (simconnect == null) return;
            GoogleEarthStarter ges = new GoogleEarthStarter();
            ges.StartPosition = FormStartPosition.CenterParent;
            ges.ShowDialog(this);
        }

        /// <summary>
        /// Takes the part of each stored flight file path before the character that precedes
        /// "WhereAreMyAircraft" and compares it, ignoring case, with the documents folder. For
        /// example, "D:\Docs\WhereAreMyAircraft\f.flt" gives "D:\Docs". The first stored path that
        /// differs is kept.
        /// </summary>
        private void CheckUserAccountName()
        {
            // So that we are not looking for a recording that is not there.
            string userAccountPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string foundAccountPath = "";
            bool pathsHaveDifferentName = false;
            if (profile.database != null && profile.database.positions != null)
            {
                foreach (AircraftPosition foundPosition in profile.database.positions)
                {
                    string fl = foundPosition.flightFile;
                    if (fl != null)
                    {
                        int i = fl.IndexOf("WhereAreMyAircraft");
                        foundAccountPath = fl.Substring(0, i - 1);
                        if (!userAccountPath.ToUpper().Equals(foundAccountPath.ToUpper()))
                        {
                            pathsHaveDifferentName = true;
                            break;
                        }
                    }
                }
            }
            // Logbook recording paths are checked only if the positions showed no mismatch.
            // Screenshot paths are checked next under the same condition, so the first source with
            // a differing path wins.
            if (!pathsHaveDifferentName || userAccountPath.ToUpper().Equals(foundAccountPath.ToUpper()))
            {
                string s = profile.logBook.GetWrongRecordingPath(userAccountPath);
                if (s != null)
                {
                    foundAccountPath = s;
                    pathsHaveDifferentName = true;
                }
            }
            if (!pathsHaveDifferentName || userAccountPath.ToUpper().Equals(foundAccountPath.ToUpper()))
            {
                string s = profile.logBook.GetWrongScreenShotPath(userAccountPath);
                if (s != null)
                {
                    foundAccountPath = s;
                    pathsHaveDifferentName = true;
                }
            }
            if (pathsHaveDifferentName)
            {
                // The migration dialog opens modally, with the differing path found.
                if (!userAccountPath.ToUpper().Equals(foundAccountPath.ToUpper()))
                {
                    MigrateAccount ma = new MigrateAccount(foundAccountPath);
                    ma.StartPosition = FormStartPosition.CenterParent;
                    ma.ShowDialog(this);
                }
            }
            return;
        }

        private void DebugSceneryScanner()
        {
            // Opened modeless, so the main form stays usable while the scanner window is open.
            SceneryScanner ssc = new SceneryScanner();
            ssc.StartPosition = FormStartPosition.CenterParent;
            ssc.Show();
        }


        private void pbMoveOwnAc_Click(object sender, EventArgs e)
        {
            // Resets both timeout counters before toggling movement control.
            minimizeTimeout = 0;
            shutdownTimeout = -1;
            
            if (movementControlsActive)
            {
                StopAircraftMoveControl();
            }
            else
            {
                StartAircraftMoveControl();
            }
        }


        /// <summary>
        /// Keeps the button image in step with movementControlsActive.
        /// </summary>
        private void UpdateMovementCB()
        {
            if (movementControlsActive)
            {
                pbMoveOwnAc.Image = Properties.Resources.WAMA_on;
            }
            else
            {
                pbMoveOwnAc.Image = Properties.Resources.WAMA_off;
            }
        }

        private void FreezeUser()
        {
            // The userFrozen flag guards the three toggle events, so repeated calls send them only
            // once. UnFreezeUser sends the same events with data 0 and clears the flag.
            if (!userFrozen)
            {
                userFrozen = true;
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.FREEZE_ATTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.FREEZE_ALTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }

        private void UnFreezeUser()
        {
            if (userFrozen)
            {
                userFrozen = false;
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.FREEZE_ATTITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.FREEZE_ALTITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }

        private void ibCargo_Click(object sender, EventArgs e)
        {
            // Only one editor may be open. It also needs a link and a position, and a position of
            // exactly 0,0 is treated as having none.
            if (myInventoryEditor != null) return;
            if (simconnect == null) return;
            if (userPosition == null) return;
            if (userPosition.Latitude == 0 && userPosition.Longitude == 0) return;

            // The minimize timer stays stopped while the editor is open. It is restarted with a
            // zeroed counter when the editor closes.
            minimizeTimer.Stop();

            myInventoryEditor = new InventoryEditor();
            myInventoryEditor.StartPosition = FormStartPosition.CenterParent;
            myInventoryEditor.FormClosed += new FormClosedEventHandler(MyInventoryEditor_FormClosed);
            myInventoryEditor.Show();
        }


        private void MyInventoryEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the field lets the cargo button open a new editor.
            myInventoryEditor = null;
            minimizeTimeout = 0;
            minimizeTimer.Start();
        }


        /// <summary>
        /// Turns a placed scenery object into an inventory item, with its weight looked up by
        /// title. The object is then removed from the database, from the simulator and from the
        /// pending cargo, and the new station weights are sent.
        /// </summary>
        public void LoadPayloadItem(PayloadStation pls, ObjectPosition opos)
        {
            InventoryItem item = new InventoryItem();
            item.PopulateFromObject(opos);
            item.weight = profile.GetSimoWeight(item.simObjectTitle);
            pls.AddItem(item);

            profile.RemoveStaticObjectFromDataBase(opos.guid);
            DeleteStaticObject(opos.guid);
            if (cargoToLoad.ContainsKey(opos.guid)) cargoToLoad.Remove(opos.guid);

            UpdateWeight();
        }


        public void UnLoadPayloadItem(PayloadStation pls, InventoryItem item, double directionDegrees, double distanceFeet)
        {
            
            //  1- remove item from payload station
            pls.RemoveItem(item);
            // Station weights are sent before the item is placed back in the world.
            UpdateWeight();

            // 2- look for scenery object around aircraft to attach it unloaded item to
            GeoLocation searchRangeCenter = userPosition.clone();
            searchRangeCenter = GeoCalc.FindPointAtDistanceFrom(searchRangeCenter, userPosition.Heading, 100 / Definitions.NmInFeet);
            Scene survey = null;
            // Picks the first scene that has any object within 10 nm of the aircraft, and stops
            // scanning at the first hit.
            foreach (Scene scene in profile.database.scenes)
            {
                foreach (ObjectPosition opos in scene.scenery)
                {
                    double dist = GeoCalc.distanceFeet(userPosition, opos.GetLoc());
                    if (dist < 10 * Definitions.NmInFeet)
                    {
                        survey = scene;
                        break;
                    }
                }
                if (survey != null)
                {
                    break;
                }
            }
            // With no nearby scene, the item goes to the "Unloaded Objects" scene, which is
            // created if it does not exist yet.
            if (survey == null)
            {
                // 3- or add new scene to attach item to
                survey = profile.GetSceneByTitle("Unloaded Objects");
                if (survey == null)
                {
                    survey = profile.AddSceneToDataBase("Unloaded Objects");
                }
            }
            // create a new object to add to the scene chosen (probably the Unloaded Objects Scene)
            GeoLocation goal = GeoCalc.FindPointAtDistanceFrom(userPosition, GeoCalc.Normalize(GeoCalc.RadiansToDegrees(userPosition.Heading) + directionDegrees), distanceFeet / Definitions.NmInFeet);
            goal.Title = item.simObjectTitle;
            goal.Pitch = item.pitch;
            goal.Bank = item.bank;
            // The heading is copied unchanged from userPosition, not in degrees like the bearing
            // above.
            goal.Heading = userPosition.Heading;
            ObjectPosition newObjPos = profile.AddSceneryToDataBase(survey.guid, goal);
            // Keeps the guid of the object just added for the unloaded item.
            unloadedItemGuid = newObjPos.guid;
        }


        /// <summary>
        /// For each station, writes currentStationWeight into every entry of vna that carries that
        /// station id. It then sends the whole array as tagged data to the user aircraft.
        /// </summary>
        public void UpdateWeight()
        {
            foreach (uint id in payloadStations.Keys)
            {
                for (uint i = 0; i < vna.vars.Length; i++)
                {
                    if (vna.vars[i].id == id)
                    {
                        vna.vars[i].weight = payloadStations[id].currentStationWeight;
                    }
                }
                //simo Weight updated by the CALCULATORCODE Dlls
                //just update it here for safety
                if (payloadStations[id].attachedItems != null)
                {
                    foreach (InventoryItem ii in payloadStations[id].attachedItems)
                        profile.AddSimoWeight(ii.simObjectTitle, ii.weight);
                }
            }
            simconnect.SetDataOnSimObject(DEFINITIONS.PAYLOAD_WEIGHT_DATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.TAGGED, vna);
        }

        /// <summary>
        /// Same matching as UpdateWeight, but with each station's default weight. Item weights are
        /// not registered here.
        /// </summary>
        public void ResetWeight()
        {
            foreach (uint id in payloadStations.Keys)
            {
                for (uint i = 0; i < vna.vars.Length; i++)
                {
                    if (vna.vars[i].id == id)
                    {
                        vna.vars[i].weight = payloadStations[id].defaultStationWeight;
                    }
                }
            }
            simconnect.SetDataOnSimObject(DEFINITIONS.PAYLOAD_WEIGHT_DATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.TAGGED, vna);
        }

        public void StartJumpingObject(ObjectPosition opos)
        {
            // Any running jump is stopped first, so its model is recycled before a new one starts.
            if (jumpingObjectId != 0)
            {
                StopJumpingObject();
            }
            StaticObject sobj;
            // Only spawned objects can jump. If the guid is not in staticObjects, jumpingObjectId
            // stays 0.
            if (staticObjects.TryGetValue(opos.guid, out sobj))
            {
                jumpingObjectId = sobj.objectId;
                if (!sobj.isFrozen)
                {
                    sobj.isFrozen = true;
                    simconnect.TransmitClientEvent(sobj.objectId, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simconnect.TransmitClientEvent(sobj.objectId, EVENTS.FREEZE_ATTITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simconnect.TransmitClientEvent(sobj.objectId, EVENTS.FREEZE_ALTITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                }
                // A single altitude read under PREPARE_JUMP_TIMER starts the jump sequence for
                // this object.
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.PREPARE_JUMP_TIMER, DEFINITIONS.OBJECT_ALT_DATA, sobj.objectId, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            }
        }

        public void StopJumpingObject()
        {
            if (jumpingObjectId != 0)
            {
                // Cancels the repeating jump request, then recycles the model whose objectId
                // matches the jumping one.
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.JUMP_TIMER_LOOP, DEFINITIONS.OBJECT_ALT_DATA, jumpingObjectId, SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                // Comeback back to the scenery object
                foreach (StaticObject sobj in staticObjects.Values)
                {
                    if (sobj.objectId == jumpingObjectId)
                    {
                        RecycleStaticModel(sobj.guid);
                        break;
                    }
                }
            }
            // Reset even when nothing was jumping, so the next start sees no running jump.
            jumpingObjectId = 0;
        }


        /// <summary>
        /// Clamps to ±16383. Non-negative values pass through, and a negative value becomes
        /// 0xFFFFFFFF plus the value. For example, 5 gives 5, 20000 gives 16383, and -1 gives
        /// 4294967294.
        /// </summary>
        private uint EncodeInt(int val)
        {
            if (val > 16383) val = 16383;
            if (val < -16383) val = -16383;
            if (val >= 0)
            {
                return Convert.ToUInt32(val);
            }
            else
            {
                return Convert.ToUInt32(0xFFFFFFFF + val);
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only during a managed dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
