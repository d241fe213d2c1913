// Stand-in for the simulator's managed SimConnect assembly (LockheedMartin.Prepar3D.SimConnect.dll).
// This is NOT the real assembly: it holds only the enums, receive classes and data structs the program
// uses, with the values of the real API, so the program can run without the simulator.
using System;
using System.Runtime.InteropServices;

namespace LockheedMartin.Prepar3D.SimConnect
{
    public enum SIMCONNECT_DATATYPE
    {
        INVALID = 0,
        INT32,
        INT64,
        FLOAT32,
        FLOAT64,
        STRING8,
        STRING32,
        STRING64,
        STRING128,
        STRING256,
        STRING260,
        STRINGV,
        INITPOSITION,
        MARKERSTATE,
        WAYPOINT,
        LATLONALT,
        XYZ
    }

    public enum SIMCONNECT_PERIOD
    {
        NEVER = 0,
        ONCE,
        VISUAL_FRAME,
        SIM_FRAME,
        SECOND
    }

    [Flags]
    public enum SIMCONNECT_DATA_REQUEST_FLAG
    {
        DEFAULT = 0,
        CHANGED = 1,
        TAGGED = 2
    }

    [Flags]
    public enum SIMCONNECT_DATA_SET_FLAG
    {
        DEFAULT = 0,
        TAGGED = 1
    }

    [Flags]
    public enum SIMCONNECT_EVENT_FLAG
    {
        DEFAULT = 0,
        FAST_REPEAT_TIMER = 1,
        SLOW_REPEAT_TIMER = 2,
        GROUPID_IS_PRIORITY = 0x10
    }

    [Flags]
    public enum SIMCONNECT_WAYPOINT_FLAGS
    {
        NONE = 0,
        SPEED_REQUESTED = 0x4,
        THROTTLE_REQUESTED = 0x8,
        COMPUTE_VERTICAL_SPEED = 0x10,
        ALTITUDE_IS_AGL = 0x20,
        ON_GROUND = 0x100000,
        REVERSE = 0x200000,
        WRAP_TO_FIRST = 0x400000
    }

    public enum SIMCONNECT_TEXT_TYPE
    {
        SCROLL_BLACK = 0,
        SCROLL_WHITE,
        SCROLL_RED,
        SCROLL_GREEN,
        SCROLL_BLUE,
        SCROLL_YELLOW,
        SCROLL_MAGENTA,
        SCROLL_CYAN,
        PRINT_BLACK = 0x100,
        PRINT_WHITE,
        PRINT_RED,
        PRINT_GREEN,
        PRINT_BLUE,
        PRINT_YELLOW,
        PRINT_MAGENTA,
        PRINT_CYAN,
        MENU = 0x200
    }

    /// <summary>
    /// dwData of the event sent back for a Text(MENU) selection: MENU_SELECT_1 is the first entry
    /// after the title and prompt.
    /// </summary>
    public enum SIMCONNECT_TEXT_RESULT
    {
        MENU_SELECT_1 = 0,
        MENU_SELECT_2,
        MENU_SELECT_3,
        MENU_SELECT_4,
        MENU_SELECT_5,
        MENU_SELECT_6,
        MENU_SELECT_7,
        MENU_SELECT_8,
        MENU_SELECT_9,
        MENU_SELECT_10,
        DISPLAYED = 0x10000,
        QUEUED,
        REMOVED,
        REPLACED,
        TIMEOUT
    }

    public enum SIMCONNECT_SIMOBJECT_TYPE
    {
        USER = 0,
        ALL,
        AIRCRAFT,
        HELICOPTER,
        BOAT,
        GROUND
    }

    /// <summary>
    /// The exception codes this stand-in sends in SIMCONNECT_RECV_EXCEPTION.dwException.
    /// </summary>
    public enum SIMCONNECT_EXCEPTION
    {
        /// <summary>
        /// Only three codes are named here, while the real SimConnect enum also names NONE as 0 and
        /// every code up to CREATE_OBJECT_FAILED; another code cast to this type has no name.
        /// </summary>
        ERROR = 1,
        UNRECOGNIZED_ID = 3,
        CREATE_OBJECT_FAILED = 22
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMCONNECT_DATA_INITPOSITION
    {
        public double Latitude;
        public double Longitude;
        public double Altitude;
        public double Pitch;
        public double Bank;
        public double Heading;
        public uint OnGround;
        public uint Airspeed;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMCONNECT_DATA_WAYPOINT
    {
        public double Latitude;
        public double Longitude;
        public double Altitude;
        public uint Flags;
        public double ktsSpeed;
        public double percentThrottle;
    }

    public class SIMCONNECT_RECV
    {
        public uint dwSize;
        public uint dwVersion;
        public uint dwID;
    }

    public class SIMCONNECT_RECV_OPEN : SIMCONNECT_RECV
    {
        public string szApplicationName;
        public uint dwApplicationVersionMajor;
        public uint dwApplicationVersionMinor;
        public uint dwApplicationBuildMajor;
        public uint dwApplicationBuildMinor;
        public uint dwSimConnectVersionMajor;
        public uint dwSimConnectVersionMinor;
        public uint dwSimConnectBuildMajor;
        public uint dwSimConnectBuildMinor;
        public uint dwReserved1;
        public uint dwReserved2;
    }

    public class SIMCONNECT_RECV_EXCEPTION : SIMCONNECT_RECV
    {
        public uint dwException;
        public uint dwSendID;
        public uint dwIndex;
    }

    public class SIMCONNECT_RECV_EVENT : SIMCONNECT_RECV
    {
        public uint uGroupID;
        public uint uEventID;
        public uint dwData;
    }

    public class SIMCONNECT_RECV_EVENT_FILENAME : SIMCONNECT_RECV_EVENT
    {
        public string szFileName;
        public uint dwFlags;
    }

    public class SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE : SIMCONNECT_RECV_EVENT
    {
        public SIMCONNECT_SIMOBJECT_TYPE eObjType;
    }

    public class SIMCONNECT_RECV_SIMOBJECT_DATA : SIMCONNECT_RECV
    {
        public uint dwRequestID;
        public uint dwObjectID;
        public uint dwDefineID;
        public uint dwFlags;
        public uint dwentrynumber;
        public uint dwoutof;
        public uint dwDefineCount;
        /// <summary>
        /// One element: the struct registered for the definition, filled from the reply bytes.
        /// </summary>
        public object[] dwData;
    }

    public class SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE : SIMCONNECT_RECV_SIMOBJECT_DATA
    {
    }

    public class SIMCONNECT_RECV_CLIENT_DATA : SIMCONNECT_RECV_SIMOBJECT_DATA
    {
    }

    public class SIMCONNECT_RECV_SYSTEM_STATE : SIMCONNECT_RECV
    {
        public uint dwRequestID;
        public uint dwInteger;
        public float fFloat;
        public string szString;
    }

    public class SIMCONNECT_RECV_ASSIGNED_OBJECT_ID : SIMCONNECT_RECV
    {
        public uint dwRequestID;
        public uint dwObjectID;
    }

    public class SIMCONNECT_RECV_PLAYBACK_STATE_CHANGED : SIMCONNECT_RECV
    {
        public int hasPlaybackStarted;
    }
}
