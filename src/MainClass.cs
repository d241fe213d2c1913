/*
 * Defines the fixed binary layouts and numeric ids that the MainDialog form uses to exchange data
 * with the simulator connection, plus the Parameters settings object and its default values. Every
 * struct marked with StructLayout is sequential with Pack = 1 and uses fixed-size ANSI strings, so
 * it maps byte for byte onto a flat block of values, and its field order, not its field names,
 * decides which value lands in which field. The enums supply request, definition, notification
 * group, event, input and menu ids, and several of them reserve numeric ranges between a base and
 * an end member. Parameters exposes the user settings as public properties, and both its
 * constructor and ResetDefaults assign defaults, though not to the same set of properties and not
 * always with the same values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using System.Media;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Data.SQLite;
using WhereAreMyAircraft.Database;
using System.Xml.Serialization;
using System.Linq;
using System.Runtime.InteropServices;

namespace WhereAreMyAircraft
{
    public partial class MainDialog : Form
    {
        /// <summary>
        /// Wraps a single 256-character ANSI buffer, so the marshalled size is exactly 256 bytes
        /// and longer strings are cut to fit the buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        private struct StringStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string stringValue;
        }

        /// <summary>
        /// Sequential with Pack = 1, so no padding is inserted and each offset is the sum of the
        /// sizes before it. For example, title takes bytes 0–255, nextWP takes 256–263, isUserSim
        /// starts at 264 and latitude at 272. Adding, removing or reordering a field shifts every
        /// later value, so the order here must match the order of the incoming values exactly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct acPositionStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string nextWP;
            public Int64 isUserSim;
            public Double latitude;
            public Double longitude;
            public Double altitude;
            public Double altAGL;
            public Double pitch;
            public Double bank;
            public Double heading;
            public Double wingspan;
            public Double staticCgToGround;
            public Double staticPitch;
            public Double estimatedCruiseSpeed;
            public Int64 parkingBrake;
            public Int64 onGround;

            /// <summary>
            /// The payload weight and name structs below hold at most 100 stations each.
            /// </summary>
            public Int64 payloadStationCount;

            public Int64 slingObjectOne;
            public Int64 slingObjectTwo;
            public Int64 slingObjectThree;
            public Int64 slingObjectFour;
            public Double crossTrackDist;
 
            /// <summary>
            /// This is the only 4-byte field among 8-byte ones. Tracing the offsets from the start
            /// gives time at byte 424, and because Pack = 1 adds no padding, verticalSpeed follows
            /// at 428 rather than 432.
            /// </summary>
            public Int32 time;
            public Double verticalSpeed;
            public Double lateralSpeed;
            public Double longinalSpeed;

            public Double fuelTotalWeight;
            public Double acTotalWeight;
            public Double acEmptyWeight;

            public Double ambientWindVelocity;
            public Double ambientWindDirection;
            public Double ambientTemperature;
            public Int64 ambientPrecipState;
            public Int64 ambientPrecipRate;
            public Double ambientVisibility;
            public Double barometricPressure;

            public Double elevatorPosition;

            /// <summary>
            /// These twelve Int64 values appear in the same order and with the same names as in
            /// setCombustionStruct, so that struct can be filled field by field from this one.
            /// </summary>
            public Int64 throttle_1;
            public Int64 throttle_2;
            public Int64 throttle_3;
            public Int64 throttle_4;
            public Int64 mixture_1;
            public Int64 mixture_2;
            public Int64 mixture_3;
            public Int64 mixture_4;
            public Int64 combustion_1;
            public Int64 combustion_2;
            public Int64 combustion_3;
            public Int64 combustion_4;

            public Int64 numberOfEngines;
            public Int64 engineType;
            public Int64 simulationRate;
        }

        /// <summary>
        /// The seven fixed strings take 256 + 256 + 5 × 64 = 832 bytes, so isUserSim starts at byte
        /// 832 and latitude at 840. As with acPositionStruct, the field order defines the layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct aiPositionStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string trafficState;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcAirline;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcModel;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string flightNumber;
            public Int64 isUserSim;
            public Double latitude;
            public Double longitude;
            public Double altitude;
            public Double heading;
            public Double pitch;
            public Double bank;
            public Double staticCgToGnd;
            public Double wingspan;
            public Int64 numberOfEngines;
            public Int64 engineType;
        };

        /// <summary>
        /// Four doubles at offsets 0, 8, 16 and 24, for 32 bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct exitStruct
        {
            public double  exitOpen_0;
            public double  exitOpen_1;
            public double  exitOpen_2;
            public double  exitOpen_3;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct menuStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string text;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct altitudeStruct
        {
            public double  altitude;
        }

        /// <summary>
        /// Three doubles (latitude, longitude, heading), for 24 bytes with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct moveStruct
        {
            public double latitude;
            public double longitude;
            public double heading;
        }

        /// <summary>
        /// Seven doubles in a fixed order, for 56 bytes in total. Any value placed in the wrong
        /// slot is read as a different quantity.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct setPositionStruct
        {
            public double latitude;
            public double longitude;
            public double altitude;
            public double pitch;
            public double bank;
            public double heading;
            public double speed;
        }

        /// <summary>
        /// Seven Int32 values, for 28 bytes in total: three UTC-side values, one offset, then three
        /// local-side values, in that order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct timeStruct
        {
            public Int32 time;
            public Int32 dayOfYear;
            public Int32 year;
            public Int32 offset;
            public Int32 localTime;
            public Int32 localDayOfYear;
            public Int32 localYear;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct objectDataStruct
        {
            public double staticCgToGround;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct slungDataStruct
        {
            public Int64 isAttachedToSling;
        }

        /// <summary>
        /// Three Int64 values, for 24 bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct initObjectStruct
        {
            public Int64 combustion;
            public Int64 flapsHandlePosition;
            public Int64 gearHandlePosition;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct setCombustionStruct
        {
            public Int64 throttle_1;
            public Int64 throttle_2;
            public Int64 throttle_3;
            public Int64 throttle_4;
            public Int64 mixture_1;
            public Int64 mixture_2;
            public Int64 mixture_3;
            public Int64 mixture_4;
            public Int64 combustion_1;
            public Int64 combustion_2;
            public Int64 combustion_3;
            public Int64 combustion_4;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct setElevatorStruct
        {
            public Double elevatorPosition;
        }

        /// <summary>
        /// Members without an explicit value count up from NO_REQUEST = 0, so JUMP_TIMER_LOOP is
        /// 32. A member added before REQUEST_AI_BASE continues that count and must stay below 1500
        /// so it does not fall inside the reserved ranges.
        /// </summary>
        public enum DATA_REQUESTS
        {
            NO_REQUEST = 0,
            INITIALIZE_LOOP,
            USER_DATA_LOOP,
            GET_USER_AC_DATA,
            MOVEMENT_DATA_LOOP,
            GE_ONE_SECOND_LOOP,
            GET_AI_POSITION_DATA,
            GET_MOVE_FINISHED,
            GET_SAVE_FINISHED,
            GET_SAVE_FOR_LOAD_FINISHED,
            GET_OBJECT_DATA,
            GET_SLUNG_DATA,
            SET_FLIGHT_NUMBER,
            SET_ATC_ID,
            SET_AIRLINE,
            ADJUST_MODEL_ALT,
            SYSTEM_STATE,
            AIRCRAFT_STATE,
            FLIGHTPLAN_ACTIVE,
            REQUEST_OBJECT_POSITION,
            REQUEST_TIME,
            REQUEST_EXIT_CLOSE,
            REQUEST_EXIT_OPEN,
            REQUEST_FLIGHT_PLAN,
            GENERIC_REMOVE,
            REQUEST_NEXT_PAGE,
            REQUEST_AI_CREATE,
            SEND_FPLAN,
            INITIALZIE_OBJECT,
            GET_PAYLOAD_NAMES,
            GET_PAYLOAD_WEIGHTS,
            PREPARE_JUMP_TIMER,
            JUMP_TIMER_LOOP,
            /// <summary>
            /// REQUEST_AI_BASE to REQUEST_AI_END spans 500 ids (1500–1999), and REQUEST_OBJECT_BASE
            /// to REQUEST_OBJECT_END spans 1000 ids (3000–3999). For example, offset 7 from
            /// REQUEST_AI_BASE is 1507.
            /// </summary>
            REQUEST_AI_BASE = 1500,
            REQUEST_AI_END = 1999,
            REQUEST_OBJECT_BASE = 3000,
            REQUEST_OBJECT_END = 3999,
        }
        private enum SAVE_TYPE
        {
            FINAL_SAVE = 0,
            SAVE_TO_LOAD,
        }
        private enum NOTIFICATION_GROUPS
        {
            GROUP0 = 0,
            GROUP1,
            GROUP2,
            MENU_GROUP
        }

        /// <summary>
        /// Implicit values run from 0 for AC_POSITIONSTRUCT to 17 for OBJECT_ALT_DATA, and each
        /// name has its own id.
        /// </summary>
        private enum DEFINITIONS
        {
            AC_POSITIONSTRUCT = 0,
            AI_POSITIONSTRUCT,
            SET_POSITIONSTRUCT,
            MOVE_STRUCT,
            FLIGHT_NUMBER,
            ATC_ID,
            AIRLINE,
            TIMEDATA,
            EXITSTRUCT,
            OBJECT_DATA_STRUCT,
            SLUNG_DATA_STRUCT,
            OBJECT_WAYPOINTS,
            INIT_OBJECT,
            ENG_COMBUSTION,
            CONTROL_SURFACES,
            PAYLOAD_WEIGHT_DATA,
            PAYLOAD_NAME_DATA,
            OBJECT_ALT_DATA,
        }

        /// <summary>
        /// Implicit values run from 0 for PAUSE to 44 for DISPLAY_FLIGHTPLAN. They do not overlap
        /// MENU_EVENTS (200–212 and 1000–2999) or INPUT_EVENTS (300–324), so a numeric id belongs
        /// to at most one of these enums.
        /// </summary>
        public enum EVENTS
        {
            PAUSE = 0,
            PAUSE_ON,
            AIRCRAFT_LOADED,
            FLIGHT_LOADED,
            FLIGHT_SAVED,
            CRASHED,
            PLAYBACK_STATE,
            OBJECT_ADDED,
            OBJECT_REMOVED,
            ZULU_YEAR_SET,
            ZULU_DAY_SET,
            ZULU_HOURS_SET,
            ZULU_MINUTES_SET,
            TRIGGER_SAVE,
            TRIGGER_FLYNOW,
            TRIGGER_DEFAULT,
            TOGGLE_AIRCRAFT_EXIT,
            SIM,
            VIEW,
            SIM_START,
            SIM_STOP,
            AXIS_SLEW_ALT_SET,
            ENGINE_STOP,
            MIXTURE_SET,
            ELEVATOR_SET,
            MESSAGE,
            PARKING_BRAKE_SET,
            FREEZE_LATITUDE_LONGITUDE_TOGGLE,
            FREEZE_ALTITUDE_TOGGLE,
            FREEZE_ATTITUDE_TOGGLE,
            SLEW_ON,
            SLEW_OFF,
            SLING_PICKUP_RELEASE,
            DISPLAY_MENU,
            FLIGHTPLAN_ENABLED,
            FLIGHTPLAN_DISABLED,
            SIM_RATE,
            /// <summary>
            /// MINUS is 37 and PLUS is 38.
            /// </summary>
            MINUS,
            PLUS,
            SCREENSHOT,
            DISPLAY_INFO,
            GEAR_DOWN,
            FLAPS_UP,
            SITUATION_RESET,
            DISPLAY_FLIGHTPLAN
        }

        /// <summary>
        /// The system events simconnect_OnRecvEventFilename handles. Each value equals the EVENTS
        /// id the event is subscribed with, so the received event id casts straight to it.
        /// </summary>
        public enum VIEW_EVENTS
        {
            /// <summary>
            /// These members are computed from EVENTS rather than typed as numbers, so they stay in
            /// step if EVENTS members are inserted. Currently they are 2, 3, 4, 34 and 35.
            /// </summary>
            FILE_LOADED = (int)EVENTS.AIRCRAFT_LOADED,
            FLIGHT_LOADED = (int)EVENTS.FLIGHT_LOADED,
            FLIGHT_SAVED = (int)EVENTS.FLIGHT_SAVED,
            FPLN_LOADED = (int)EVENTS.FLIGHTPLAN_ENABLED,
            FPLN_CLEARED = (int)EVENTS.FLIGHTPLAN_DISABLED
        }

        /// <summary>
        /// The values are explicit and leave gaps (301–311 and 316–319), so a new member needs a
        /// value chosen by hand that does not clash with the existing ones.
        /// </summary>
        public enum INPUT_EVENTS
        {
            NOOP = 300,
            CAMERA_MOVE_FORWARD = 312,
            CAMERA_MOVE_BACKWARD = 313,
            CAMERA_MOVE_LEFT = 314,
            CAMERA_MOVE_RIGHT = 315,
            CAMERA_PAN_LEFT = 320,
            CAMERA_PAN_RIGHT = 321,
            SHOW_FAV_MENU = 322,
            TOGGLE_MOVEMENT_MODE = 323,
            UNFREEZE_USER = 324
        }
    
        private enum INPUT_GROUPS
        {
            INPUT_GROUP_0
        }

        /// <summary>
        /// The named items take 200 to 212 by implicit counting. FLY_SAVED_AC_BEGIN to
        /// FLY_SAVED_AC_END reserves 2000 ids, from 1000 to 2999, so the implicit run must stay
        /// below 1000.
        /// </summary>
        public enum MENU_EVENTS
        {
            TOP_MENU = 200,
            FLY_LAST_AC,
            SAVE_NOW,
            CHOOSE_SAVED_POS,
            FLY_LOOKING_AT,
            FLY_DEFAULT,
            PLAYBACK_LANDING,
            STOP_ACCELERATION,
            START_ACCELERATION,
            TOGGLE_AC_MOVEMENT_CTRLS,
            DISPLAY_FLIGHTPLAN,
            ARM_RECORDING,
            STOP_RECORDING,
            FLY_SAVED_AC_BEGIN = 1000,
            FLY_SAVED_AC_END = 2999,
        }

        /// <summary>
        /// With Pack = 1, a 4-byte id followed by an 8-byte weight gives 12 bytes per entry, and
        /// the weight starts at offset 4 rather than 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Ansi)]
        public struct SinglePayloadStationWeight
        {
            public uint id;
            public double weight;
        }

        [StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Ansi)]
        public struct variablePayloadWeightDataStruct
        {
            /// <summary>
            /// ByValArray with SizeConst = 100 marshals exactly 100 entries inline, 1200 bytes in
            /// total. The array assigned here must have 100 elements to match that size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public SinglePayloadStationWeight[] vars; // Weight in LBS
        };

        /// <summary>
        /// Each entry is an id followed by a fixed 256-character name, and 100 such entries are
        /// laid out inline in variablePayloadNameDataStruct.
        /// </summary>
        public struct SinglePayloadStationName
        {
            public uint id;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string name;
        }

        [StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Ansi)]
        public struct variablePayloadNameDataStruct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public SinglePayloadStationName[] vars;
        };
    }

    /// <summary>
    /// Holds the user settings as public get/set properties with a parameterless constructor. Any
    /// code that creates it through that constructor and then sets only some properties leaves the
    /// rest at the constructor defaults.
    /// </summary>
    public class Parameters
    {
        /// <summary>
        /// Neither the constructor nor ResetDefaults sets this, so it starts at 0.
        /// </summary>
        public double configVersion { get; set; }
        public string simObjectsDir { get; set; }
        public string alternateDataBasePath { get; set; }
        public bool autostart { get; set; }
        public bool autominimize { get; set; }
        public bool autosave { get; set; }

        public bool autoSaveFlight { get; set; }
        public int autoSaveFlightInterval { get; set; }
        
        public bool autowarp { get; set; }
        public bool autoscan { get; set; }
        public bool dataBaseReadOnly { get; set; }
        public bool instaswitch { get; set; }
        public bool timeMachine { get; set; }
        public bool changeTime { get; set; }
        public bool logFlights { get; set; }
        public double minDuration { get; set; }
        public double landingAlt { get; set; }
        public bool logRoutes { get; set; }
        public double waypointSeconds { get; set; }
        public int lbeSizeForm { get; set; }
        public int lbeSizePanel { get; set; }
        public int lbeSizeDGV { get; set; }
        public int sppSizeForm { get; set; }
        public int sppSizePanel { get; set; }
        public int sppSizeDGV { get; set; }
        public bool geRouteColorRandom { get; set; }
        public bool geRouteExtrude { get; set; }
        public double geFollowAltitude { get; set; }
        public bool geUseAircraft3DModels { get; set; }
        public bool geShowAircraftLabels { get; set; }
        public double geAircraftModelSize { get; set; }
        public bool useGateDescriptions { get; set; }
        public bool useUserDescriptions { get; set; }
        public bool zuluTime { get; set; }
        public bool sortalpha { get; set; }
        public bool asObjects { get; set; }
        public bool saveAvatarPos { get; set; }
        public bool allowDuplicates { get; set; }
        public bool showDuplicates { get; set; }
        public int selectedGeIcon { get; set; }
        public bool geFollowMe { get; set; }
        public string geExportPath { get; set; }
        /// <summary>
        /// Colours are stored as "#RRGGBB" hexadecimal strings.
        /// </summary>
        public string geLabelColor { get; set; }
        public string geRouteLineColor { get; set; }
        public string geRoutePolyColor { get; set; }
        public string defaultReplacement { get; set; }
        public bool recordLandings { get; set; }
        public bool armManually { get; set; }
        public bool cropScreenshots { get; set; }
        public bool keepOriginalScreenshots { get; set; }
        public double recordingTime { get; set; }
        public double maxAcceleration { get; set; }
        public double waypointDistanceTo { get; set; }
        public double waypointDistanceFrom { get; set; }
        public double autostartDistanceDeparture { get; set; } // aircraft must be within this distance (NM) to trigger auto-acceleration
        public double autostartDistanceArrival { get; set; } // aircraft must be within this distance (NM) to trigger auto-acceleration
        public bool showAccelerationNotice { get; set; }
        public double crossTrackDistance { get; set; } // distance(km)
        public double crossTrackDistanceMin { get; set; } // distance(km) aircraft stays in crosstrack mode for a min period
        public bool monitorCrossTrack { get; set; }
        public double pauseDistance { get; set; } // distance(NM) user must be away from object to say they are paused
        public bool autoPause { get; set; }
        /// <summary>
        /// The From/To pairs are ranges, and their defaults keep From below To: 30–90 for time,
        /// 100–300 for distance and 0–20000 for runway length.
        /// </summary>
        public double dTimeFrom { get; set; }
        public double dTimeTo { get; set; }
        public double dDistanceFrom { get; set; }
        public double dDistanceTo { get; set; }
        public double dRwLenFrom { get; set; }
        public double dRwLenTo { get; set; }
        public bool addonDestinationsOnly { get; set; }
        public bool disableSpeedCheck { get; set; }
        public bool preventEngineShutdown { get; set; } // prevent any AI activity from shutting down engines
        public string geLivePath { get; set; }
        public string geRemotePath { get; set; }
        public int geLiveInterval { get; set; }
        public bool geAutoStart { get; set; }
        public bool geIsNetworked { get; set; }
        /// <summary>
        /// Neither the constructor nor ResetDefaults assigns this list, so it is null until it is
        /// set.
        /// </summary>
        public List<Database.SimObjectWeight> simoDefs { get; set; }

        /// <summary>
        /// Assigns a starting value to most properties. configVersion, changeTime,
        /// keepOriginalScreenshots, addonDestinationsOnly and simoDefs are left at 0, false, false,
        /// false and null.
        /// </summary>
        public Parameters()
        {
            dataBaseReadOnly = false;
            logFlights = true;
            preventEngineShutdown = true;
            recordLandings = false;
            armManually = false;
            useGateDescriptions = false;
            autostart = false;
            autominimize = false;
            autosave = false;
            autowarp = false;
            autoscan = true;
            instaswitch = false;
            sortalpha = false;
            asObjects = true;
            allowDuplicates = false;
            showDuplicates = false;
            simObjectsDir = "";
            selectedGeIcon = 2;
            geFollowMe = true;
            geExportPath = "";
            alternateDataBasePath = "";
            geLabelColor = "#FF5A00";
            geRouteLineColor = "#FFFF00";
            geRoutePolyColor = "#00FF00";
            geRemotePath = "";
            geLivePath = "";
            geLiveInterval = 2;
            geAutoStart = true;
            geIsNetworked = false;
            geFollowAltitude = 500;
            saveAvatarPos = false;
            zuluTime = false;
            defaultReplacement = "Piper Cub";
            minDuration = 5;
            logRoutes = true;
            // The float literal 10f widens to the double 10.0 exactly.
            waypointSeconds = 10f;
            lbeSizeForm = 483;
            lbeSizePanel = 448;
            lbeSizeDGV = 215;
            sppSizeForm = 463;
            sppSizePanel = 428;
            sppSizeDGV = 351;
            geRouteColorRandom = true;
            geRouteExtrude = true;
            useUserDescriptions = false;
            landingAlt = 500;
            recordingTime = 20;
            timeMachine = false;
            maxAcceleration = 4;
            waypointDistanceTo = 5;
            waypointDistanceFrom = 5;
            autostartDistanceDeparture = 20;
            autostartDistanceArrival = 20;
            showAccelerationNotice = true;
            crossTrackDistance = 300;
            crossTrackDistanceMin = 50;
            monitorCrossTrack = false;
            cropScreenshots = false;
            autoSaveFlight = false;
            autoSaveFlightInterval = 15;
            dTimeFrom = 30;
            dTimeTo = 90;
            dDistanceFrom = 100;
            dDistanceTo = 300;
            dRwLenFrom = 0;
            dRwLenTo = 20000;
            autoPause = false;
            pauseDistance = 90;
            disableSpeedCheck = false;
            geUseAircraft3DModels = true;
            geAircraftModelSize = 1;
            geShowAircraftLabels = true;
        }

        /// <summary>
        /// Restores most settings to default values. It leaves untouched configVersion, autoscan,
        /// instaswitch, changeTime, keepOriginalScreenshots, dRwLenFrom, dRwLenTo,
        /// addonDestinationsOnly, disableSpeedCheck, simoDefs and every
        /// geLive/geRemote/geAutoStart/geIsNetworked setting, so these keep their current values
        /// after a reset.
        /// </summary>
        public void ResetDefaults()
        {
            dataBaseReadOnly = false;
            logFlights = true;
            useGateDescriptions = false;
            recordLandings = false;
            armManually = false;
            autostart = false;
            // Unlike the constructor, this turns autosave, autowarp and sortalpha on, so a reset
            // object differs from a freshly constructed one in these three flags.
            autosave = true;
            autominimize = false;
            autowarp = true;
            sortalpha = true;
            asObjects = true;
            allowDuplicates = false;
            showDuplicates = false;
            simObjectsDir = "";
            selectedGeIcon = 2;
            geFollowMe = true;
            geExportPath = "";
            alternateDataBasePath = "";
            geLabelColor = "#FF5A00";
            geRouteLineColor = "#FFFF00";
            geRoutePolyColor = "#00FF00";
            geFollowAltitude = 500;
            saveAvatarPos = false;
            zuluTime = false;
            defaultReplacement = "Piper Cub";
            minDuration = 5;
            logRoutes = true;
            waypointSeconds = 10f;
            lbeSizeForm = 483;
            lbeSizePanel = 448;
            lbeSizeDGV = 215;
            sppSizeForm = 463;
            sppSizePanel = 428;
            sppSizeDGV = 351;
            geRouteColorRandom = true;
            geRouteExtrude = true;
            useUserDescriptions = false;
            landingAlt = 500;
            recordingTime = 20;
            timeMachine = false;
            maxAcceleration = 4;
            waypointDistanceTo = 5;
            waypointDistanceFrom = 5;
            autostartDistanceDeparture = 20;
            autostartDistanceArrival = 20;
            showAccelerationNotice = true;
            // Reset uses 1000 and 300 km here, while the constructor uses 300 and 50 km.
            crossTrackDistance = 1000;
            crossTrackDistanceMin = 300;
            monitorCrossTrack = false;
            autoSaveFlight = false;
            autoSaveFlightInterval = 15;
            cropScreenshots = false;
            dTimeFrom = 30;
            dTimeTo = 90;
            dDistanceFrom = 100;
            dDistanceTo = 300;
            autoPause = false;
            pauseDistance = 90;
            preventEngineShutdown = true;
            geUseAircraft3DModels = true;
            geAircraftModelSize = 1;
            geShowAircraftLabels = true;
        }
    }
}
