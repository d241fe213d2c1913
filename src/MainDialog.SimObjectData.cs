/*
 * Dispatches every SimConnect data sample for a sim object by its request ID and acts on it inside
 * one handler. Short requests update one field, toggle exits or start a follow-up request. The
 * per-second USER_DATA_LOOP sample drives most of the program: it refreshes the user position,
 * runs the time-machine rate control and the flight logbook, converts screenshots, and spawns or
 * removes scenery, parked aircraft and transfer AI around the user. Cases hand work to one another
 * through shared fields and request IDs; for example, GET_USER_AC_DATA builds the payload
 * definitions that GET_PAYLOAD_NAMES and GET_PAYLOAD_WEIGHTS then fill. Any exception is logged
 * with the label of the running case, and a marshalling failure closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using LockheedMartin.Prepar3D.SimConnect;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.Helpers;
using WhereAreMyAircraft.Logbook;

namespace WhereAreMyAircraft
{
    public partial class MainDialog : Form
    {
        /// <summary>
        /// Runs once per received sample. data.dwRequestID names the request that produced the
        /// sample, and dwData[0] holds the struct for that request's data definition, so each case
        /// must cast to the struct its request was registered with. A return inside a case skips
        /// the rest of the handler for this sample only; the subscription itself stays active.
        /// </summary>
        private void simconnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            // Label of the case in progress, written into the log by the outer catch. It restarts
            // at "root" on every call, so a failure in a case that never sets a label is logged as
            // "root".
            String dbg = "root";
            try
            {
                switch ((DATA_REQUESTS)data.dwRequestID)
                {
                    // Only movementInProgress is cleared here to mark the end of a move; the
                    // sample's data is not read.
                    case DATA_REQUESTS.GET_MOVE_FINISHED:
                        dbg = "GET_MOVE_FINISHED";
                        movementInProgress = false;
                        break;
                    case DATA_REQUESTS.GET_OBJECT_DATA:
                        // Finds the static object whose sim ID sent this sample and stores its
                        // reported CG-to-ground height. An ID that matches no entry is ignored,
                        // and the break stops at the first match.
                        foreach (StaticObject obj in staticObjects.Values)
                        {
                            if (obj.objectId == data.dwObjectID)
                            {
                                obj.staticCgToGround = ((objectDataStruct)data.dwData[0]).staticCgToGround;
                                break;
                            }
                        }
                        break;
                    case DATA_REQUESTS.GET_SLUNG_DATA:
                        // Answers the per-object probes that USER_DATA_LOOP sends while the user
                        // carries a sling load. Only an object reporting isAttachedToSling above 0
                        // becomes slungObject; every other reply leaves slungObject unchanged.
                        if (((slungDataStruct)data.dwData[0]).isAttachedToSling > 0)
                        {
                            foreach (StaticObject obj in staticObjects.Values)
                            {
                                if (obj.objectId == data.dwObjectID)
                                {
                                    slungObject = obj;
                                    break;
                                }
                            }
                        }
                        break;
                    // Stores the starting altitude first, because the JUMP_TIMER_LOOP band is
                    // measured from it. It then subscribes that loop for the same object on every
                    // visual frame, starting in the climbing direction.
                    case DATA_REQUESTS.PREPARE_JUMP_TIMER:
                        initialAlt.altitude = ((altitudeStruct)data.dwData[0]).altitude;
                        simconnect.RequestDataOnSimObject(DATA_REQUESTS.JUMP_TIMER_LOOP, DEFINITIONS.OBJECT_ALT_DATA, data.dwObjectID, SIMCONNECT_PERIOD.VISUAL_FRAME, 0, 0, 0, 0);
                        jumpingUp = true;
                        break;
                    case DATA_REQUESTS.JUMP_TIMER_LOOP:
                        currentAlt = (altitudeStruct)data.dwData[0];
                        // Moves the object up or down by 0.1 per frame inside a band above
                        // initialAlt. Trace: from a difference of 0 it climbs until the difference
                        // passes 4.0, then descends until it drops under 1.0, then climbs again.
                        // The object therefore bobs between about 1 and 4 above its start for as
                        // long as the subscription runs.
                        if ((currentAlt.altitude - initialAlt.altitude) > 4.0 && jumpingUp)
                        {
                            jumpingUp = false;
                        }
                        if ((currentAlt.altitude - initialAlt.altitude) < 1.0 && (jumpingUp == false))
                        {
                            jumpingUp = true;
                        }
                        // Both branches write the adjusted altitude back at once. The next frame's
                        // sample then reports the result, and that value feeds the band tests
                        // above.
                        if (jumpingUp)
                        {
                            currentAlt.altitude += 0.1;
                            simconnect.SetDataOnSimObject(DEFINITIONS.OBJECT_ALT_DATA, data.dwObjectID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentAlt);
                        }
                        else
                        {
                            currentAlt.altitude -= 0.1;
                            simconnect.SetDataOnSimObject(DEFINITIONS.OBJECT_ALT_DATA, data.dwObjectID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, currentAlt);
                        }
                        break;
                    case DATA_REQUESTS.REQUEST_OBJECT_POSITION:
                        dbg = "REQUEST_OBJECT_POSITION";
                        // Arrives after a slung load is released. slungObject must already have
                        // been set by GET_SLUNG_DATA, because its stored location is cloned. The
                        // clone keeps the object's other fields, takes the reported latitude,
                        // longitude and altitude, and is forced on ground before it is written to
                        // the scenery database.
                        setPositionStruct slungPos = (setPositionStruct)data.dwData[0];
                        GeoLocation slungLoc = slungObject.location.clone();
                        slungLoc.Latitude = slungPos.latitude;
                        slungLoc.Longitude = slungPos.longitude;
                        slungLoc.Altitude = slungPos.altitude;
                        slungLoc.OnGround = 1;
                        profile.UpdateSceneryInDataBase(slungObject.guid, slungLoc);
                        // Clearing the field lets the sling check in USER_DATA_LOOP look for a new
                        // slung object on later samples.
                        slungObject = null;
                        break;
                    case DATA_REQUESTS.ADJUST_MODEL_ALT:
                        dbg = "ADJUST_MODEL_ALT";
                        // Lifts the object 30 altitude units above its reported position with
                        // speed 0. Latitude, longitude, pitch, bank and heading are copied
                        // unchanged, so only the height moves.
                        setPositionStruct posReported = (setPositionStruct)data.dwData[0], posRaised;
                        posRaised.latitude = posReported.latitude;
                        posRaised.longitude = posReported.longitude;
                        posRaised.altitude = posReported.altitude + 30;
                        posRaised.pitch = posReported.pitch;
                        posRaised.bank = posReported.bank;
                        posRaised.heading = posReported.heading;
                        posRaised.speed = 0;
                        simconnect.SetDataOnSimObject(DEFINITIONS.SET_POSITIONSTRUCT, data.dwObjectID, SIMCONNECT_DATA_SET_FLAG.DEFAULT, posRaised);
                        break;
                    case DATA_REQUESTS.INITIALZIE_OBJECT:
                        // The three events below go to the object that sent this sample, not to
                        // the user aircraft. Each carries data 1 and is sent as a priority event
                        // in GROUP2.
                        initObjectStruct initValues = (initObjectStruct)data.dwData[0];
                        //Shut down engine(s) !
                        simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.ENGINE_STOP, 1, NOTIFICATION_GROUPS.GROUP2, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        //Shut down retracatble landinggear !
                        simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.GEAR_DOWN, 1, NOTIFICATION_GROUPS.GROUP2, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        //Shut down wing flaps !
                        simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FLAPS_UP, 1, NOTIFICATION_GROUPS.GROUP2, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        break;
                    case DATA_REQUESTS.GET_SAVE_FINISHED:
                        {
                            dbg = "GET_SAVE_FINISHED";
                            // popped records whether this call has already removed the head of
                            // SavedFlightsFIFO. The catch removes the head only when the failure
                            // came before that removal. In both cases a failing file is dropped,
                            // so the queue does not stop on it.
                            bool popped = false;
                            try
                            {
                                // One save is completed per sample, so only the oldest queued path
                                // is handled; an empty queue does nothing.
                                if (SavedFlightsFIFO.Count > 0)
                                {
                                    System.IO.FileInfo sourceFileInfo = new System.IO.FileInfo(SavedFlightsFIFO[0]);
                                    // Builds the weather file path by swapping the extension.
                                    // Trace: for a path ending in trip.flt, the extension ".flt"
                                    // has 4 characters, so cutting 4 leaves the stem ending in
                                    // trip, and the path becomes trip.wx in the same folder.
                                    System.IO.FileInfo sourceWXfile = new System.IO.FileInfo((SavedFlightsFIFO[0]).Substring(0, (SavedFlightsFIFO[0]).Length - sourceFileInfo.Extension.Length) + ".wx");

                                    // The extension picks the reader: a .flt file in any letter
                                    // case goes to SavedSimText, and anything else goes to
                                    // SavedSimXml. Both then reset ATC inside the saved file.
                                    if (sourceFileInfo.Extension.ToLower().Equals(".flt"))
                                    {
                                        SavedSimText sim = new SavedSimText(sourceFileInfo.FullName);
                                        sim.ResetATC();
                                    }
                                    else {
                                        SavedSimXml sim = new SavedSimXml(sourceFileInfo.FullName);
                                        sim.ResetATC();
                                    }
                                    SavedFlightsFIFO.RemoveAt(0);
                                    popped = true;

                                    // After each save, all .fssave files in the program's
                                    // documents folder are removed. A file that cannot be deleted
                                    // is skipped silently.
                                    var di = new DirectoryInfo(profile.wamaDocumentsPath);
                                    foreach (var file in di.GetFiles("*.fssave")) {
                                        try {
                                            file.Delete();
                                        }
                                        catch {
                                        
                                        }
                                    }
                                    // The new weather file is first moved to its own name with
                                    // "sav" appended, so a "*.wx" sweep of that folder cannot
                                    // match it. Every other .wx file except names containing
                                    // POSFLIGHT_CURRENT is then deleted. Finally the moved file
                                    // becomes POSFLIGHT_DEFAULT.wx beside the saved flight.
                                    if (sourceWXfile.Exists) {
                                        sourceWXfile.MoveTo(sourceWXfile.FullName + "sav");
                                        foreach (var file in di.GetFiles("*.wx")) {
                                            try {
                                                if (!file.Name.Contains("POSFLIGHT_CURRENT"))
                                                    file.Delete();
                                            } catch {
                                            }
                                        }
                                        // FileInfo.MoveTo points the instance at its new path, so
                                        // this second move starts from the name ending in "sav".
                                        sourceWXfile.MoveTo(System.IO.Path.Combine(sourceFileInfo.DirectoryName, "POSFLIGHT_DEFAULT.wx"));
                                        
                                    }
                                } 
                            }
                            catch (Exception e1)
                            {
                                if (!popped && SavedFlightsFIFO.Count > 0)
                                    SavedFlightsFIFO.RemoveAt(0);
                                profile.logIt("GET_SAVE_FINISHED: " + e1.Message);
                            }                            
                            break;
                        }
                    case DATA_REQUESTS.GET_SAVE_FOR_LOAD_FINISHED:
                        {
                            dbg = "GET_SAVE_FOR_LOAD_FINISHED";
                            // Runs after the current flight was saved so that a chosen flight can
                            // be loaded. flightToLoad holds the path to load; it is cleared at the
                            // end, so a repeated sample does nothing.
                            if (flightToLoad != null)
                            {
                                System.IO.FileInfo WXfileInfo = new System.IO.FileInfo(System.IO.Path.Combine(profile.wamaDocumentsPath, "POSFLIGHT_CURRENT.wx"));
                                System.IO.FileInfo savedFileInfo = new System.IO.FileInfo(flightToLoad);

                                // The chosen flight's weather sibling is replaced by the current
                                // weather. An old .wx with the flight's stem is deleted, then
                                // POSFLIGHT_CURRENT.wx is moved onto that name.
                                System.IO.FileInfo savedWXfileInfo = new System.IO.FileInfo(flightToLoad.Substring(0, flightToLoad.Length - savedFileInfo.Extension.Length) + ".wx");
                                if (savedWXfileInfo.Exists)
                                    savedWXfileInfo.Delete();
                                if (WXfileInfo.Exists)
                                    WXfileInfo.MoveTo(savedWXfileInfo.FullName);
                                if (savedFileInfo.Extension.ToLower().Equals(".flt"))
                                {
                                    SavedSimText sim = new SavedSimText(savedFileInfo.FullName);
                                    // With the local-time option, the sim's current local year,
                                    // day of year and time are written into the file before
                                    // loading, and setTime is cleared. Otherwise the file keeps
                                    // its own time and setTime is set. Both file formats follow
                                    // the same rule.
                                    if (rbLocal.Checked)
                                    {
                                        setTime = false;
                                        sim.SetNewTime(simTime.localYear, simTime.localDayOfYear, simTime.localTime);
                                    }
                                    else
                                        setTime = true;
                                }
                                else
                                {
                                    SavedSimXml sim = new SavedSimXml(savedFileInfo.FullName);
                                    if (rbLocal.Checked)
                                    {
                                        setTime = false;
                                        sim.SetNewTime(simTime.localYear, simTime.localDayOfYear, simTime.localTime);
                                    }
                                    else
                                        setTime = true;
                                }
                                // With an alternate database path, the flight and its weather are
                                // copied there, overwriting same-named files, and FlightLoad gets
                                // only the file name. Without that path, FlightLoad gets the full
                                // original path.
                                if (profile.AlternateDataBasePath != null && profile.AlternateDataBasePath.Length > 0)
                                {
                                    if (WXfileInfo.Exists)
                                        WXfileInfo.CopyTo(System.IO.Path.Combine(profile.AlternateDataBasePath, savedWXfileInfo.Name), true);
                                    savedFileInfo.CopyTo(System.IO.Path.Combine(profile.AlternateDataBasePath, savedFileInfo.Name), true);
                                    simconnect.FlightLoad(savedFileInfo.Name);
                                }
                                else
                                {
                                    simconnect.FlightLoad(flightToLoad);
                                }
                                // reloadArmed is set only after FlightLoad has been requested.
                                // flightToLoad is cleared so that a later save-for-load sample
                                // without a new choice loads nothing.
                                reloadArmed = true;
                                flightToLoad = null;
                            }
                            break;
                        }
                    case DATA_REQUESTS.MOVEMENT_DATA_LOOP:
                        {
                            // Sample of the short movement loop. A paused sample returns at once
                            // without touching userPosition or the locked object.
                            if (SimPaused) return;
                            dbg = "MOVEMENT_DATA_LOOP";
                            acPositionStruct pos = (acPositionStruct)data.dwData[0];
                            // The first sample creates userPosition; later samples update the same
                            // instance in place, so every holder of the reference sees the new
                            // values.
                            if (userPosition == null)
                            {
                                userPosition = new GeoLocation(pos.latitude, pos.longitude);
                            }
                            userPosition.Title = pos.title ?? "";
                            userPosition.Latitude = pos.latitude;
                            userPosition.Longitude = pos.longitude;
                            userPosition.Altitude = pos.altitude;
                            userPosition.Pitch = pos.pitch;
                            userPosition.Bank = pos.bank;
                            userPosition.Heading = pos.heading;
                            userPosition.Speed = pos.longinalSpeed;
                            // Only half the reported wingspan is stored. Distance checks in this
                            // handler use it as a radius: a span of 36 gives 18, and two aircraft
                            // count as close when their centres are within the sum of both halves.
                            userPosition.Wingspan = pos.wingspan * 0.5;
                            userPosition.OnGround = pos.onGround;
                            userPosition.NumberOfEngines = pos.numberOfEngines;
                            userPosition.EngineType = pos.engineType;
                            // While an object is locked and not shifting, it is kept 20 ft ahead
                            // of the user along the user's heading. The 20 is converted by
                            // NmInFeet for the distance argument, and the heading is converted
                            // from radians to degrees for the call.
                            if (lockedObject != null && !lockedObject.shift)
                            {
                                GeoLocation objectLoc = GeoCalc.FindPointAtDistanceFrom(userPosition, GeoCalc.RadiansToDegrees(userPosition.Heading), 20.0 / Definitions.NmInFeet);
                                lockedObject.location.Latitude = objectLoc.Latitude;
                                lockedObject.location.Longitude = objectLoc.Longitude;
                                lockedObject.location.Heading = pos.heading;
                                setPositionStruct posStruct = new setPositionStruct();
                                posStruct.latitude = objectLoc.Latitude;
                                posStruct.longitude = objectLoc.Longitude;
                                // The object's altitude is the computed point's altitude plus the
                                // CG-to-ground height reported in the user sample. Pitch, bank and
                                // speed are zeroed, so only position and heading follow the user.
                                posStruct.altitude = objectLoc.Altitude + pos.staticCgToGround;
                                posStruct.pitch = 0;
                                posStruct.bank = 0;
                                posStruct.heading = pos.heading;
                                posStruct.speed = 0.0;
                                simconnect.SetDataOnSimObject(DEFINITIONS.SET_POSITIONSTRUCT, lockedObject.objectId, SIMCONNECT_DATA_SET_FLAG.DEFAULT, posStruct);
                            }
                            // The movement loop stops itself two seconds after
                            // movementCycleTimeout, but only while no object is locked. Trace:
                            // with the timeout set at t, a sample at t+1.5 s keeps the loop
                            // running, and a sample at t+2.0 s clears movementCycleRunning and
                            // sets the period to NEVER.
                            DateTime nowDt = DateTime.Now;
                            long elapsedTicks = nowDt.Ticks - movementCycleTimeout.Ticks;
                            TimeSpan movementCycleElapsedSpan = new TimeSpan(elapsedTicks);
                            if (movementCycleElapsedSpan.TotalSeconds >= 2.0 && lockedObject == null)
                            {
                                movementCycleRunning = false;
                                simconnect.RequestDataOnSimObject(DATA_REQUESTS.MOVEMENT_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.NEVER, 0, 0, 0, 0);
                            }

                            break;
                        }
                    case DATA_REQUESTS.REQUEST_NEXT_PAGE:
                        {
                            // Each sample for this request shows the next page of the in-sim menu;
                            // the sample's data is not read.
                            currentMenu.ShowMenu(simconnect);
                            break;
                        }
                    case DATA_REQUESTS.GET_USER_AC_DATA:
                        {
                            // One-time read of the user aircraft after it loads. The throttle,
                            // mixture and combustion values copied here form the snapshot that
                            // USER_DATA_LOOP writes back when CombustionRestored is set.
                            acPositionStruct userSus = (acPositionStruct)data.dwData[0];
                            estimatedCruiseSpeed = userSus.estimatedCruiseSpeed;

                            restoreElevator.elevatorPosition = userSus.elevatorPosition;
                            restoreCombustion.throttle_1 = userSus.throttle_1;
                            restoreCombustion.throttle_2 = userSus.throttle_2;
                            restoreCombustion.throttle_3 = userSus.throttle_3;
                            restoreCombustion.throttle_4 = userSus.throttle_4;
                            restoreCombustion.mixture_1 = userSus.mixture_1;
                            restoreCombustion.mixture_2 = userSus.mixture_2;
                            restoreCombustion.mixture_3 = userSus.mixture_3;
                            restoreCombustion.mixture_4 = userSus.mixture_4;
                            restoreCombustion.combustion_1 = userSus.combustion_1;
                            restoreCombustion.combustion_2 = userSus.combustion_2;
                            restoreCombustion.combustion_3 = userSus.combustion_3;
                            restoreCombustion.combustion_4 = userSus.combustion_4;

                            // Payload definitions are rebuilt from scratch for the station count
                            // just reported. Trace with 3 stations: keys 0, 1 and 2 get stationId
                            // 1, 2 and 3. Their variables are "PAYLOAD STATION WEIGHT:1" to ":3",
                            // with the matching NAME variables, using datum IDs 0 to 2. A count of
                            // 0 leaves the old dictionary and definitions as they are.
                            if (userSus.payloadStationCount > 0)
                            {
                                payloadStations = new Dictionary<uint, PayloadStation>();
                                simconnect.ClearDataDefinition(DEFINITIONS.PAYLOAD_WEIGHT_DATA);
                                simconnect.ClearDataDefinition(DEFINITIONS.PAYLOAD_NAME_DATA);
                                for (uint i = 0; i < userSus.payloadStationCount; ++i)
                                {
                                    PayloadStation station = new PayloadStation();
                                    station.stationId = i + 1;
                                    payloadStations.Add(i, station);
                                    simconnect.AddToDataDefinition(DEFINITIONS.PAYLOAD_WEIGHT_DATA, "PAYLOAD STATION WEIGHT:" + (i + 1), "Pounds", SIMCONNECT_DATATYPE.FLOAT64, 0f, i);
                                    simconnect.AddToDataDefinition(DEFINITIONS.PAYLOAD_NAME_DATA, "PAYLOAD STATION NAME:" + (i + 1), null, SIMCONNECT_DATATYPE.STRING256, 0f, i);
                                }
                                // Both requests are one-shot and tagged. Their replies arrive as
                                // GET_PAYLOAD_NAMES and GET_PAYLOAD_WEIGHTS, which index
                                // payloadStations by the same 0-based keys built above.
                                simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_PAYLOAD_NAMES, DEFINITIONS.PAYLOAD_NAME_DATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.TAGGED, 0, 0, 0);
                                simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_PAYLOAD_WEIGHTS, DEFINITIONS.PAYLOAD_WEIGHT_DATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.TAGGED, 0, 0, 0);
                            }
                            // If the saved position being restored is airborne, the user is frozen
                            // and placed exactly at it, speed included. A red message then shows
                            // the key that releases the freeze. A position on the ground, or no
                            // position, skips this step.
                            if (currentPos != null && currentPos.onGround == 0)
                            {
                                FreezeUser();
                                setPositionStruct pos = new setPositionStruct();
                                pos.latitude = currentPos.latitude;
                                pos.longitude = currentPos.longitude;
                                pos.altitude = currentPos.altitude;
                                pos.pitch = currentPos.pitch;
                                pos.bank = currentPos.bank;
                                pos.heading = currentPos.heading;
                                pos.speed = currentPos.speed;
                                simconnect.SetDataOnSimObject(DEFINITIONS.SET_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, pos);
                                simconnect.Text(SIMCONNECT_TEXT_TYPE.PRINT_RED, 5f, EVENTS.MESSAGE, "WAMA: Position frozen - press Ctrl+Shift+F to release.");
                            }
                            // aircraftInitialized is set last, after the snapshot, the payload
                            // requests and the optional freeze have been issued.
                            aircraftInitialized = true;
                            break;
                        }
                    case DATA_REQUESTS.GET_PAYLOAD_NAMES:
                        {
                            variablePayloadNameDataStruct stations = (variablePayloadNameDataStruct)data.dwData[0];
                            // Copies each station's name by index. This relies on GET_USER_AC_DATA
                            // having rebuilt payloadStations for this aircraft, because keys 0 to
                            // Count-1 must exist in both the dictionary and vars.
                            for (uint i = 0; i < payloadStations.Count; ++i)
                            {
                                payloadStations[i].stationName = stations.vars[i].name;
                            }
                            break;
                        }
                    case DATA_REQUESTS.GET_PAYLOAD_WEIGHTS:
                        {
                            // vna keeps the whole weight struct. Current and default weights both
                            // start at the reported value, so a station's default is the weight
                            // the aircraft loaded with.
                            variablePayloadWeightDataStruct stations = (variablePayloadWeightDataStruct)data.dwData[0];
                            vna = stations;
                            for (uint i = 0; i < payloadStations.Count; ++i)
                            {
                                payloadStations[i].currentStationWeight = stations.vars[i].weight;
                                payloadStations[i].defaultStationWeight = stations.vars[i].weight;
                            }
                            // Inventory items of the restored position are added to their station
                            // by payloadStationIndex. An index with no matching station is
                            // ignored.
                            if (currentPos != null && currentPos.inventory != null)
                            {
                                foreach (InventoryItem item in currentPos.inventory)
                                {
                                    PayloadStation station;
                                    if (payloadStations.TryGetValue(item.payloadStationIndex, out station))
                                    {
                                        station.AddItem(item);
                                    }
                                }
                            }
                            break;
                        }
                    case DATA_REQUESTS.USER_DATA_LOOP:
                        {
                            // Main per-second sample. A sample arriving while the sim is loading,
                            // paused or not running returns before anything is read, so none of
                            // the state below advances during those periods.
                            if ((SimLoading || SimPaused))
                                return;
                            else if (!SimulationRunning)
                                return;
                            dbg = "USER_DATA_LOOP";
                            userSus = (acPositionStruct)data.dwData[0];
                            // positionMobil is true only on the first sample of a connection. It
                            // makes sure the in-sim menu is built once a user position exists.
                            bool positionMobil = false;
                            DateTime nowDt;
                            if (userPosition == null)
                            {
                                userPosition = new GeoLocation(userSus.latitude, userSus.longitude);
                                // A simulator that starts parked is not a brake set by the user.
                                userPosition.ParkingBrakeOn = userSus.parkingBrake == 1;
                                positionMobil = true;
                            }
                            // The userPosition fields are refreshed here, but OnGround and
                            // ParkingBrakeOn keep the previous sample's values until further down.
                            // The takeoff, landing and parking-brake checks compare those old
                            // values with userSus to detect a change between two samples.
                            userPosition.Title = userSus.title ?? "";
                            userPosition.Latitude = userSus.latitude;
                            userPosition.Longitude = userSus.longitude;
                            userPosition.Altitude = userSus.altitude;
                            userPosition.Pitch = userSus.pitch;
                            userPosition.Bank = userSus.bank;
                            userPosition.Heading = userSus.heading;
                            userPosition.Speed = userSus.longinalSpeed;
                            userPosition.Wingspan = userSus.wingspan * 0.5;
                            userPosition.Name = userSus.nextWP;
                            userPosition.CruiseSpeed = userSus.estimatedCruiseSpeed;
                            userPosition.NumberOfEngines = userSus.numberOfEngines;
                            userPosition.EngineType = userSus.engineType;
                            // One-shot restore: the saved combustion struct is written back, and
                            // mixture 1 is sent as an event value scaled from percent onto 0 to
                            // 16383. Trace: mixture 50 gives 16383 × 0.5 = 8191.5, which
                            // Convert.ToUInt32 rounds to the even value 8192.
                            if (CombustionRestored)
                            {
                                CombustionRestored = false;
                                simconnect.SetDataOnSimObject(DEFINITIONS.ENG_COMBUSTION, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, restoreCombustion);
                                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.MIXTURE_SET, Convert.ToUInt32(16383.0 * (Convert.ToDouble(restoreCombustion.mixture_1) / 100.0)), NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }

                            // The restore snapshot follows the live controls only while nothing is
                            // queued for creation or transfer initialisation. During creations it
                            // keeps the last values taken before they started.
                            if ((this.createObjectsFIFO.Count == 0 && createAiFIFO.Count == 0 && initTransferList.Count == 0))
                            {
                                restoreElevator.elevatorPosition = userSus.elevatorPosition;
                                restoreCombustion.throttle_1 = userSus.throttle_1;
                                restoreCombustion.throttle_2 = userSus.throttle_2;
                                restoreCombustion.throttle_3 = userSus.throttle_3;
                                restoreCombustion.throttle_4 = userSus.throttle_4;
                                restoreCombustion.mixture_1 = userSus.mixture_1;
                                restoreCombustion.mixture_2 = userSus.mixture_2;
                                restoreCombustion.mixture_3 = userSus.mixture_3;
                                restoreCombustion.mixture_4 = userSus.mixture_4;
                                restoreCombustion.combustion_1 = userSus.combustion_1;
                                restoreCombustion.combustion_2 = userSus.combustion_2;
                                restoreCombustion.combustion_3 = userSus.combustion_3;
                                restoreCombustion.combustion_4 = userSus.combustion_4;
                            }
                            // The in-sim action buttons are enabled together on the first running
                            // sample, judged by the destinations button still being disabled.
                            if (!ibDestinations.Enabled)
                            {
                                setWantToFlyButton(true);
                                setWarpButton(true);
                                setSaveButton(true);
                                setDestinationsButton(true);
                                setInventoryButton(true);
                                setGeLiveButton(true);

                            }
                            // Autosave runs once more than AutoSaveFlightInterval minutes have
                            // passed since lastFlightAutosave. The file name is built from the
                            // current year, month, day, hour and minute, and is remembered in
                            // autosavedFlights.
                            if (profile.AutoSaveFlight)
                            {
                                nowDt = DateTime.Now;
                                TimeSpan autoSaveSpan = new TimeSpan(nowDt.Ticks - lastFlightAutosave.Ticks);
                                if (autoSaveSpan.TotalMinutes > profile.AutoSaveFlightInterval)
                                {
                                    lastFlightAutosave = DateTime.Now;
                                    String fileName = "WAMA_Autosave_" + DateTime.Now.Year + make2Digits(DateTime.Now.Month) + make2Digits(DateTime.Now.Day) + make2Digits(DateTime.Now.Hour) + make2Digits(DateTime.Now.Minute);
                                    simconnect.FlightSave(fileName, "Autosave", "By WAMA", 0);
                                    autosavedFlights.Add(fileName);
                                    // Only the two newest autosaves are kept. When a third name is
                                    // added, every file in the sim documents folder matching the
                                    // oldest name plus a dot is deleted, and that name is dropped.
                                    // A delete error ends that sweep, but the name is still
                                    // dropped.
                                    if (autosavedFlights.Count > 2)
                                    {
                                        var di = new DirectoryInfo(profile.simDocumentsPath);
                                        try
                                        {
                                            foreach (var file in di.GetFiles(autosavedFlights[0] + ".*"))
                                            {
                                                file.Delete();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        autosavedFlights.RemoveAt(0);
                                    }
                                    
                                }
                            }
                            // lastSimRate first takes newSimRate, the rate this handler last asked
                            // for. If the rate the sim reports then changes while acceleration is
                            // active and differs from the request, lastSimRate adopts the reported
                            // rate. The next halving or doubling therefore starts from the actual
                            // rate. Trace: asked for 8, sim reports 4, so lastSimRate ends as 4.
                            if (lastSimRate != newSimRate) {
                                lastSimRate = newSimRate;
                            }
                            if (lastReportedSimRate != userSus.simulationRate) {
                                lastReportedSimRate = userSus.simulationRate;
                                if (AccelerationActive && newSimRate != lastReportedSimRate) {
                                    lastSimRate = lastReportedSimRate;
                                }
                            }
                            // Pending deletions of original screenshots are worked off from the
                            // head of the list. The first file that cannot be deleted stays queued
                            // and ends the loop, so it is retried on the next sample.
                            while (screenShotDelete.Count > 0)
                            {
                                String fileName = screenShotDelete[0];
                                try
                                {
                                    System.IO.File.Delete(fileName);
                                    screenShotDelete.RemoveAt(0);
                                }
                                catch
                                {
                                    break;
                                }
                            }
                            // Each queued timestamp is used as a file pattern in the screenshots
                            // folder, and the first match found is taken.
                            while (screenShotTimestamps.Count > 0)
                            {
                                String timestamp = screenShotTimestamps[0];
                                System.IO.FileInfo fileInfo = null;
                                foreach (System.IO.FileInfo temp in profile.screenshotsDir.GetFiles(timestamp))
                                {
                                    fileInfo = temp;
                                    break;
                                }
                                // If nothing matches, the fifth dash-separated field is raised by
                                // one and a wildcard is appended. If that also fails, the fourth
                                // field is raised by one and the fifth is dropped. Trace: fields
                                // a-b-c-10-59 try a-b-c-10-60*.* and then a-b-c-11*.*. A field
                                // that is not a number makes int.Parse throw into the outer catch.
                                if (fileInfo == null)
                                {
                                    String[] parts = timestamp.Split('-');
                                    timestamp = parts[0] + "-" + parts[1] + "-" + parts[2] + "-" + parts[3] + "-" + (int.Parse(parts[4]) + 1) + "*.*";
                                    foreach (System.IO.FileInfo temp in profile.screenshotsDir.GetFiles(timestamp))
                                    {
                                        fileInfo = temp;
                                        break;
                                    }
                                }
                                if (fileInfo == null)
                                {
                                    String[] parts = timestamp.Split('-');
                                    timestamp = parts[0] + "-" + parts[1] + "-" + parts[2] + "-" + (int.Parse(parts[3]) + 1) + "*.*";
                                    foreach (System.IO.FileInfo temp in profile.screenshotsDir.GetFiles(timestamp))
                                    {
                                        fileInfo = temp;
                                        break;
                                    }
                                }
                                // The timestamp is dequeued before the image work, so a timestamp
                                // with no file after both retries is dropped, not retried.
                                screenShotTimestamps.RemoveAt(0);
                                
                                if (fileInfo != null)
                                {
                                    String n = fileInfo.FullName;
                                    String ext = fileInfo.Extension;
                                    Bitmap b = new Bitmap(fileInfo.FullName);
                                    // A .bmp original is given a .jpg name for output; other
                                    // extensions keep theirs. With CropScreenshots the image goes
                                    // through CropScreenShot at 1920×1080, otherwise at its own
                                    // size. The result is saved in the screenshots documents
                                    // folder with the shared encoder and parameters.
                                    if (fileInfo.Extension.ToUpper().Equals(".BMP"))
                                    {
                                        n = fileInfo.FullName.Substring(0, fileInfo.FullName.LastIndexOf(".")) + ".jpg";
                                        ext = ".jpg";
                                    }
                                    int width = b.Width;
                                    int height = b.Height;
                                    if (profile.CropScreenshots)
                                    {
                                        width = 1920;
                                        height = 1080;
                                    }
                                    Bitmap theCroppedImage = CropScreenShot(b, width, height);
                                    // The source bitmap is disposed before its file is queued for
                                    // deletion, so the file is no longer held open by the bitmap
                                    // when deletion is tried.
                                    b.Dispose();
                                    b = null;
                                    String outputFile = System.IO.Path.Combine(profile.screenshotsDocumentsPath, fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")) + ext);
                                    theCroppedImage.Save(outputFile, jgpEncoder, myEncoderParameters);
                                    theCroppedImage.Dispose();
                                    theCroppedImage = null;
                                    if (!profile.KeepOriginalScreenshots)
                                        screenShotDelete.Add(fileInfo.FullName);
                                    // A screenshot taken while no log entry is open starts a fresh
                                    // entry for the current aircraft and resets the video and
                                    // touchdown flags. This gives the screenshot an entry to
                                    // attach to.
                                    if (currentLogEntry == null)
                                    {
                                        currentLogEntry = new LogEntry();
                                        currentLogEntry.guid = System.Guid.NewGuid().ToString().ToUpper();
                                        currentLogEntry.aircraft = userSus.title ?? "";
                                        videoRecArmed = false;
                                        touchdownRegistered = false;
                                        recording = false; 
                                    }
                                    profile.AddScreenshotToLogbook(currentLogEntry, new ScreenShot(userSus.latitude, userSus.longitude, userSus.altitude, DateTime.Now, outputFile));
                                    // This break leaves the while loop, so at most one screenshot
                                    // is converted per sample. Any remaining timestamps wait for
                                    // later samples.
                                    break;
                                }

                            }
                            if (currentFlightPlan != null)
                            {
                                //Logic to monitor distance
                                if (cbActivateTM.Checked)
                                {
                                    // Time-machine distances run from the user to the plan's first
                                    // and last waypoint, converted to nautical miles.
                                    double distDep = GeoCalc.distanceFeet(userPosition, currentFlightPlan.waypoints[0]) / Definitions.NmInFeet;
                                    double distArr = GeoCalc.distanceFeet(userPosition, currentFlightPlan.waypoints[currentFlightPlan.waypoints.Count - 1]) / Definitions.NmInFeet;
                                    // Auto pause fires once, when the user comes within
                                    // PauseDistance of arrival. Acceleration is dropped by
                                    // swapping USER_DATA_LOOP for INITIALIZE_LOOP, which steps the
                                    // rate back to 1 and then restarts this loop. The sim is then
                                    // paused and the sample ends.
                                    if (profile.AutoPause && !autoPauseTriggered)
                                    {
                                        if (distArr <= profile.PauseDistance)
                                        {
                                            if (AccelerationActive)
                                            {
                                                AccelerationActive = false;
                                                simconnect.RequestDataOnSimObject(DATA_REQUESTS.USER_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.NEVER, 0, 0, 0, 0);
                                                simconnect.RequestDataOnSimObject(DATA_REQUESTS.INITIALIZE_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, 0, 0, 0, 0);

                                            }
                                            autoPauseTriggered = true;
                                            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.PAUSE_ON, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                            return;
                                        }
                                    }
                                    if (!AccelerationActive)
                                    {
                                        // Acceleration turns on only once the aircraft is farther
                                        // than the set distance from departure, and not again
                                        // inside the distance from arrival where it stops.
                                        if (distDep > profile.AutostartDistanceDeparture && distArr >= profile.AutostartDistanceArrival)
                                        {
                                            AccelerationActive = true;
                                        }
                                    }
                                    else
                                    {
                                        // Leaving acceleration inside AutostartDistanceArrival
                                        // uses the same loop swap, so the rate is brought back to
                                        // 1 before normal sampling resumes.
                                        if (distArr < profile.AutostartDistanceArrival)
                                        {
                                            AccelerationActive = false;
                                            simconnect.RequestDataOnSimObject(DATA_REQUESTS.USER_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.NEVER, 0, 0, 0, 0);
                                            simconnect.RequestDataOnSimObject(DATA_REQUESTS.INITIALIZE_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, 0, 0, 0, 0);
                                            return;
                                        }
                                    }
                                }
                                // The magenta notice lasts 1 second and is sent again on each
                                // sample, so it stays visible while acceleration is active and the
                                // rate is not 1.
                                if (AccelerationActive && lastSimRate != 1 && profile.ShowAccelerationNotice)
                                {
                                    simconnect.Text(SIMCONNECT_TEXT_TYPE.PRINT_MAGENTA, 1, EVENTS.MESSAGE, "Time machine active");
                                }
                                // odDist is the absolute cross-track distance. The loop finds the
                                // nearest waypoint in nautical miles and its bearing. distGeo
                                // starts at 999999, so the first waypoint always replaces it; an
                                // empty list leaves 999999 with bearing 0.
                                double odDist = Math.Abs(userSus.crossTrackDist);
                                double distGeo = 999999;
                                double brg = 0;
                                GeoLocation atWP = null;
                                foreach (GeoLocation loc in currentFlightPlan.waypoints)
                                {
                                    double dist = GeoCalc.distanceFeet(userPosition, loc) / Definitions.NmInFeet;
                                    if (dist < distGeo)
                                    {
                                        atWP = loc;
                                        distGeo = dist;
                                        brg = GeoCalc.degreeBearing(userPosition, loc);
                                    }
                                }
                                // relAngle is the unsigned angle between the heading in degrees
                                // and the bearing to the nearest waypoint, rounded to 2 decimals.
                                // Under 90 means the waypoint lies ahead, so the
                                // WaypointDistanceTo radius applies; otherwise
                                // WaypointDistanceFrom applies.
                                double relAngle = Math.Abs(Math.Round(GeoCalc.GetAngleBetween(GeoCalc.RadiansToDegrees(userSus.heading), brg), 2));
                                if (AccelerationActive)
                                {
                                    double corr = profile.WaypointDistanceFrom;
                                    if (relAngle < 90)
                                    {
                                        corr = profile.WaypointDistanceTo;
                                    }
                                    // Near a waypoint, or too far off track when cross-track
                                    // monitoring is on, the rate is halved one step (SIM_RATE,
                                    // then MINUS) while it is above 1. Trace: lastSimRate 8 sets
                                    // newSimRate 4 and sends one decrease.
                                    if (distGeo < corr || (profile.MonitorCrossTrack && odDist > profile.CrossTrackDistance))
                                    {
                                        if (lastSimRate > 1.0)
                                        {
                                            newSimRate = lastSimRate / 2;
                                            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.SIM_RATE, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.MINUS, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                        }
                                    }
                                    // Outside the waypoint radius, and back within
                                    // CrossTrackDistanceMin when monitoring is on, the rate
                                    // doubles one step while it is below MaxAcceleration. Trace
                                    // with MaxAcceleration 16: 8 becomes 16, and at 16 no further
                                    // step is sent. With monitoring on, an offset from
                                    // CrossTrackDistanceMin up to CrossTrackDistance outside the
                                    // radius changes nothing.
                                    if (distGeo > corr && (!profile.MonitorCrossTrack || odDist < profile.CrossTrackDistanceMin))
                                    {
                                        if (lastSimRate < profile.MaxAcceleration)
                                        {
                                            newSimRate = lastSimRate * 2;
                                            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.SIM_RATE, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.PLUS, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                        }
                                    }
                                }
                            }
                            // Flights are logged only when logging is on, no playback runs, and
                            // the user is not in the default vehicle. A null default vehicle
                            // counts as not being in it.
                            if (profile.LogFlights && !playbackActive && (profile.database.defaultVehicle == null || !profile.database.defaultVehicle.title.Equals(userSus.title)))
                            {
                                // Takeoff is the change from on ground in the previous sample to
                                // airborne now, and it is ignored while a landing video records. A
                                // new entry is started unless an entry without an arrival exists;
                                // that entry is then reused with fresh departure data.
                                if (userPosition.OnGround ==1 && userSus.onGround == 0 && !videoRecActive)
                                {
                                    if (currentLogEntry == null || currentLogEntry.arrival != null)
                                    {
                                        currentLogEntry = new LogEntry();
                                        currentLogEntry.guid = System.Guid.NewGuid().ToString().ToUpper();
                                        recording = false;
                                    }
                                    currentLogEntry.aircraft = userSus.title ?? "";
                                    currentLogEntry.departure = new LogSet(0, userSus.latitude, userSus.longitude, userSus.altitude, DateTime.Now);
                                    currentLogEntry.durationsim = userSus.time;
                                    currentLogEntry.fuelburn = userSus.fuelTotalWeight;
                                    // Payload is total weight minus empty weight minus fuel, e.g.
                                    // 3000 - 2000 - 500 = 500.
                                    currentLogEntry.payload = userSus.acTotalWeight - userSus.acEmptyWeight - userSus.fuelTotalWeight;
                                    lastRouteUpdate = DateTime.Now;
                                    videoRecArmed = false;
                                    touchdownRegistered = false;

                                }
                                if (currentLogEntry != null && currentLogEntry.departure != null)
                                {
                                    // While an entry has departed but not arrived, the first
                                    // sample turns the record LED yellow. The LED turns green
                                    // during a 0.05-minute window (3 seconds) just after
                                    // MinDuration has passed. Trace with MinDuration 5: samples
                                    // between 5.00 and 5.05 minutes after departure set it green.
                                    if (currentLogEntry.departure != null && currentLogEntry.arrival == null)
                                    {
                                        nowDt = DateTime.Now;
                                        long flightDuration = nowDt.Ticks - currentLogEntry.departure.timestamp.Ticks;
                                        TimeSpan interval = new TimeSpan(flightDuration);
                                        if (!recording)
                                        {
                                            recording = true;
                                            pbRec.Image = Properties.Resources.led_circle_yellow_bright;
                                        }
                                        else
                                        {
                                            if (interval.TotalMinutes > profile.MinDuration && interval.TotalMinutes < profile.MinDuration + 0.05)
                                            {
                                                pbRec.Image = Properties.Resources.led_circle_green_bright;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Once the entry has an arrival, the recording flag is
                                        // cleared once. The LED then shows orange while a landing
                                        // video is still running, and dark green otherwise.
                                        if (recording)
                                        {
                                            recording = false;
                                            if (videoRecActive)
                                            {
                                                pbRec.Image = Properties.Resources.led_circle_orange;
                                            }
                                            else {
                                                pbRec.Image = Properties.Resources.led_circle_green_dark;
                                            }
                                        }
                                    }
                                    // Touchdown is airborne in the previous sample and on ground
                                    // now. An aircraft title different from the entry's replaces
                                    // the entry with an empty one, so the flight is not closed
                                    // under the wrong aircraft.
                                    if (userPosition.OnGround == 0 && userSus.onGround == 1)
                                    {
                                        if (currentLogEntry.aircraft == null || !(currentLogEntry.aircraft.Equals(userSus.title ?? "")))
                                        {
                                            currentLogEntry = new LogEntry();
                                            currentLogEntry.guid = System.Guid.NewGuid().ToString().ToUpper();
                                        }
                                        else
                                            if (currentLogEntry.departure != null && currentLogEntry.arrival == null)
                                        {
                                            nowDt = DateTime.Now;
                                            long flightDuration = nowDt.Ticks - currentLogEntry.departure.timestamp.Ticks;
                                            TimeSpan interval = new TimeSpan(flightDuration);
                                            // The arrival is stored only if the flight lasted
                                            // longer than MinDuration minutes and maxAltDiff
                                            // exceeds 10. A shorter hop, or one with little
                                            // altitude change, discards the entry and resets the
                                            // LED. A database error while storing is logged, and
                                            // the entry is kept as it is.
                                            if (interval.TotalMinutes > profile.MinDuration && currentLogEntry.maxAltDiff > 10.0)
                                            {
                                                touchdownRegistered = true;
                                                touchdownAt = DateTime.Now;
                                                try
                                                {
                                                    StoreLogEntryArrival();
                                                    if (!videoRecActive)
                                                    {
                                                        pbRec.Image = Properties.Resources.led_circle_green_dark;
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    profile.logIt("simconnect_OnRecvSimobjectData DataBase Error!");
                                                    profile.logIt(e.GetType().ToString());
                                                    profile.logIt(e.Message);
                                                    profile.logIt(e.StackTrace);
                                                }
                                            }
                                            else
                                            {
                                                recording = false;
                                                currentLogEntry = null;
                                                pbRec.Image = Properties.Resources.led_circle_green_dark;
                                            }
                                        }
                                    }
                                    // While airborne, the route gets a point every WaypointSeconds
                                    // seconds, with the heading in degrees and LogRoutes passed
                                    // through.
                                    if (userSus.onGround == 0 && currentLogEntry.departure != null)
                                    {
                                        nowDt = DateTime.Now;
                                        long lastUpdate = nowDt.Ticks - lastRouteUpdate.Ticks;
                                        TimeSpan interval = new TimeSpan(lastUpdate);
                                        if (interval.TotalSeconds > profile.WaypointSeconds)
                                        {
                                            lastRouteUpdate = DateTime.Now;
                                            currentLogEntry.UpdateRoute(profile.LogRoutes, userSus.latitude, userSus.longitude, userSus.altitude, GeoCalc.RadiansToDegrees(userSus.heading));
                                        }
                                        // Unless arming is manual, climbing above LandingAlt AGL
                                        // arms the landing video. It stays armed until a descent
                                        // uses it.
                                        if (!profile.ArmManually && userSus.altAGL > profile.LandingAlt && !videoRecArmed)
                                            videoRecArmed = true;
                                    }
                                    if (profile.RecordLandings)
                                    {
                                        // An armed recorder starts when the aircraft descends
                                        // below LandingAlt AGL. Arming is consumed, the LED turns
                                        // orange, and the in-sim menu is rebuilt.
                                        if (userSus.altAGL < profile.LandingAlt && videoRecArmed)
                                        {
                                            lastLedImage = pbRec.Image;
                                            pbRec.Image = Properties.Resources.led_circle_orange;
                                            videoRecActive = true;
                                            videoRecArmed = false;
                                            CreateSimMenu();
                                            simconnect.StartRecorder();
                                        }
                                    }
                                    // Climbing more than 100 above LandingAlt while recording
                                    // counts as a go-around. The recording is stopped and saved as
                                    // "goaround", and the recorder is re-armed for the next
                                    // approach.
                                    if (videoRecActive && userSus.altAGL > profile.LandingAlt + 100) {
                                        String recording = System.IO.Path.Combine(profile.recordingDocumentsPath, "todelete.fsr");
                                        simconnect.StopRecorderAndSaveRecording("goaround", "WAMA", false);
                                        videoRecActive = false;
                                        videoRecArmed = true;
                                    }
                                    // RecordingTime seconds after the stored touchdown, the
                                    // recording is saved as the entry's GUID .fsr in the
                                    // recordings folder and added to the logbook. The handler then
                                    // blocks for 250 ms. If the file exists after that pause, it
                                    // is also copied over last_landing.fsr in the sim documents
                                    // folder; if not, no copy is made.
                                    if (videoRecActive && touchdownRegistered)
                                    {
                                        nowDt = DateTime.Now;
                                        long recordingDuration = nowDt.Ticks - touchdownAt.Ticks;
                                        TimeSpan interval = new TimeSpan(recordingDuration);
                                        if (interval.TotalSeconds > profile.RecordingTime)
                                        {
                                            videoRecActive = false;
                                            videoRecArmed = false;
                                            String recording = System.IO.Path.Combine(profile.recordingDocumentsPath, currentLogEntry.guid + ".fsr");
                                            simconnect.StopRecorderAndSaveRecording(recording, "WAMA", false);
                                            profile.AddRecordingToLogbook(currentLogEntry, recording);
                                            pbRec.Image = Properties.Resources.led_circle_green_dark;
                                            Thread.Sleep(250);
                                            if (System.IO.File.Exists(recording))
                                            {
                                                string path = Path.Combine(profile.simDocumentsPath, "last_landing.fsr");
                                                System.IO.File.Copy(recording, path, true);
                                            }
                                        }
                                    }
                                }
                            }
                            myLastState.update(userSus);
                            // OnGround is updated only now, after the takeoff and landing tests
                            // have compared it with the new sample.
                            userPosition.OnGround = userSus.onGround;
                            if (positionMobil)
                                CreateSimMenu();
                            // Saving the position fires on the sample where the parking brake goes
                            // from released to set; ParkingBrakeOn still holds the previous state
                            // here and is updated just below. If the database accepts the
                            // position, the open log entry is dropped, the database is written,
                            // and the list and menu are refreshed.
                            if (profile.Autosave && !userPosition.ParkingBrakeOn && userSus.parkingBrake == 1)
                            {
                                if (profile.AddPositionToDataBase(userPosition))
                                {
                                    currentLogEntry = null;
                                    profile.WritePositionDatabase(false);
                                    ReloadPositionCombobox();
                                    CreateSimMenu();
                                    simconnect.Text(SIMCONNECT_TEXT_TYPE.PRINT_YELLOW, 2f, EVENTS.MESSAGE, "WAMA: Position saved.");
                                }
                            }
                            if (userSus.parkingBrake == 1)
                            {
                                userPosition.ParkingBrakeOn = true;
                            }
                            else
                            {
                                userPosition.ParkingBrakeOn = false;
                            }
                            // reloadCombobox is a one-shot request to refresh the position list
                            // and the menu on the next running sample.
                            if (reloadCombobox)
                            {
                                reloadCombobox = false;
                                ReloadPositionCombobox();
                                CreateSimMenu();
                            }
                            // While any sling slot reports a load and none is known yet, every
                            // static object is asked once for its sling data. The GET_SLUNG_DATA
                            // replies pick out the attached one. This repeats on each sample until
                            // an object answers as attached.
                            if (userSus.slingObjectOne > 0 || userSus.slingObjectTwo > 0 || userSus.slingObjectThree > 0 || userSus.slingObjectFour > 0)
                            {
                                if (slungObject == null)
                                {
                                    foreach (StaticObject obj in staticObjects.Values)
                                    {
                                        simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_SLUNG_DATA, DEFINITIONS.SLUNG_DATA_STRUCT, obj.objectId, SIMCONNECT_PERIOD.ONCE, 0, 0, 0, 0);
                                    }
                                }
                            }

                            // Save is enabled when the speed check is off or the aircraft moves at
                            // 1 or less, and disabled above 1.
                            if (profile.DisableSpeedCheck)
                            {
                                if (!buttonSave.Enabled)
                                    setSaveButton(true);
                            }
                            else
                                if (userSus.longinalSpeed > 1)
                            {
                                if (buttonSave.Enabled)
                                    setSaveButton(false);
                            }
                            else
                            {
                                if (!buttonSave.Enabled)
                                    setSaveButton(true);
                            }
                            // Leave is enabled only when a default vehicle exists and the user
                            // sits in neither it nor any vehicle that IsDefaultVehicle accepts. On
                            // the sample that disables Leave, Save is also disabled unless avatar
                            // positions may be saved.
                            if (profile.database.defaultVehicle != null && userPosition != null && !userPosition.Title.Equals(profile.database.defaultVehicle.title) && !profile.IsDefaultVehicle(userPosition.Title))
                            {
                                if (!bLeave.Enabled)
                                {
                                    bLeave.Enabled = true;
                                }
                            } else {
                                if (bLeave.Enabled) {
                                    bLeave.Enabled = false;
                                    if (!profile.SaveAvatarPos) {
                                        setSaveButton(false);
                                    }
                                }

                            }

                             nowDt = DateTime.Now;
                            long aiElapsedTicks = nowDt.Ticks - lastAiUpdate.Ticks;
                            TimeSpan lastAiSpan = new TimeSpan(aiElapsedTicks);


                            // AI positions are requested at most every 0.25 s while the live map
                            // runs, and every second otherwise. The radius is given in meters: 10
                            // nm converted by NmInMeters normally, and the fixed 148159 for the
                            // live map.
                            if ((geLiveActive && lastAiSpan.TotalSeconds >= 0.25) || lastAiSpan.TotalSeconds >= 1)
                            {
                                lastAiUpdate = DateTime.Now;
                                if (geLiveActive)
                                {
                                    simconnect.RequestDataOnSimObjectType(DATA_REQUESTS.GET_AI_POSITION_DATA, DEFINITIONS.AI_POSITIONSTRUCT, Convert.ToUInt32(148159), SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT);
                                }
                                else
                                {
                                    simconnect.RequestDataOnSimObjectType(DATA_REQUESTS.GET_AI_POSITION_DATA, DEFINITIONS.AI_POSITIONSTRUCT, Convert.ToUInt32(10 * Definitions.NmInMeters), SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT);
                                }
                            }
                            // The sim time is fetched once per sample, and the reply arrives as
                            // REQUEST_TIME.
                            simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_TIME, DEFINITIONS.TIMEDATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, 0, 0, 0, 0);
                            //Scenery and AC-Positions which are not part of aiTransList have to be handled 
                            List<ObjectPosition> sceneryAvailable = new List<ObjectPosition>();
                            // Only active scenes are scanned, one object at a time.
                            foreach (Scene scene in profile.database.scenes) {
                                if (!scene.active)
                                    continue;
                                List<ObjectPosition> inList = new List<ObjectPosition>();
                                foreach (ObjectPosition objectPos in scene.scenery) {
                                    double dist = GeoCalc.distanceFeet(userPosition, objectPos.GetLoc());
                                    // An object that failed before is forgotten once it is more
                                    // than 10 nm away, so it is tried again on a later approach.
                                    // While it is still listed as failed, it is skipped.
                                    if (dist > 10 * Definitions.NmInFeet && failedObjects.Contains(objectPos.guid)) {
                                        failedObjects.Remove(objectPos.guid);
                                    }
                                    if (failedObjects.Contains(objectPos.guid))
                                        continue;
                                    // Static-traffic and gate objects take their airport code from
                                    // the scene title up to the first space, upper-cased. Trace:
                                    // "abcd ramp" gives "ABCD", and "wxyz" with no space gives the
                                    // whole title. Titles shorter than 4 characters are not used.
                                    if (scene.staticTraffic && scene.title != null && scene.title.Length >= 4)
                                    {
                                        objectPos.staticTraffic = true;
                                        int idxE = scene.title.Length;
                                        int idxT = scene.title.IndexOf(" ");
                                        if (idxT > 0)
                                            idxE = idxT;
                                        objectPos.createOnIcao = scene.title.Substring(0, idxE).ToUpper();
                                    }
                                    if (objectPos.atGate && scene.title != null && scene.title.Length >= 4) {                                        
                                        int idxE = scene.title.Length;
                                        int idxT = scene.title.IndexOf(" ");
                                        if (idxT > 0)
                                            idxE = idxT;
                                        objectPos.createOnIcao = scene.title.Substring(0, idxE).ToUpper();
                                    }
                                    objectPos.weight = Convert.ToInt32(profile.GetSimoWeight(objectPos.title));
                                    // Objects within 10 nm that are not yet created are cloned
                                    // into this scene's list. The clone keeps later changes to the
                                    // created copy from touching the database object.
                                    if (dist < 10 * Definitions.NmInFeet && !staticObjects.ContainsKey(objectPos.guid))
                                    {
                                        inList.Add((ObjectPosition)objectPos.Clone());
                                    }
                                    // Objects within 200 ft join cargoToLoad and leave it again
                                    // beyond 200 ft. A guid already present is not added twice.
                                    if (dist < 200)
                                    {
                                        if (!(cargoToLoad.ContainsKey(objectPos.guid)))
                                            cargoToLoad.Add(objectPos.guid, objectPos);
                                    }
                                    else
                                    {
                                        if (cargoToLoad.ContainsKey(objectPos.guid))
                                            cargoToLoad.Remove(objectPos.guid);
                                    }
                                }
                                // A randomized scene adds its objects in random order by
                                // repeatedly drawing a random remaining index. Other scenes keep
                                // database order.
                                if (scene.randomized) {
                                    while (inList.Count > 0) {
                                        int index = rnd.Next(inList.Count);
                                        sceneryAvailable.Add(inList[index]);
                                        inList.RemoveAt(index);
                                    }
                                }
                                else {
                                    sceneryAvailable.AddRange(inList);
                                }
                            }
                            //Delete objects no longer in our venicity ...
                           foreach (StaticObject obj in staticObjects.Values) {
                                double dist = GeoCalc.distanceFeet(userPosition, obj.location);
                                // Objects beyond 10 nm are removed, but the break stops after the
                                // first one, so at most one model is removed per sample.
                                if (dist > 10 * Definitions.NmInFeet)
                                {
                                    RemoveOneModel(obj.guid);
                                    break;
                                }
                            }
                            //Create objects in range ...
                            foreach (ObjectPosition objectpos in sceneryAvailable)
                            {
                                GeoLocation objectLoc = objectpos.GetLoc().clone();
                                StaticObject createObject = new StaticObject(objectpos.guid, objectpos.title, objectLoc, objectpos.freeze, objectpos.route);
                                // With no free create-request slot the offset is -1, and this
                                // object is skipped for this sample.
                                int createIndex = GetFreeObjectCreateRequestOffset();
                                if (createIndex == -1)
                                    continue;
                                createObject.baseCreateRequest = DATA_REQUESTS.REQUEST_OBJECT_BASE;
                                createObject.createRequestOffset = createIndex;
                                if (Definitions.creationLog)
                                    profile.logIt("Static object create: " + createObject.Title);
                                // Static traffic is created as a parked ATC aircraft at the
                                // airport code. Gate objects go to a random gate of that airport,
                                // only if that gate is free, and the gate is then marked occupied.
                                // All other objects are created at their stored location with
                                // pitch, bank and heading converted to degrees.
                                if (objectpos.staticTraffic) {
                                    simconnect.AICreateParkedATCAircraft(createObject.Title, "", objectpos.createOnIcao, createObject.boundCreateRequest());
                                }
                                else {
                                    if (objectpos.atGate) {
                                        List<GateInformation> gates = profile.gateinfo.GetGatesForAirport(objectpos.createOnIcao);
                                        if (gates != null && gates.Count > 0) {
                                            GateInformation myGate = gates[rnd.Next(gates.Count)];
                                            if (!myGate.occupied) {
                                                myGate.occupied = true;
                                                SIMCONNECT_DATA_INITPOSITION mgInitPos;
                                                mgInitPos.Altitude = objectLoc.Altitude;
                                                // A stored altitude of exactly 0 is replaced with
                                                // 20000 while OnGround stays 1.
                                                if (objectLoc.Altitude == 0)
                                                    mgInitPos.Altitude = 20000;
                                                mgInitPos.Latitude = myGate.MyLocation.Latitude;
                                                mgInitPos.Longitude = myGate.MyLocation.Longitude;
                                                mgInitPos.Pitch = 0;
                                                mgInitPos.Bank = 0;
                                                mgInitPos.Heading = GeoCalc.RadiansToDegrees(myGate.MyLocation.Heading);
                                                mgInitPos.OnGround = 1;
                                                mgInitPos.Airspeed = 0;
                                                simconnect.AICreateSimulatedObject(createObject.Title, mgInitPos, createObject.boundCreateRequest());
                                            }

                                        }
                                    }
                                    else {
                                        SIMCONNECT_DATA_INITPOSITION soInitPos;
                                        soInitPos.Altitude = objectLoc.Altitude;
                                        if (objectLoc.Altitude == 0)
                                            soInitPos.Altitude = 20000;
                                        soInitPos.Latitude = objectLoc.Latitude;
                                        soInitPos.Longitude = objectLoc.Longitude;
                                        soInitPos.Pitch = GeoCalc.RadiansToDegrees(objectLoc.Pitch);
                                        soInitPos.Bank = GeoCalc.RadiansToDegrees(objectLoc.Bank);
                                        soInitPos.Heading = GeoCalc.RadiansToDegrees(objectLoc.Heading);
                                        soInitPos.OnGround = 1;
                                        // unloadedItemGuid applies to the next object created here
                                        // and is then cleared, whether or not it matched. A match
                                        // while the user is airborne creates the object in the air
                                        // at the user's altitude.
                                        if (unloadedItemGuid != null)
                                        {
                                            if (unloadedItemGuid.Equals(objectpos.guid) && userSus.onGround == 0)
                                            {
                                                soInitPos.Altitude = userSus.altitude;
                                                soInitPos.OnGround = 0;
                                            }
                                            unloadedItemGuid = null;
                                        }
                                        soInitPos.Airspeed = 0;
                                        simconnect.AICreateSimulatedObject(createObject.Title, soInitPos, createObject.boundCreateRequest());
                                    }
                                }
                                // Each create request is stamped with its time and queued in
                                // createObjectsFIFO.
                                createObject.createTimestamp = DateTime.Now;
                                createObjectsFIFO.Add(createObject);
                            }
                            //Create AI 
                            foreach (AiInTransfer item in aiTransList)
                            {
                                // Only transfer entries still without a sim object (objectId equal
                                // to createId) that have not both departed and arrived are
                                // checked.
                                if (item.objectId == Definitions.createId && (!item.arrived || !item.departed))
                                {
                                    nowDt = DateTime.Now;
                                    long dura = nowDt.Ticks - item.deleteTimer.Ticks;
                                    TimeSpan delTimer = new TimeSpan(dura);
                                    // An entry older than 15 minutes by deleteTimer is dropped,
                                    // and the break ends the loop because the list was just
                                    // changed.
                                    if (delTimer.TotalMinutes > 15.0)
                                    {
                                        aiTransList.Remove(item);
                                        break;
                                    }
                                    GeoLocation depPos = new GeoLocation(item.fplan.dplat, item.fplan.dplon);
                                    GeoLocation arrPos = new GeoLocation(item.fplan.aplat, item.fplan.aplon);
                                    double toArrDist = GeoCalc.distanceFeet(userPosition, arrPos);
                                    // Once departed and within 30 nm of arrival, the AI is created
                                    // en route at the fraction of its plan that leaves 50 nm to
                                    // go. Trace: a 200 nm plan gives (200 - 50) / 200 = 0.75; a
                                    // zero-length plan gives 1.
                                    if (item.departed && !item.arrived && toArrDist < 30 * Definitions.NmInFeet)
                                    {
                                        double change = 0;
                                        double fulldist = GeoCalc.distanceFeet(depPos, arrPos) / Definitions.NmInFeet;
                                        if (fulldist > 0)
                                        {
                                            var distabs = fulldist - 50;
                                            change = distabs / fulldist;
                                        }
                                        else
                                        {
                                            change = 1;
                                        }
                                        item.arrived = true;
                                        item.departed = true;
                                        initTransferList.Add(item);
                                        aiTransList.Remove(item);
                                        // Each creation moves the entry to initTransferList and
                                        // returns. At most one transfer AI is therefore created
                                        // per sample, and the rest of this sample's work is
                                        // skipped.
                                        simconnect.AICreateEnrouteATCAircraft(item.fplan.aiModel, "Shuttle", 1, item.fplan.flightPlanFile, change, false, DATA_REQUESTS.REQUEST_AI_CREATE);
                                        return;
                                    }
                                    double toDepDist = GeoCalc.distanceFeet(userPosition, depPos);
                                    // Within 30 nm of departure and not yet departed, the AI is
                                    // created at the start of its plan (fraction 0).
                                    if (!item.departed && toDepDist < 30 * Definitions.NmInFeet)
                                    {
                                        item.arrived = false;
                                        item.departed = true;
                                        initTransferList.Add(item);
                                        aiTransList.Remove(item);
                                        simconnect.AICreateEnrouteATCAircraft(item.fplan.aiModel, "Shuttle", 1, item.fplan.flightPlanFile, 0, false, DATA_REQUESTS.REQUEST_AI_CREATE);
                                        return;
                                    }
                                }
                            }
                            List<AircraftPosition> acAvailable = new List<AircraftPosition>();
                            List<string> liveNames = new List<string>();
                            // Stored aircraft positions qualify when they have not failed, are not
                            // in transfer, lie within 10 nm, and are farther away than the user's
                            // half wingspan. Titles of live positions are collected for the
                            // duplicate check.
                            foreach (AircraftPosition aircraftPos in profile.database.positions)
                            {
                                if (failedObjects.Contains(aircraftPos.guid))
                                    continue;
                                bool found = false;
                                foreach (AiInTransfer item in aiTransList)
                                {
                                    if (item.guid.Equals(aircraftPos.guid))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (found)
                                    continue;
                                double dist = GeoCalc.distanceFeet(userPosition, aircraftPos.GetLoc());
                                if (dist > (userPosition.Wingspan) && dist < 10 * Definitions.NmInFeet)
                                {
                                    acAvailable.Add(aircraftPos);
                                    if (aircraftPos.type == DATABASE_POSITION_TYPE.LIVE)
                                        liveNames.Add(aircraftPos.title);
                                }
                            }
                            if (!profile.ShowDuplicates)
                            {
                                List<AircraftPosition> duplicatePositions = new List<AircraftPosition>();
                                foreach (AircraftPosition aircraftPos in acAvailable)
                                {
                                    // Unless duplicates are shown, a persisted position is dropped
                                    // when a live position has the same title. Any position with
                                    // the user's own title is dropped as well.
                                    if (aircraftPos.type == DATABASE_POSITION_TYPE.PERSIST && liveNames.Contains(aircraftPos.title))
                                    {
                                        duplicatePositions.Add(aircraftPos);
                                    }
                                    else
                                       if (aircraftPos.title.Equals(userSus.title))
                                    {
                                        duplicatePositions.Add(aircraftPos);
                                        if (aircraftPos.type == DATABASE_POSITION_TYPE.LIVE)
                                        {
                                            double dist = GeoCalc.distanceFeet(userPosition, aircraftPos.GetLoc());
                                            if (dist > userPosition.Wingspan)
                                            {
                                                // A live position with the user's title lying beyond
                                                // the half wingspan triggers one autowarp until
                                                // userWarped is cleared. The user is placed at that
                                                // position, including its speed, and the sample
                                                // ends.
                                                if (profile.Autowarp && !userWarped)
                                                {
                                                    if (Definitions.creationLog)
                                                        profile.logIt("Autowarp");
                                                    userWarped = true;
                                                    posToLoad = null;
                                                    setPositionStruct pos = new setPositionStruct();
                                                    pos.latitude = aircraftPos.latitude;
                                                    pos.longitude = aircraftPos.longitude;
                                                    pos.altitude = aircraftPos.altitude;
                                                    pos.pitch = aircraftPos.pitch;
                                                    pos.bank = aircraftPos.bank;
                                                    pos.heading = aircraftPos.heading;
                                                    pos.speed = aircraftPos.speed;
                                                    simconnect.SetDataOnSimObject(DEFINITIONS.SET_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, pos);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                                foreach (AircraftPosition pos in duplicatePositions)
                                    acAvailable.Remove(pos);
                            }
                            //Delete aircraft no longer in our venicity ...
                            StaticAircraft closest = null;
                            // Existing parked aircraft are matched against acAvailable. Those in
                            // transfer or no longer listed are collected for removal, and matched
                            // ones are taken out of acAvailable, so only new positions remain to
                            // create. The nearest aircraft not in transfer is tracked along the
                            // way.
                            double closestDist = 0;
                            List<StaticAircraft> aircraftToRemove = new List<StaticAircraft>();
                            foreach (StaticAircraft item in staticAircraft)
                            {
                                bool found = false;
                                foreach (AiInTransfer itemT in aiTransList)
                                {
                                    if (itemT.guid.Equals(item.guid))
                                    {
                                        aircraftToRemove.Add(item);
                                        found = true;
                                        break;
                                    }
                                }
                                if (found)
                                    continue;
                                double dist = GeoCalc.distanceFeet(userPosition, item.location);
                                if (closest == null || dist < closestDist)
                                {
                                    closest = item;
                                    closestDist = dist;
                                }
                                // Open doors are closed once the user is farther away than both
                                // half wingspans together. The REQUEST_EXIT_CLOSE reply then
                                // toggles each open exit.
                                if (item.doorsOpen && dist > (userPosition.Wingspan + item.location.Wingspan))
                                {
                                    item.doorsOpen = false;
                                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_EXIT_CLOSE, DEFINITIONS.EXITSTRUCT, item.objectId, SIMCONNECT_PERIOD.ONCE, 0, 0, 0, 0);
                                }
                                found = false;
                                foreach (AircraftPosition aircraftPos in acAvailable)
                                {
                                    if (item.guid.Equals(aircraftPos.guid))
                                    {
                                        found = true;
                                        acAvailable.Remove(aircraftPos);
                                        break;
                                    }
                                }
                                if (!found)
                                    aircraftToRemove.Add(item);
                            }
                            foreach (StaticAircraft item in aircraftToRemove)
                            {
                                // An aircraft whose creation has not yet returned an object ID is
                                // only dropped from the list; no removal is sent.
                                if (item.objectId != Definitions.createId)
                                    simconnect.AIRemoveObject(item.objectId, DATA_REQUESTS.GENERIC_REMOVE);
                                staticAircraft.Remove(item);
                            }
                            //Create aircraft in range ...
                            foreach (AircraftPosition aircraftPos in acAvailable)
                            {
                                GeoLocation aircraftLoc = aircraftPos.GetLoc().clone();
                                StaticAircraft createAc = new StaticAircraft(aircraftPos.guid, aircraftPos.title, aircraftPos.aiModel, aircraftLoc, aircraftPos.freeze);
                                SIMCONNECT_DATA_INITPOSITION acInitPos;
                                acInitPos.Altitude = aircraftLoc.Altitude;
                                // A stored altitude of exactly 0 becomes 20000 only for positions
                                // on the ground.
                                if (acInitPos.Altitude == 0 && aircraftLoc.OnGround > 0)
                                    acInitPos.Altitude = 20000;
                                acInitPos.Latitude = aircraftLoc.Latitude;
                                acInitPos.Longitude = aircraftLoc.Longitude;
                                acInitPos.Pitch = GeoCalc.RadiansToDegrees(aircraftLoc.Pitch);
                                acInitPos.Bank = GeoCalc.RadiansToDegrees(aircraftLoc.Bank);
                                acInitPos.Heading = GeoCalc.RadiansToDegrees(aircraftLoc.Heading);
                                acInitPos.OnGround = Convert.ToUInt32(aircraftLoc.OnGround);
                                // The init airspeed is Speed divided by NmInFeet and multiplied by
                                // 3600; a zero or negative speed gives 0.
                                acInitPos.Airspeed = Convert.ToUInt32((aircraftLoc.Speed > 0 ? aircraftLoc.Speed / Definitions.NmInFeet : 0) * 60 * 60);
                                int createIndex = GetFreeCreateRequestOffset();
                                if (createIndex == -1)
                                    continue;
                                createAc.baseCreateRequest = DATA_REQUESTS.REQUEST_AI_BASE;
                                createAc.createRequestOffset = createIndex;
                                // AsObjects decides whether stored aircraft are created as plain
                                // simulated objects or as non-ATC AI aircraft. Both paths use the
                                // same slot bookkeeping and go into createAiFIFO.
                                if (profile.AsObjects)
                                {
                                    if (Definitions.creationLog)
                                        profile.logIt("Object create: " + createAc.Title);
                                    simconnect.AICreateSimulatedObject(createAc.Title, acInitPos, createAc.boundCreateRequest());
                                }
                                else
                                {
                                    if (Definitions.creationLog)
                                        profile.logIt("AI acft create: " + createAc.Title);
                                    simconnect.AICreateNonATCAircraft(createAc.Title, "MyAc", acInitPos, createAc.boundCreateRequest());
                                }
                                createAc.createTimestamp = DateTime.Now;
                                createAiFIFO.Add(createAc);
                                // With the creation log on, the title is removed from
                                // AlreadyLogged after each create request.
                                if (Definitions.creationLog)
                                {
                                    if (this.AlreadyLogged.Contains(aircraftPos.title))
                                    {
                                        this.AlreadyLogged.Remove(aircraftPos.title);
                                    }
                                }
                            }
                            if (closest != null)
                            {

                                double closestBrg = GeoCalc.degreeBearing(userPosition, closest.location);
                                // The nearest parked aircraft becomes posToLoad when it lies above
                                // 0 and within both half wingspans, and within 60 degrees of the
                                // user's heading. This happens once per approach: the menu is
                                // rebuilt, the doors are opened if closed, and the look-at button
                                // is enabled. Moving away clears posToLoad again, and having no
                                // parked aircraft at all clears it at once.
                                if (closestDist > 0 && closestDist < userPosition.Wingspan + closest.location.Wingspan && Math.Abs(GeoCalc.GetAngleBetween(GeoCalc.RadiansToDegrees(userPosition.Heading), closestBrg)) < 60)
                                {
                                    if (posToLoad == null)
                                    {
                                        posToLoad = closest;
                                        this.CreateSimMenu();
                                        if (!closest.doorsOpen)
                                        {
                                            simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_EXIT_OPEN, DEFINITIONS.EXITSTRUCT, closest.objectId, SIMCONNECT_PERIOD.ONCE, 0, 0, 0, 0);
                                            closest.doorsOpen = true;
                                        }
                                        setLookAtButton(true);
                                    }
                                }
                                else
                                {
                                    if (posToLoad != null)
                                    {
                                        posToLoad = null;
                                        this.CreateSimMenu();
                                        setLookAtButton(false);
                                    }
                                }
                            }
                            else
                            {
                                posToLoad = null;
                                setLookAtButton(false);
                            }
                            break;
                        }
                    case DATA_REQUESTS.INITIALIZE_LOOP:
                        {
                            acPositionStruct pos = (acPositionStruct)data.dwData[0];
                            bool rateChanged = false;
                            // This loop steps the sim rate back to 1, one event per second, before
                            // normal sampling starts. A reported rate of 0 disables the time
                            // machine after a 5-second message.
                            if (pos.simulationRate == 0)
                            {
                                TimedMessage timedMessage = new TimedMessage("Time Machine has been disabled: SimConnect doesn't report the simulation rate!", 5);
                                timedMessage.StartPosition = FormStartPosition.CenterParent;
                                timedMessage.ShowDialog(this);
                                cbActivateTM.Checked = false;
                                cbActivateTM.Enabled = false;
                            }
                            else
                            {
                                if (pos.simulationRate > 1)
                                {
                                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.SIM_RATE, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.MINUS, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                    rateChanged = true;
                                }
                                if (pos.simulationRate < 1)
                                {
                                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.SIM_RATE, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.PLUS, 1, NOTIFICATION_GROUPS.GROUP0, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                                    rateChanged = true;
                                }
                            }
                            // When no step was needed, which includes a reported rate of 0, this
                            // loop stops itself. Both rates are reset to 1, and USER_DATA_LOOP
                            // starts on a one-second period.
                            if (!rateChanged)
                            {
                                simconnect.RequestDataOnSimObject(DATA_REQUESTS.INITIALIZE_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.NEVER, 0, 0, 0, 0);
                                lastSimRate = 1;
                                newSimRate = 1;
                                simconnect.RequestDataOnSimObject(DATA_REQUESTS.USER_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, 0, 0, 0, 0);
                            }
                            lastReportedSimRate = pos.simulationRate;
                            break;

                        }
                    case DATA_REQUESTS.REQUEST_TIME:
                        {
                            dbg = "REQUEST_TIME";
                            // The date and time pickers follow the sim only while the user has not
                            // chosen to set the time.
                            if (!cbChangeTime.Checked) {
                                timeStruct reportedTime = (timeStruct)data.dwData[0];
                                simTime.time = reportedTime.time;
                                simTime.dayOfYear = reportedTime.dayOfYear;
                                simTime.year = reportedTime.year;
                                simTime.offset = reportedTime.offset;
                                simTime.localTime = reportedTime.localTime;
                                simTime.localDayOfYear = reportedTime.localDayOfYear;
                                simTime.localYear = reportedTime.localYear;
                                // Time fields are seconds since midnight. Trace: 45296 gives 45296
                                // / 3600 = 12 hours and (45296 - 43200) / 60 = 34 minutes, with
                                // integer division dropping the seconds. ZuluTime uses the time
                                // field instead of localTime.
                                int myHour = simTime.localTime / 60 / 60;
                                int myMiute = (simTime.localTime - (myHour * 60 * 60)) / 60;
                                if (profile.ZuluTime) {
                                    myHour = simTime.time / 60 / 60;
                                    myMiute = (simTime.time - (myHour * 60 * 60)) / 60;
                                }
                                // The picker is written only when the hour or minute differs, so
                                // an unchanged time leaves it untouched.
                                if (dtpTime.Value.TimeOfDay.Hours != myHour || dtpTime.Value.Minute != myMiute) {
                                    TimeSpan span = new TimeSpan(myHour, myMiute, 0);
                                    dtpTime.Value = dtpTime.Value.Date + span;
                                }
                                // The date picker moves by the difference in day of year plus 365
                                // days per year of difference. Trace: picker day 360 of year Y and
                                // sim day 5 of Y+1 give 5 - 360 + 365 = 10 days forward.
                                if (dtpDate.Value.DayOfYear != simTime.localDayOfYear || dtpDate.Value.Year != simTime.localYear) {
                                    int diff = simTime.localDayOfYear - dtpDate.Value.DayOfYear;
                                    diff += (simTime.localYear - dtpDate.Value.Year) * 365;
                                    TimeSpan span = new TimeSpan(diff,0,0,0);
                                    dtpDate.Value = dtpDate.Value.Date + span;
                                }
                            }
                            break;
                        }
                    case DATA_REQUESTS.REQUEST_EXIT_OPEN:
                        {
                            dbg = "REQUEST_EXIT_OPEN";
                            exitStruct exits = (exitStruct)data.dwData[0];
                            // Toggles each of the four exits that reports 0; event data 1 to 4
                            // selects the exit, so an exit already open is left alone.
                            if (exits.exitOpen_0 == 0)
                            {
                                simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.TOGGLE_AIRCRAFT_EXIT, 1, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            if (exits.exitOpen_1 == 0)
                            {
                                simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.TOGGLE_AIRCRAFT_EXIT, 2, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            if (exits.exitOpen_2 == 0)
                            {
                                simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.TOGGLE_AIRCRAFT_EXIT, 3, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            if (exits.exitOpen_3 == 0)
                            {
                                simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.TOGGLE_AIRCRAFT_EXIT, 4, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            break;
                        }
                    case DATA_REQUESTS.REQUEST_EXIT_CLOSE:
                        {
                            dbg = "REQUEST_EXIT_CLOSE";
                            exitStruct exits = (exitStruct)data.dwData[0];
                            // The reverse of REQUEST_EXIT_OPEN: each exit reporting above 0 is
                            // toggled once, and a closed exit is left alone.
                            if (exits.exitOpen_0 > 0)
                            {
                                simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.TOGGLE_AIRCRAFT_EXIT, 1, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            if (exits.exitOpen_1 > 0)
                            {
                                simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.TOGGLE_AIRCRAFT_EXIT, 2, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            if (exits.exitOpen_2 > 0)
                            {
                                simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.TOGGLE_AIRCRAFT_EXIT, 3, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            if (exits.exitOpen_3 > 0)
                            {
                                simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.TOGGLE_AIRCRAFT_EXIT, 4, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            }
                            break;
                        }
                    case DATA_REQUESTS.GE_ONE_SECOND_LOOP:
                        //Do some processing for GeLive and AIs list maintenance
                        geCounter += 1;
                        // The live map file is exported every GeLiveInterval seconds. Google Earth
                        // is started once, if it is not already running. A sample already on its
                        // way when Stop was clicked exports nothing.
                        if (geLiveActive && !(geCounter < profile.GeLiveInterval)) {
                            // geCounter is reset only on export. With GeLiveInterval 5, the live
                            // file is written on every fifth sample.
                            geCounter = 0;
                            myKmlHandler.KmlExportLive(userPosition, realAi, currentFlightPlan, currentLogEntry != null ? currentLogEntry.route : null);
                            // The live loop file is written once until geLiveLoopWritten is
                            // cleared. Google Earth is started from it only when auto start is on
                            // and no googleearth process is running.
                            if (!geLiveLoopWritten) {
                                geLiveLoopWritten = true;
                                String fileNL = myKmlHandler.KmlExportLiveLoop(userPosition);
                                if (profile.GeAutoStart && !profile.isProcessRunning("googleearth")) {
                                    Process.Start(fileNL);
                                }
                            }
                        }
                        //Dealing with GeFollowMe
                        if (geLiveActive && geLiveLoopWritten && profile.GeFollowMe) {
                            // Follow-me opens the view at the user on its first call. After that
                            // it re-centres when the user has moved more than GeFollowAltitude / 5
                            // nm since the last view. Trace: GeFollowAltitude 10 gives a 2 nm
                            // step, and the view is placed 2 nm ahead along the heading, or on the
                            // user when speed is 0.
                            if (lastUserPosition == null) {
                                lastUserPosition = userPosition.clone();
                                String fileNL = myKmlHandler.KmlExportLiveLoop(lastUserPosition);
                                Process.Start(fileNL);
                            }
                            else {
                                double dist = GeoCalc.distanceFeet(userPosition, lastUserPosition) / Definitions.NmInFeet;
                                if (dist > profile.GeFollowAltitude / 5) {
                                    lastUserPosition = userPosition.clone();
                                    GeoLocation viewPosition = GeoCalc.FindPointAtDistanceFrom(userPosition, GeoCalc.RadiansToDegrees(userPosition.Heading), profile.GeFollowAltitude / 5);
                                    if (userPosition.Speed == 0)
                                        viewPosition = userPosition.clone();
                                    String fileNL = myKmlHandler.KmlExportLiveLoop(viewPosition);
                                    Process.Start(fileNL);
                                }
                            }
                        }
                        //GeLive list maintenance
                        List<AiAircraft> markedForDeletion = new List<AiAircraft>();
                        // Only the first obsolete entry is collected before the break, so at most
                        // one AI leaves realAi per sample.
                        foreach (AiAircraft ai in realAi) {
                            if (ai.obsolete) {
                                markedForDeletion.Add(ai);
                                break;
                            }
                               
                        }
                        foreach(AiAircraft del in markedForDeletion) {
                            realAi.Remove(del);
                        }

                        break;
                    // Unhandled request IDs are only logged.
                    default:
                        profile.logIt("Unknown request ID: " + data.dwRequestID);
                        break;
                }
            }
            catch (Exception e)
            {
                profile.logIt("simconnect_OnRecvSimobjectData " + dbg + " EXCEPTION!");
                profile.logIt(e.GetType().ToString());
                profile.logIt(e.Message);
                profile.logIt(e.StackTrace);
                // A stack trace passing through InteropServices.Marshal closes the SimConnect
                // connection. Other exceptions are only logged, and the next sample is handled
                // normally.
                if (e.StackTrace.Contains("InteropServices.Marshal")) {
                    closeConnection();
                }
            }
        }
    }
}
