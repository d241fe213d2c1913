/*
 * Sets up everything the form uses from the SimConnect session in one pass. It attaches handlers
 * for open, quit, system state, assigned object id, exception, event, filename event, playback and
 * data messages. It subscribes to system events (pause, flight plan, aircraft and flight load and
 * save, sim start and stop, crash, view, playback), maps client event ids to sim events in three
 * notification groups, and binds three key combinations to client events in a high-priority input
 * group. It then builds the data definitions and binds them to the struct types used to read and
 * write simulation variables. Replies and events come back to the attached handlers tagged with
 * the EVENTS, DATA_REQUESTS and DEFINITIONS ids passed here. The method ends by asking for the
 * flight plan state and building the sim menu, and any COMException along the way stops the rest
 * of the sequence and is only logged.
 */
using System;
using System.Data.SQLite;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace WhereAreMyAircraft
{
    public partial class MainDialog : Form
    {
        /// <summary>
        /// Expects simconnect to be an open connection. Every later handler relies on the ids
        /// registered here, so a maintainer adding a request or event must register its id in this
        /// method first. Calls run in sequence inside one try block, so a failure part way leaves
        /// the earlier registrations in place and skips all later ones.
        /// </summary>
        private void initDataRequest()
        {
			// Clears the paused flag before any subscription exists, so a value left from an
			// earlier session cannot carry over; the Pause subscription below is the channel
			// through which later pause changes arrive.
			SimPaused = false;
			try
            {

                // listen to connect and quit msgs
                simconnect.OnRecvOpen += new SimConnect.RecvOpenEventHandler(simconnect_OnRecvOpen);
                // Quit arrives when the simulator closes the connection; its handler is the
                // counterpart of the open handler attached just above.
                simconnect.OnRecvQuit += new SimConnect.RecvQuitEventHandler(simconnect_OnRecvQuit);
                // Receives the answer to RequestSystemState at the end of this method, identified
                // by DATA_REQUESTS.FLIGHTPLAN_ACTIVE.
                simconnect.OnRecvSystemState += new SimConnect.RecvSystemStateEventHandler(simconnect_OnRecvSystemState);
                // Delivers the object id the simulator assigns when an object is created through
                // SimConnect, matched to the request id used for that creation.
                simconnect.OnRecvAssignedObjectId += new SimConnect.RecvAssignedObjectIdEventHandler(simconnect_OnRecvAssignedObjectId);
                // SimConnect checks most requests on the server side after the call has returned,
                // so mistakes such as an unknown simulation variable name in AddToDataDefinition
                // arrive here as exception messages rather than as a COMException in the catch
                // below.
                simconnect.OnRecvException += new SimConnect.RecvExceptionEventHandler(simconnect_OnRecvException);


                // Subscribe to receive system object removed event
                simconnect.SubscribeToSystemEvent(EVENTS.OBJECT_REMOVED, "ObjectRemoved");

                // catch object removed
                simconnect.OnRecvEventObjectAddremove += new SimConnect.RecvEventObjectAddremoveEventHandler(simconnect_OnRecvEventObjectAddremove);

                //Handle object data response
                simconnect.OnRecvSimobjectDataBytype += new SimConnect.RecvSimobjectDataBytypeEventHandler(simconnect_OnRecvSimobjectDataBytype);

                // Each subscribed system event arrives through OnRecvEvent, attached further down,
                // carrying the EVENTS value given here, so the handler switches on these ids
                // rather than on the event name strings.
                simconnect.SubscribeToSystemEvent(EVENTS.PAUSE, "Pause");
                // Activation and deactivation are two separate events with their own ids, so the
                // handler can tell them apart without querying state.
                simconnect.SubscribeToSystemEvent(EVENTS.FLIGHTPLAN_ENABLED, "FlightPlanActivated");
                simconnect.SubscribeToSystemEvent(EVENTS.FLIGHTPLAN_DISABLED, "FlightPlanDeactivated");

				// Mapping a client id to a sim event lets the program both transmit that event
				// and, once the id is in a notification group, be told when it fires. The false
				// argument leaves the event unmasked, so the simulator and other clients still
				// receive it.
				simconnect.MapClientEventToSimEvent(EVENTS.MINUS, "MINUS");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP0, EVENTS.MINUS, false);

                // Kept in GROUP0 with MINUS so that both halves of the pair are delivered through
                // the same notification group.
                simconnect.MapClientEventToSimEvent(EVENTS.PLUS, "PLUS");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP0, EVENTS.PLUS, false);


				// The sim rate event shares GROUP0 with the pause and display events registered
				// further down.
				simconnect.MapClientEventToSimEvent(EVENTS.SIM_RATE, "SIM_RATE");
				simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP0, EVENTS.SIM_RATE, false);

				// Mapped the same way as the entries above, so a screenshot can be both observed
				// and requested under the SCREENSHOT id.
				simconnect.MapClientEventToSimEvent(EVENTS.SCREENSHOT, "CAPTURE_SCREENSHOT");
				simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP0, EVENTS.SCREENSHOT, false);


				// GEAR_DOWN and FLAPS_UP go into GROUP2 together with the ZULU time setters,
				// separate from the GROUP0 and GROUP1 events.
				simconnect.MapClientEventToSimEvent(EVENTS.GEAR_DOWN, "GEAR_DOWN");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP2, EVENTS.GEAR_DOWN, false);
                // Same pattern as GEAR_DOWN: the client id and sim event share a name, so
                // OnRecvEvent sees EVENTS.FLAPS_UP when the flaps-up event fires.
                simconnect.MapClientEventToSimEvent(EVENTS.FLAPS_UP, "FLAPS_UP");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP2, EVENTS.FLAPS_UP, false);

                // One handler serves all notification groups and system-event subscriptions, so it
                // must handle every EVENTS and INPUT_EVENTS id registered in this method.
                simconnect.OnRecvEvent += new SimConnect.RecvEventEventHandler(simconnect_OnRecvEvent);
                // Load and save events carry a file name, so they are delivered through this
                // filename variant and not through OnRecvEvent.
                simconnect.OnRecvEventFilename += new SimConnect.RecvEventFilenameEventHandler(simconnect_OnRecvEventFilename);

                // AircraftLoaded, FlightLoaded and FlightSaved report a file path and therefore
                // reach the filename handler above.
                simconnect.SubscribeToSystemEvent(EVENTS.AIRCRAFT_LOADED, "AircraftLoaded");
                simconnect.SubscribeToSystemEvent(EVENTS.FLIGHT_LOADED, "FlightLoaded");
                simconnect.SubscribeToSystemEvent(EVENTS.FLIGHT_SAVED, "FlightSaved");

                // SimStart and SimStop arrive as plain events through OnRecvEvent.
                simconnect.SubscribeToSystemEvent(EVENTS.SIM_START, "SimStart");
                simconnect.SubscribeToSystemEvent(EVENTS.SIM_STOP, "SimStop");
                simconnect.SubscribeToSystemEvent(EVENTS.CRASHED, "Crashed");
                // Sim and View are system events of their own, unrelated to the SIM_RATE client
                // event mapped above.
                simconnect.SubscribeToSystemEvent(EVENTS.SIM, "Sim");
                simconnect.SubscribeToSystemEvent(EVENTS.VIEW, "View");

                // The handler is attached just before the matching subscription so that no
                // playback state message arrives with nothing attached to receive it.
                simconnect.OnRecvPlaybackStateChanged += new SimConnect.RecvPlaybackStateChangedEventHandler(simconnect_OnRecvPlaybackStateChanged);
                simconnect.SubscribeToSystemEvent(EVENTS.PLAYBACK_STATE, "PlaybackStateChanged");

                // These INPUT_EVENTS ids take no sim event name and act only as targets for the
                // key combinations bound below; NOOP is the value sent when a key is released.
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.NOOP, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.SHOW_FAV_MENU, "");
                // for movement mode toggling
                // for freeze toggling
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.TOGGLE_MOVEMENT_MODE, "");
                // UNFREEZE_USER is bound to Shift+Ctrl+F below and only reaches the program
                // through that key binding.
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.UNFREEZE_USER, "");


                // Pressing Shift+F11 sends SHOW_FAV_MENU with value 1 and releasing it sends NOOP
                // with value 1. The final true marks the mapping maskable, so at the group
                // priority set below the key press can be kept from lower-priority receivers.
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_0, "Shift+F11", INPUT_EVENTS.SHOW_FAV_MENU, 1, INPUT_EVENTS.NOOP, 1, true);
                // Adding the input event to a notification group is what routes the key press to
                // OnRecvEvent under the SHOW_FAV_MENU id.
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_0, INPUT_EVENTS.SHOW_FAV_MENU, false);

                // Shift+F12 follows the same press and release pattern, sending
                // TOGGLE_MOVEMENT_MODE on press.
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_0, "Shift+F12", INPUT_EVENTS.TOGGLE_MOVEMENT_MODE, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_0, INPUT_EVENTS.TOGGLE_MOVEMENT_MODE, false);

                // Shift+Ctrl+F sends UNFREEZE_USER on press and NOOP on release.
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_0, "Shift+Ctrl+F", INPUT_EVENTS.UNFREEZE_USER, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_0, INPUT_EVENTS.UNFREEZE_USER, false);

                // The key bindings have no effect until their input group is switched on; 1 is the
                // on state.
                simconnect.SetInputGroupState(INPUT_GROUPS.INPUT_GROUP_0, 1);
                // HIGHEST_MASKABLE is the highest priority at which masking is allowed, so
                // together with the maskable key mappings the three key combinations can be
                // intercepted before the simulator's own key bindings handle them.
                simconnect.SetInputGroupPriority(INPUT_GROUPS.INPUT_GROUP_0, SimConnect.SIMCONNECT_GROUP_PRIORITY_HIGHEST_MASKABLE);


                // The three freeze toggles, the slew events and the set events below all go into
                // GROUP1.
                simconnect.MapClientEventToSimEvent(EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, "FREEZE_LATITUDE_LONGITUDE_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, false);

                // Altitude freeze has its own toggle, separate from the latitude and longitude
                // toggle above.
                simconnect.MapClientEventToSimEvent(EVENTS.FREEZE_ALTITUDE_TOGGLE, "FREEZE_ALTITUDE_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.FREEZE_ALTITUDE_TOGGLE, false);

                // Attitude freeze completes the three independent freeze toggles.
                simconnect.MapClientEventToSimEvent(EVENTS.FREEZE_ATTITUDE_TOGGLE, "FREEZE_ATTITUDE_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.FREEZE_ATTITUDE_TOGGLE, false);


                // SLEW_ON and SLEW_OFF are separate events rather than one toggle, so sending one
                // always gives a known slew state.
                simconnect.MapClientEventToSimEvent(EVENTS.SLEW_ON, "SLEW_ON");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.SLEW_ON, false);
                simconnect.MapClientEventToSimEvent(EVENTS.SLEW_OFF, "SLEW_OFF");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.SLEW_OFF, false);

                // The _SET events take a value when transmitted, so the program can drive slew
                // altitude, mixture and elevator to a given position rather than toggling them.
                simconnect.MapClientEventToSimEvent(EVENTS.AXIS_SLEW_ALT_SET, "AXIS_SLEW_ALT_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.AXIS_SLEW_ALT_SET, false);
                // MIXTURE_SET takes a value in the same way as AXIS_SLEW_ALT_SET above.
                simconnect.MapClientEventToSimEvent(EVENTS.MIXTURE_SET, "MIXTURE_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.MIXTURE_SET, false);
                // ELEVATOR_SET writes the elevator through an event, while the CONTROL_SURFACES
                // definition below writes ELEVATOR POSITION as data.
                simconnect.MapClientEventToSimEvent(EVENTS.ELEVATOR_SET, "ELEVATOR_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.ELEVATOR_SET, false);

                // The four ZULU setters sit in GROUP2; each takes its field as the value when the
                // client event is transmitted.
                simconnect.MapClientEventToSimEvent(EVENTS.ZULU_YEAR_SET, "ZULU_YEAR_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP2, EVENTS.ZULU_YEAR_SET, false);
                // ZULU_DAY_SET carries the day field as its value.
                simconnect.MapClientEventToSimEvent(EVENTS.ZULU_DAY_SET, "ZULU_DAY_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP2, EVENTS.ZULU_DAY_SET, false);
                // ZULU_HOURS_SET carries the hours field as its value.
                simconnect.MapClientEventToSimEvent(EVENTS.ZULU_HOURS_SET, "ZULU_HOURS_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP2, EVENTS.ZULU_HOURS_SET, false);
                // ZULU_MINUTES_SET carries the minutes field as its value.
                simconnect.MapClientEventToSimEvent(EVENTS.ZULU_MINUTES_SET, "ZULU_MINUTES_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP2, EVENTS.ZULU_MINUTES_SET, false);

                // Here the client id and the sim event name differ: whenever the simulator raises
                // TOGGLE_WATER_BALLAST_VALVE, OnRecvEvent receives EVENTS.TRIGGER_SAVE. Changing
                // the string changes which in-sim action produces the id, without any change to
                // the handler.
                simconnect.MapClientEventToSimEvent(EVENTS.TRIGGER_SAVE, "TOGGLE_WATER_BALLAST_VALVE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.TRIGGER_SAVE, false);
                // TOGGLE_LAUNCH_BAR_SWITCH firing in the simulator is seen by the handler as
                // EVENTS.TRIGGER_FLYNOW.
                simconnect.MapClientEventToSimEvent(EVENTS.TRIGGER_FLYNOW, "TOGGLE_LAUNCH_BAR_SWITCH");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.TRIGGER_FLYNOW, false);
                // TOW_PLANE_RELEASE firing in the simulator is seen by the handler as
                // EVENTS.TRIGGER_DEFAULT.
                simconnect.MapClientEventToSimEvent(EVENTS.TRIGGER_DEFAULT, "TOW_PLANE_RELEASE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.TRIGGER_DEFAULT, false);
                // Unlike the three trigger mappings above, this id and its sim event share a name.
                simconnect.MapClientEventToSimEvent(EVENTS.TOGGLE_AIRCRAFT_EXIT, "TOGGLE_AIRCRAFT_EXIT");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.TOGGLE_AIRCRAFT_EXIT, false);

                // ENGINE_STOP is the client-side name of ENGINE_AUTO_SHUTDOWN, so transmitting
                // ENGINE_STOP asks the simulator for that shutdown event.
                simconnect.MapClientEventToSimEvent(EVENTS.ENGINE_STOP, "ENGINE_AUTO_SHUTDOWN");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.ENGINE_STOP, false);


                // Sling pickup and release stays in GROUP1 with the other aircraft-control events.
                simconnect.MapClientEventToSimEvent(EVENTS.SLING_PICKUP_RELEASE, "SLING_PICKUP_RELEASE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP1, EVENTS.SLING_PICKUP_RELEASE, false);

                // PAUSE_ON is a one-way event: sending it pauses, while the Pause system event
                // subscribed above reports the pause state itself.
                simconnect.MapClientEventToSimEvent(EVENTS.PAUSE_ON, "PAUSE_ON");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP0, EVENTS.PAUSE_ON, false);

                // The client id DISPLAY_FLIGHTPLAN is raised whenever the simulator fires
                // G1000_PFD_FLIGHTPLAN_BUTTON.
                simconnect.MapClientEventToSimEvent(EVENTS.DISPLAY_FLIGHTPLAN, "G1000_PFD_FLIGHTPLAN_BUTTON");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP0, EVENTS.DISPLAY_FLIGHTPLAN, false);

                // define a data structure
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// Entries of a definition are marshalled in the order they are added, so every
				// entry from TITLE down to SIMULATION RATE must match acPositionStruct field for
				// field in order and size. Inserting or moving a line here without the same change
				// in the struct shifts all later fields.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GPS WP NEXT ID", null, SIMCONNECT_DATATYPE.STRING8, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// A Bool requested as INT64 arrives as an 8-byte integer, 0 or 1, so the matching
				// struct field must be a 64-bit integer and not a bool.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "IS USER SIM", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Latitude, longitude and altitude arrive as doubles in degrees and feet.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "PLANE ALT ABOVE GROUND", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The unit argument decides the conversion, so although the variable names say
                // degrees these three arrive in radians; a pitch of 90 degrees arrives as about
                // 1.5708.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "PLANE PITCH DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "PLANE BANK DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// Static aircraft values such as wing span and CG height arrive in the same reply
				// as the moving values.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "WING SPAN", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "STATIC CG TO GROUND", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "STATIC PITCH", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "ESTIMATED CRUISE SPEED", "Knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "BRAKE PARKING INDICATOR", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "PAYLOAD STATION COUNT", "Number", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The number after the colon selects an indexed instance of the variable, so this
                // requests sling points 1 through 4 as four separate fields.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "SLING OBJECT ATTACHED:1", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "SLING OBJECT ATTACHED:2", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "SLING OBJECT ATTACHED:3", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "SLING OBJECT ATTACHED:4", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GPS WP CROSS TRK", "Meters", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // ZULU TIME is an INT32, a 4-byte field in the middle of 8-byte fields, so the
                // struct must use a 32-bit integer here; 13:30:00 Zulu arrives as 48600 seconds.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "ZULU TIME", "seconds", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// Velocities arrive in feet per second as doubles.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "VELOCITY WORLD Y", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "VELOCITY BODY X", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "VELOCITY BODY Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// All weights arrive in pounds as doubles.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "FUEL TOTAL QUANTITY WEIGHT", "Pounds", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "TOTAL WEIGHT", "Pounds", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "EMPTY WEIGHT", "Pounds", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// Wind speed arrives in knots and direction in degrees.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT WIND VELOCITY", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT WIND DIRECTION", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT TEMPERATURE", "celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// The precipitation state is requested as a Mask into an 8-byte integer.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT PRECIP STATE", "Mask", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT PRECIP RATE", "Enum", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT VISIBILITY", "meters", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// Pressure arrives in millibars.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "BAROMETER PRESSURE", "Millibars", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// Throttle, mixture and combustion values for engines 1 through 4 are requested as
				// percent into 64-bit integers, so any fractional part of a percentage is not
				// kept. This block of twelve matches ENG_COMBUSTION below entry for entry.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// GENERAL ENG COMBUSTION:1 through :4 close the twelve engine entries.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG COMBUSTION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG COMBUSTION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG COMBUSTION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG COMBUSTION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// The engine count and engine type close out the per-aircraft static values.
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "NUMBER OF ENGINES", "Number", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "ENGINE TYPE", "Enum", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "SIMULATION RATE", "Number", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// register the data structure
                simconnect.RegisterDataDefineStruct<acPositionStruct>(DEFINITIONS.AC_POSITIONSTRUCT);

                // The AI definition has its own field order, with heading before pitch and bank
                // where AC_POSITIONSTRUCT has pitch, bank, heading, so acPositionStruct and
                // aiPositionStruct are not interchangeable even where the names match.
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "AI TRAFFIC STATE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The four ATC strings and the flight number below are STRING64, so their struct
                // fields are fixed 64-character strings, unlike the 256-character TITLE.
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "ATC AIRLINE", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "ATC MODEL", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "ATC ID", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "ATC TYPE", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "ATC FLIGHT NUMBER", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // IS USER SIM is included so a reply for the user aircraft can be told apart from
                // AI traffic in the same data.
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "IS USER SIM", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Heading comes before pitch and bank here; this order must be kept in
                // aiPositionStruct.
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "PLANE PITCH DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "PLANE BANK DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // STATIC CG TO GROUND comes before WING SPAN here, the reverse of
                // AC_POSITIONSTRUCT.
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "STATIC CG TO GROUND", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "WING SPAN", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// The engine count and type fields end the AI definition.
				simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "NUMBER OF ENGINES", "Number", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.AI_POSITIONSTRUCT, "ENGINE TYPE", "Enum", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<aiPositionStruct>(DEFINITIONS.AI_POSITIONSTRUCT);

				// A one-field definition, so objectDataStruct carries only the CG height in feet.
				simconnect.AddToDataDefinition(DEFINITIONS.OBJECT_DATA_STRUCT, "STATIC CG TO GROUND", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<objectDataStruct>(DEFINITIONS.OBJECT_DATA_STRUCT);

				// A single 8-byte Bool telling whether an object is attached to a sling.
				simconnect.AddToDataDefinition(DEFINITIONS.SLUNG_DATA_STRUCT, "IS ATTACHED TO SLING", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.RegisterDataDefineStruct<slungDataStruct>(DEFINITIONS.SLUNG_DATA_STRUCT);


				// set position data structure
				simconnect.AddToDataDefinition(DEFINITIONS.SET_POSITIONSTRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// Longitude in degrees, the second field of setPositionStruct.
				simconnect.AddToDataDefinition(DEFINITIONS.SET_POSITIONSTRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.SET_POSITIONSTRUCT, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.SET_POSITIONSTRUCT, "PLANE PITCH DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.SET_POSITIONSTRUCT, "PLANE BANK DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.SET_POSITIONSTRUCT, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// VELOCITY BODY Z ends setPositionStruct; it is the only velocity in this
				// definition.
				simconnect.AddToDataDefinition(DEFINITIONS.SET_POSITIONSTRUCT, "VELOCITY BODY Z", "Feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.RegisterDataDefineStruct<setPositionStruct>(DEFINITIONS.SET_POSITIONSTRUCT);

				// set engine data structure
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// GENERAL ENG COMBUSTION:1 through :4 close the twelve entries of
				// setCombustionStruct.
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG COMBUSTION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG COMBUSTION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG COMBUSTION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG COMBUSTION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.RegisterDataDefineStruct<setCombustionStruct>(DEFINITIONS.ENG_COMBUSTION);

				// set control surfaces structure
				simconnect.AddToDataDefinition(DEFINITIONS.CONTROL_SURFACES, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// setElevatorStruct holds one double, the elevator position.
				simconnect.RegisterDataDefineStruct<setElevatorStruct>(DEFINITIONS.CONTROL_SURFACES);

				// delayedMove data structure
				simconnect.AddToDataDefinition(DEFINITIONS.MOVE_STRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// moveStruct carries only longitude, latitude and heading, in the order of this
				// definition.
				simconnect.AddToDataDefinition(DEFINITIONS.MOVE_STRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// Heading is in radians, as in the other position definitions.
				simconnect.AddToDataDefinition(DEFINITIONS.MOVE_STRUCT, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.RegisterDataDefineStruct<moveStruct>(DEFINITIONS.MOVE_STRUCT);

				// Each of these three definitions holds one STRING256 entry, which is why one
				// StringStruct type is registered for all three further down.
				simconnect.AddToDataDefinition(DEFINITIONS.FLIGHT_NUMBER, "ATC FLIGHT NUMBER", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// ATC ID is defined here as STRING256, while AI_POSITIONSTRUCT reads the same
				// variable as STRING64.
				simconnect.AddToDataDefinition(DEFINITIONS.ATC_ID, "ATC ID", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// ATC AIRLINE is also STRING256 here.
				simconnect.AddToDataDefinition(DEFINITIONS.AIRLINE, "ATC AIRLINE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);

				// Seven INT32 entries, so timeStruct must have seven 32-bit integer fields in this
				// order: Zulu seconds, Zulu day of year, Zulu year, time zone offset in seconds,
				// then local seconds, day of year and year.
				simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "ZULU TIME", "seconds", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "ZULU DAY OF YEAR", "Number", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "ZULU YEAR", "Number", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// TIME ZONE OFFSET is also in seconds, like the two time-of-day entries.
				simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "TIME ZONE OFFSET", "seconds", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "LOCAL TIME", "seconds", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "LOCAL DAY OF YEAR", "Number", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "LOCAL YEAR", "Number", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);

				// timeStruct is bound only after all seven TIMEDATA entries have been added.
				simconnect.RegisterDataDefineStruct<timeStruct>(DEFINITIONS.TIMEDATA);

				// Exit indices here start at 0, unlike the sling and engine variables above, which
				// start at 1.
				simconnect.AddToDataDefinition(DEFINITIONS.EXITSTRUCT, "EXIT OPEN:0", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.EXITSTRUCT, "EXIT OPEN:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.EXITSTRUCT, "EXIT OPEN:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.EXITSTRUCT, "EXIT OPEN:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// exitStruct therefore holds four doubles, exits 0 to 3, each in percent.
				simconnect.RegisterDataDefineStruct<exitStruct>(DEFINITIONS.EXITSTRUCT);

				// Three 64-bit integer fields: combustion of engine 1, flaps handle index and gear
				// handle position as 0 or 1.
				simconnect.AddToDataDefinition(DEFINITIONS.INIT_OBJECT, "GENERAL ENG COMBUSTION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.INIT_OBJECT, "FLAPS HANDLE INDEX", "Number", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.AddToDataDefinition(DEFINITIONS.INIT_OBJECT, "GEAR HANDLE POSITION", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				// initObjectStruct must list those three fields in the same order.
				simconnect.RegisterDataDefineStruct<initObjectStruct>(DEFINITIONS.INIT_OBJECT);

			
				// The three string definitions share StringStruct because each has the same single
				// STRING256 layout; reply handlers tell them apart by the definition or request
				// id, not by the struct type.
				simconnect.RegisterDataDefineStruct<StringStruct>(DEFINITIONS.FLIGHT_NUMBER);
				simconnect.RegisterDataDefineStruct<StringStruct>(DEFINITIONS.ATC_ID);
				simconnect.RegisterDataDefineStruct<StringStruct>(DEFINITIONS.AIRLINE);

				// A single altitude in feet, read into altitudeStruct.
				simconnect.AddToDataDefinition(DEFINITIONS.OBJECT_ALT_DATA, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
				simconnect.RegisterDataDefineStruct<altitudeStruct>(DEFINITIONS.OBJECT_ALT_DATA);

				// Payload stuff
				simconnect.RegisterDataDefineStruct<variablePayloadNameDataStruct>(DEFINITIONS.PAYLOAD_NAME_DATA);
				// No entries are added to these two payload definitions in this method; these
				// calls only bind their struct types to the ids.
				simconnect.RegisterDataDefineStruct<variablePayloadWeightDataStruct>(DEFINITIONS.PAYLOAD_WEIGHT_DATA);

				// Datastruct for waypoint list
				simconnect.AddToDataDefinition(DEFINITIONS.OBJECT_WAYPOINTS, "AI WAYPOINT LIST", "number", SIMCONNECT_DATATYPE.WAYPOINT, 0.0f, SimConnect.SIMCONNECT_UNUSED);

				// handle data responses
				simconnect.OnRecvSimobjectData += new SimConnect.RecvSimobjectDataEventHandler(simconnect_OnRecvSimobjectData);


                // Asks once for the flight plan state. The reply reaches the system state handler
                // attached above, tagged with DATA_REQUESTS.FLIGHTPLAN_ACTIVE, so the program
                // knows the state without waiting for the activation events.
                simconnect.RequestSystemState(DATA_REQUESTS.FLIGHTPLAN_ACTIVE, "FlightPlan");

				// Runs last, after every event and definition is in place, and inside the same
				// try, so a COMException from it is logged like the others.
				CreateSimMenu();
			}
			catch (COMException ex)
			{
				// Only the message is logged and the method returns normally; registrations made
				// before the failing call stay in effect and all later ones are skipped.
				// Exceptions other than COMException are not caught here.
				profile.logIt(ex.Message);
			}
        }
    }
}
