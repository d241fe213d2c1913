/*
 * Handles two simulator jobs: nudging the user aircraft, or a locked object, with keyboard
 * shortcuts, and finishing the setup of AI aircraft and objects once the simulator assigns them
 * object IDs. A Ctrl+Shift key press turns into one offset of the current step size, and
 * HandleAircraftPosition works that offset into a new latitude, longitude and heading in
 * targetPosition, then starts movementTimer. The first accepted press also starts a
 * per-visual-frame position data request, guarded by movementCycleRunning. Creation requests wait
 * in FIFO lists until their ID arrives; they are then matched by bound request ID, given the
 * object ID, optionally frozen, given a route, and asked for their initial data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WhereAreMyAircraft.Database;
using LockheedMartin.Prepar3D.SimConnect;
using System.Runtime.InteropServices;
using System.Reflection.Emit;
using System.Diagnostics;

namespace WhereAreMyAircraft
{
    public partial class MainDialog : Form
    {

        #region Movement Section

        /// <summary>
        /// Only an exact Ctrl+Shift combination with an arrow key, Page Up or Home sets an offset;
        /// every other key and modifier combination changes no position.
        /// </summary>
        public void PositionKeyPress(object sender, KeyEventArgs e)
        {

            // No movement while there is no SimConnect session or while the simulator reports it
            // is paused.
            if (simconnect == null || SimPaused)
                return;

            double diffle = 0;
            double diffri = 0;
            double difffo = 0;
            double diffba = 0;
            double diffh = 0;
            bool ctrlPressed = false;

			// All six keys are marked handled even without Ctrl+Shift, so the form does not act on
			// them. Because the modifier test is an equality, Ctrl+Shift+Alt does not move
			// anything.
			switch (e.KeyCode)
            {
                case Keys.Left:
                    if (e.Modifiers == (Keys.Control | Keys.Shift) && (e.KeyCode == Keys.Left))
                    {
                        diffle = stepSize;
                        ctrlPressed = true;
                    }
                    e.Handled = true;
                    break;


                case Keys.Right:
                    if (e.Modifiers == (Keys.Control | Keys.Shift) && (e.KeyCode == Keys.Right))
                    {
                        diffri = stepSize;
                        ctrlPressed = true;
                    }
                    e.Handled = true;
                    break;


                case Keys.Up:
                    if (e.Modifiers == (Keys.Control | Keys.Shift) && (e.KeyCode == Keys.Up))
                    {
                        difffo = stepSize;
                        ctrlPressed = true;
                    }
                    e.Handled = true;
                    break;


                case Keys.Down:
                    if (e.Modifiers == (Keys.Control | Keys.Shift) && (e.KeyCode == Keys.Down))
                    {
                        diffba = stepSize;
                        ctrlPressed = true;
                    }
                    e.Handled = true;
                    break;


                case Keys.PageUp:
                    if (e.Modifiers == (Keys.Control | Keys.Shift) && (e.KeyCode == Keys.PageUp))
                    {
                        diffh = stepSize;
                        ctrlPressed = true;
                    }
                    e.Handled = true;
                    break;


                // Home is the counterpart of Page Up: it turns the heading by the same step in the
                // opposite direction.
                case Keys.Home:
                    if (e.Modifiers == (Keys.Control | Keys.Shift) && (e.KeyCode == Keys.Home))
                    {
                        diffh = -1 * stepSize;
                        ctrlPressed = true;
                    }
                    e.Handled = true;
                    break;
            }
            if (ctrlPressed)
            {
                // The per-frame position request is sent once per movement cycle;
                // movementCycleRunning stops a repeated key from stacking duplicate requests.
                if (!movementCycleRunning)
                {
                    movementCycleRunning = true;
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.MOVEMENT_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                }
                // Refreshed on every accepted press so that the cycle counts as still active while
                // keys keep coming.
                movementCycleTimeout = DateTime.Now;
                HandleAircraftPosition(diffle, diffri, difffo, diffba, diffh);
            }
        }


        /// <summary>
        /// Every nonzero offset is applied on a bearing tied to the current heading: forward at the
        /// heading, right at +90, back at +180, left at +270. Heading in diffh is taken in degrees.
        /// The result is written to targetPosition and movementTimer is started.
        /// </summary>
        public void HandleAircraftPosition(double diffle, double diffri, double difffo, double diffba, double diffh)
        {
            // Drops presses while an earlier movement is still in progress, and in that case
            // stepSize does not grow.
            if (movementInProgress)
                return;

            movementInProgress = true;


            // The step grows with each accepted movement, so holding a key speeds it up: starting
            // at 1, the following presses use 1.25, 1.5 and so on. The caller has already read the
            // old value into the offset.
            stepSize += 0.25;


            // Works on a copy so that the live position is not changed. A locked object that has
            // shift set is moved in place of the user aircraft.
            GeoLocation geol = userPosition.clone();

            if (lockedObject != null && lockedObject.shift)
                geol = lockedObject.location.clone();


            // Heading is stored in radians, but FindPointAtDistanceFrom is given the bearing in
            // degrees.
            double bearing = GeoCalc.RadiansToDegrees(geol.Heading);

            // All four moves are chained, each starting from the previous result. A key press sets
            // only one offset, so the other three are zero-distance moves.
            GeoLocation newGeoLocation = GeoCalc.FindPointAtDistanceFrom(geol, bearing, difffo, 0.0);
            // Keeps the bearing below 360. For example, a heading of 350 gives 440 for the
            // right-hand move, and that wraps to 80.
            bearing = bearing + 90;
            if (bearing >= 360) bearing -= 360;
            newGeoLocation = GeoCalc.FindPointAtDistanceFrom(newGeoLocation, bearing, diffri, 0.0);
            bearing = bearing + 90;
            if (bearing >= 360) bearing -= 360;
            newGeoLocation = GeoCalc.FindPointAtDistanceFrom(newGeoLocation, bearing, diffba, 0.0);
            bearing = bearing + 90;
            if (bearing >= 360) bearing -= 360;
            newGeoLocation = GeoCalc.FindPointAtDistanceFrom(newGeoLocation, bearing, diffle, 0.0);

            targetPosition.latitude = newGeoLocation.Latitude;
            targetPosition.longitude = newGeoLocation.Longitude;
            // Built from the base heading, not from targetPosition, so each press turns by exactly
            // one step from where the object faces now.
            targetPosition.heading = geol.Heading + GeoCalc.DegreesToRadians(diffh);
            movementTimer.Start();
        }
   

        
        #endregion




        #region AircraftCreationSection

        /// <summary>
        /// The simulator answers each creation request with the request ID and the new object ID.
        /// The request ID selects the path: the AI aircraft range, the static object range, or the
        /// single REQUEST_AI_CREATE transfer ID.
        /// </summary>
        private void simconnect_OnRecvAssignedObjectId(SimConnect sender, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID data)
        {
            try
            {

                if (data.dwRequestID >= (uint)DATA_REQUESTS.REQUEST_AI_BASE && data.dwRequestID <= (uint)DATA_REQUESTS.REQUEST_AI_END)
                {
                    if (Definitions.creationLog)
                        profile.logIt("Request " + data.dwRequestID);
                    StaticAircraft cr = getCreatedAi(data.dwRequestID);
                    if (cr != null)
                    {
                        cr.objectId = data.dwObjectID;
                        staticAircraft.Add(cr);
                        // These are toggle events, so they are sent only here, once per newly
                        // created aircraft, to switch freezing on.
                        if (cr.freezePosition)
                        {
                            simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FREEZE_ALTITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FREEZE_ATTITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                            if (Definitions.creationLog)
                                profile.logIt("... frozen");

                        }

                        // Asks once for the initial state of the new aircraft, which arrives under
                        // INITIALZIE_OBJECT.
                        simconnect.RequestDataOnSimObject(DATA_REQUESTS.INITIALZIE_OBJECT, DEFINITIONS.INIT_OBJECT, cr.objectId, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);


                        if (Definitions.creationLog)
                            profile.logIt("... created");
                        return;
                    }
                    else
                    {
                        // An ID in the AI range with no pending aircraft does not return here; it
                        // goes on to the object range check below.
                        Console.WriteLine("Received unknown requestid: " + data.dwRequestID);
                        if (Definitions.creationLog)
                            profile.logIt("... created");
                    }

                }

                if (data.dwRequestID >= (uint)DATA_REQUESTS.REQUEST_OBJECT_BASE && data.dwRequestID <= (uint)DATA_REQUESTS.REQUEST_OBJECT_END)
                {
                    if (Definitions.creationLog)
                        profile.logIt("REQUEST_OBJECT_BASE");
                    StaticObject obj = getCreatedObject(data.dwRequestID);
                    if (obj == null)
                    {
                        Console.WriteLine("object null ");
                        return;
                    }


                    obj.objectId = data.dwObjectID;
                    // The object becomes known under its guid only after the simulator confirms
                    // it, which is the same point at which it receives its objectId.
                    staticObjects.Add(obj.guid, obj);

                    if (obj.freezePosition)
                    {
                        obj.isFrozen = true;
                        simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FREEZE_ALTITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FREEZE_ATTITUDE_TOGGLE, 0, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    }
                    // Builds a waypoint route from the object's stored points, with each point's
                    // speed sent in knots.
                    if (obj.route != null)
                    {
                        List<SIMCONNECT_DATA_WAYPOINT> routelist = new List<SIMCONNECT_DATA_WAYPOINT>();
                        SIMCONNECT_DATA_WAYPOINT wp = new SIMCONNECT_DATA_WAYPOINT();
                        for (int i = 0; i < obj.route.Count; i++)
                        {
                            var r = obj.route[i];
                            wp = new SIMCONNECT_DATA_WAYPOINT();
                            // Every waypoint is a ground point with a requested speed. The last
                            // one also wraps to the first, so the object loops the route with no
                            // end.
                            if (i < obj.route.Count - 1)
                                wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND | (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED;
                            else
                                wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.WRAP_TO_FIRST | (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND | (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED;
                            wp.Latitude = r.latitude;
                            wp.Longitude = r.longitude;
                            wp.Altitude = r.altitude;
                            wp.ktsSpeed = r.speed;

                            routelist.Add(wp);
                        }
                        SIMCONNECT_DATA_WAYPOINT[] waypoints = new SIMCONNECT_DATA_WAYPOINT[routelist.Count];
                        int index = 0;
                        foreach (SIMCONNECT_DATA_WAYPOINT routeWaypoint in routelist)
                        {
                            if (index == waypoints.Length)
                                break;

                            waypoints[index++] = routeWaypoint;
                        }

                        // SetDataOnSimObject takes the waypoints as an object array. An empty
                        // route sends an empty array.
                        object[] objData = new object[waypoints.Length];
                        waypoints.CopyTo(objData, 0);
                        simconnect.SetDataOnSimObject(DEFINITIONS.OBJECT_WAYPOINTS, obj.objectId, SIMCONNECT_DATA_SET_FLAG.DEFAULT, objData);

                    }

                    // Asks once for the object's data after creation, whatever path was taken
                    // above.
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_OBJECT_DATA, DEFINITIONS.OBJECT_DATA_STRUCT, obj.objectId, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    if (Definitions.creationLog)
                        profile.logIt("... created");
                }

                else
                {
                    switch (data.dwRequestID)
                    {
                        case (uint)DATA_REQUESTS.REQUEST_AI_CREATE:
                            {
                                if (Definitions.creationLog)
                                    profile.logIt("REQUEST_AI_CREATE");
                                // Assumes object IDs come back in the order the requests were
                                // queued. An empty initTransferList throws here, and that
                                // exception is caught below.
                                AiInTransfer trans = initTransferList[0];
                                initTransferList.RemoveAt(0);
                                trans.objectId = data.dwObjectID;
                                aiTransList.Add(trans);
                            }
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("simconnect_OnRecvAssignedObjectId  EXCEPTION! " + ex.Message);
                profile.logIt("simconnect_OnRecvAssignedObjectId  EXCEPTION!");
                profile.logIt(ex.GetType().ToString());
                profile.logIt(ex.Message);
                profile.logIt(ex.StackTrace);


                // A failure inside Marshal means the SimConnect data could not be read, so the
                // connection is closed rather than processing further messages.
                if (ex.StackTrace.Contains("InteropServices.Marshal"))
                {
                    closeConnection();
                }
            }
        }

        /// <summary>
        /// Finds the pending aircraft whose bound create request matches and removes it, so each
        /// request ID is matched at most once; a second match returns null.
        /// </summary>
        public StaticAircraft getCreatedAi(uint requestId)
        {
            foreach (StaticAircraft pending in this.createAiFIFO)
            {
                if ((uint)pending.boundCreateRequest() == requestId)
                {
                    // Returns right after Remove, so the foreach never advances once the
                    // collection has changed.
                    this.createAiFIFO.Remove(pending);
                    return pending;
                }
            }

            return null;
        }

        /// <summary>
        /// Same matching and removal as getCreatedAi, but over pending static objects.
        /// </summary>
        public StaticObject getCreatedObject(uint requestId)
        {
            foreach (StaticObject pending in this.createObjectsFIFO)
            {
                if ((uint)pending.boundCreateRequest() == requestId)
                {
                    this.createObjectsFIFO.Remove(pending);
                    return pending;
                }

            }
            return null;
        }

        #endregion




    }
}
