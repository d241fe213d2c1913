// Stand-in for the simulator's managed SimConnect assembly (LockheedMartin.Prepar3D.SimConnect.dll).
// This is NOT the real assembly: it offers the members the program calls and answers them from a small
// simulated world (SimWorld.cs), so the program runs without the simulator. Replies are queued and the
// program's window gets the user message on its UI thread, so its DefWndProc calls ReceiveMessage.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace LockheedMartin.Prepar3D.SimConnect
{
    public class SimConnect : IDisposable
    {
        public const uint SIMCONNECT_OBJECT_ID_USER = 0;
        public const uint SIMCONNECT_UNUSED = 0xFFFFFFFF;
        public const uint SIMCONNECT_GROUP_PRIORITY_HIGHEST_MASKABLE = 10000000;

        public delegate void RecvOpenEventHandler(SimConnect sender, SIMCONNECT_RECV_OPEN data);
        public delegate void RecvQuitEventHandler(SimConnect sender, SIMCONNECT_RECV data);
        public delegate void RecvSystemStateEventHandler(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE data);
        public delegate void RecvAssignedObjectIdEventHandler(SimConnect sender, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID data);
        public delegate void RecvExceptionEventHandler(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data);
        public delegate void RecvEventObjectAddremoveEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE data);
        public delegate void RecvSimobjectDataBytypeEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data);
        public delegate void RecvEventEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT data);
        public delegate void RecvEventFilenameEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME data);
        public delegate void RecvPlaybackStateChangedEventHandler(SimConnect sender, SIMCONNECT_RECV_PLAYBACK_STATE_CHANGED data);
        public delegate void RecvSimobjectDataEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data);

        public event RecvOpenEventHandler OnRecvOpen;
        public event RecvQuitEventHandler OnRecvQuit;
        public event RecvSystemStateEventHandler OnRecvSystemState;
        public event RecvAssignedObjectIdEventHandler OnRecvAssignedObjectId;
        public event RecvExceptionEventHandler OnRecvException;
        public event RecvEventObjectAddremoveEventHandler OnRecvEventObjectAddremove;
        public event RecvSimobjectDataBytypeEventHandler OnRecvSimobjectDataBytype;
        public event RecvEventEventHandler OnRecvEvent;
        public event RecvEventFilenameEventHandler OnRecvEventFilename;
        public event RecvPlaybackStateChangedEventHandler OnRecvPlaybackStateChanged;
        public event RecvSimobjectDataEventHandler OnRecvSimobjectData;

        private class Datum
        {
            public string Name;
            public SIMCONNECT_DATATYPE Type;
            public uint Id;
        }

        private class Request
        {
            public uint RequestId, DefineId, ObjectId;
            public bool Tagged, EveryFrame;
            public double Due;
            public SIMCONNECT_RECV Last;
        }

        internal class MenuItem
        {
            public string Text;
            public uint Id, Data, Parent;
        }

        private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
        private readonly object sync = SimWorld.Sync;
        // The world of StandIn.Reset(), also for a connection that is already open.
        private SimWorld world { get { return SimWorld.Instance; } }
        private readonly Queue<SIMCONNECT_RECV> queue = new Queue<SIMCONNECT_RECV>();
        private readonly IntPtr hWnd;
        private readonly Control window;
        private readonly int userMessage;
        private readonly EventWaitHandle waitHandle;
        private readonly Stopwatch watch = Stopwatch.StartNew();
        private System.Threading.Timer timer;
        private bool posted, closed;
        private uint sendId;
        private DateTime recordingStart;
        private double playbackEnd = -1;
        private readonly Dictionary<uint, List<Datum>> definitions = new Dictionary<uint, List<Datum>>();
        private readonly Dictionary<uint, Type> structs = new Dictionary<uint, Type>();
        private readonly Dictionary<string, Request> periodic = new Dictionary<string, Request>();
        private readonly Dictionary<string, uint> systemEvents = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<uint, string> simEvents = new Dictionary<uint, string>();
        private readonly Dictionary<uint, uint> groups = new Dictionary<uint, uint>();
        private readonly Dictionary<string, uint[]> inputs = new Dictionary<string, uint[]>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<MenuItem> Menu = new List<MenuItem>();
        internal string[] MenuText = new string[0];
        private uint menuTextEvent;

        /// <summary>
        /// Opens the connection: queues the OPEN reply and posts the user message to the window.
        /// With SIMCONNECT_STANDIN_NO_SIM=1 it throws as the real one does when no simulator runs.
        /// </summary>
        public SimConnect(string szName, IntPtr hWnd, uint UserEventWin32, WaitHandle hEventHandle, uint ConfigIndex)
        {
            if (Environment.GetEnvironmentVariable("SIMCONNECT_STANDIN_NO_SIM") == "1")
            {
                throw new COMException("Error HRESULT E_FAIL has been returned from a call to a COM component.", unchecked((int)0x80004005));
            }
            // szName and ConfigIndex are ignored here, so no client name is registered and no
            // configuration entry is chosen. The real constructor opens a connection to the
            // running simulator, using the configuration entry at that index.
            this.hWnd = hWnd;
            window = hWnd == IntPtr.Zero ? null : Control.FromHandle(hWnd);
            userMessage = (int)UserEventWin32;
            waitHandle = hEventHandle as EventWaitHandle;
            lock (sync)
            {
                world.Advance();
                StandIn.current = this;
                // The version numbers in this OPEN reply are fixed. The real reply reports the
                // versions of the simulator and SimConnect that are actually running.
                Enqueue(new SIMCONNECT_RECV_OPEN
                {
                    szApplicationName = "Lockheed Martin Prepar3D v5",
                    dwApplicationVersionMajor = 5,
                    dwApplicationVersionMinor = 3,
                    dwApplicationBuildMajor = 17,
                    dwApplicationBuildMinor = 28160,
                    dwSimConnectVersionMajor = 5,
                    dwSimConnectVersionMinor = 3,
                    dwSimConnectBuildMajor = 17,
                    dwSimConnectBuildMinor = 28160
                });
            }
            timer = new System.Threading.Timer(Tick, null, 50, 50);
        }

        private static uint Id(Enum id)
        {
            return Convert.ToUInt32(id);
        }

        /// <summary>
        /// Runs an API call under the lock; a closed connection ignores it and no call ever throws.
        /// </summary>
        private void Call(Action action)
        {
            lock (sync)
            {
                sendId++;
                if (closed)
                {
                    return;
                }
                try
                {
                    world.Advance();
                    action();
                }
                catch (Exception e)
                {
                    Debug.WriteLine("SimConnect stand-in: " + e);
                }
            }
        }

        private void Enqueue(SIMCONNECT_RECV message)
        {
            queue.Enqueue(message);
            Post();
        }

        /// <summary>
        /// Makes the window receive the user message on its UI thread (once until it arrives).
        /// </summary>
        private void Post()
        {
            if (waitHandle != null)
            {
                waitHandle.Set();
            }
            if (posted || window == null)
            {
                return;
            }
            try
            {
                posted = true;
                window.BeginInvoke(new MethodInvoker(Deliver));
            }
            catch (Exception)
            {
                posted = false;
            }
        }

        private void Deliver()
        {
            lock (sync)
            {
                posted = false;
            }
            try
            {
                WndProc.Invoke(window, new object[] { Message.Create(hWnd, userMessage, IntPtr.Zero, IntPtr.Zero) });
            }
            catch (Exception e)
            {
                Debug.WriteLine("SimConnect stand-in: " + e);
            }
        }

        /// <summary>
        /// Dispatches the replies queued so far to the event handlers on the calling thread. If a
        /// handler throws, the rest stay queued and the message is posted again.
        /// </summary>
        public void ReceiveMessage()
        {
            int count;
            lock (sync)
            {
                count = queue.Count;
            }
            for (int i = 0; i < count; i++)
            {
                SIMCONNECT_RECV m;
                lock (sync)
                {
                    if (queue.Count == 0)
                    {
                        return;
                    }
                    m = queue.Dequeue();
                }
                try
                {
                    Dispatch(m);
                }
                catch
                {
                    lock (sync)
                    {
                        if (queue.Count > 0)
                        {
                            Post();
                        }
                    }
                    throw;
                }
            }
        }

        private void Dispatch(SIMCONNECT_RECV m)
        {
            switch (m)
            {
                case SIMCONNECT_RECV_OPEN d: OnRecvOpen?.Invoke(this, d); break;
                case SIMCONNECT_RECV_EXCEPTION d: OnRecvException?.Invoke(this, d); break;
                case SIMCONNECT_RECV_SYSTEM_STATE d: OnRecvSystemState?.Invoke(this, d); break;
                case SIMCONNECT_RECV_ASSIGNED_OBJECT_ID d: OnRecvAssignedObjectId?.Invoke(this, d); break;
                case SIMCONNECT_RECV_EVENT_FILENAME d: OnRecvEventFilename?.Invoke(this, d); break;
                case SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE d: OnRecvEventObjectAddremove?.Invoke(this, d); break;
                case SIMCONNECT_RECV_EVENT d: OnRecvEvent?.Invoke(this, d); break;
                case SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE d: OnRecvSimobjectDataBytype?.Invoke(this, d); break;
                case SIMCONNECT_RECV_SIMOBJECT_DATA d: OnRecvSimobjectData?.Invoke(this, d); break;
                case SIMCONNECT_RECV_PLAYBACK_STATE_CHANGED d: OnRecvPlaybackStateChanged?.Invoke(this, d); break;
                // Any message of a type not listed above goes to OnRecvQuit, including the bare
                // SIMCONNECT_RECV that Quit queues. The real wrapper chooses the handler by the
                // message's own ID, and uses OnRecvQuit only for the quit message.
                default: OnRecvQuit?.Invoke(this, m); break;
            }
        }

        /// <summary>
        /// Every 50 ms: moves the world on and queues the replies of the periodic requests that are due.
        /// </summary>
        private void Tick(object state)
        {
            lock (sync)
            {
                if (closed)
                {
                    return;
                }
                try
                {
                    world.Advance();
                    double now = watch.Elapsed.TotalSeconds;
                    if (playbackEnd >= 0 && now >= playbackEnd)
                    {
                        playbackEnd = -1;
                        Enqueue(new SIMCONNECT_RECV_PLAYBACK_STATE_CHANGED { hasPlaybackStarted = 0 });
                    }
                    foreach (Request r in periodic.Values)
                    {
                        SimObject o = world.Find(r.ObjectId);
                        if (now < r.Due || o == null || (r.Last != null && queue.Contains(r.Last)))
                        {
                            continue;
                        }
                        // Any period other than SECOND repeats on every 50 ms tick of the timer,
                        // so VISUAL_FRAME and SIM_FRAME cannot be told apart here. The real
                        // simulator follows its own frame rate for those periods.
                        r.Due = r.EveryFrame ? now : Math.Max(r.Due + 1, now + 0.9);
                        r.Last = Reply(new SIMCONNECT_RECV_SIMOBJECT_DATA(), r.RequestId, r.DefineId, o, r.Tagged);
                        if (r.Last != null)
                        {
                            Enqueue(r.Last);
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLine("SimConnect stand-in: " + e);
                }
            }
        }

        private void SendException(SIMCONNECT_EXCEPTION code)
        {
            Enqueue(new SIMCONNECT_RECV_EXCEPTION { dwException = (uint)code, dwSendID = sendId });
        }

        internal bool SendSystem(string name, uint data)
        {
            uint id;
            if (!systemEvents.TryGetValue(name, out id))
            {
                return false;
            }
            Enqueue(new SIMCONNECT_RECV_EVENT { uEventID = id, uGroupID = SIMCONNECT_UNUSED, dwData = data });
            return true;
        }

        internal bool SendFilename(string name, string fileName)
        {
            uint id;
            if (!systemEvents.TryGetValue(name, out id))
            {
                return false;
            }
            Enqueue(new SIMCONNECT_RECV_EVENT_FILENAME { uEventID = id, uGroupID = SIMCONNECT_UNUSED, szFileName = fileName ?? "" });
            return true;
        }

        internal bool SendRemoved(uint objectId)
        {
            uint id;
            if (!systemEvents.TryGetValue("ObjectRemoved", out id))
            {
                return false;
            }
            Enqueue(new SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE { uEventID = id, uGroupID = SIMCONNECT_UNUSED, dwData = objectId, eObjType = SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT });
            return true;
        }

        internal void SendClientEvent(uint eventId, uint data)
        {
            uint group;
            Enqueue(new SIMCONNECT_RECV_EVENT { uEventID = eventId, uGroupID = groups.TryGetValue(eventId, out group) ? group : SIMCONNECT_UNUSED, dwData = data });
        }

        /// <summary>
        /// A sim event raised in the simulator (by the user, see StandIn.SendEvent): it acts on the
        /// user aircraft and is sent to every client event mapped to it, or to the input event bound
        /// to that key combination.
        /// </summary>
        internal bool RaiseEvent(string nameOrInput, uint data)
        {
            uint[] input;
            if (inputs.TryGetValue(nameOrInput, out input))
            {
                SendClientEvent(input[0], input[1]);
                return true;
            }
            uint[] ids = simEvents.Where(e => e.Value.Equals(nameOrInput, StringComparison.OrdinalIgnoreCase)).Select(e => e.Key).ToArray();
            if (ids.Length > 0)
            {
                Apply(world.User, simEvents[ids[0]], data);
            }
            foreach (uint id in ids)
            {
                SendClientEvent(id, data);
            }
            return ids.Length > 0;
        }

        /// <summary>
        /// Selects an entry by its text: an item of the add-on menu (MenuAddItem/MenuAddSubItem) or
        /// of the menu last shown with Text(MENU).
        /// </summary>
        internal bool SelectMenu(string text)
        {
            MenuItem item = Menu.Find(m => m.Text.Equals(text, StringComparison.OrdinalIgnoreCase));
            if (item != null)
            {
                SendClientEvent(item.Id, item.Data);
                return true;
            }
            int index = Array.FindIndex(MenuText, t => t.Equals(text, StringComparison.OrdinalIgnoreCase));
            if (index < 2)
            {
                return false;
            }
            Enqueue(new SIMCONNECT_RECV_EVENT { uEventID = menuTextEvent, uGroupID = SIMCONNECT_UNUSED, dwData = (uint)(index - 2) });
            return true;
        }

        /// <summary>
        /// Queues Quit, as the simulator does when it shuts down, and closes the connection.
        /// </summary>
        internal void Quit()
        {
            Enqueue(new SIMCONNECT_RECV());
            Close();
        }

        private void Close()
        {
            closed = true;
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            world.Objects.RemoveAll(o => o.Owner == this);
            if (StandIn.current == this)
            {
                StandIn.current = null;
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                queue.Clear();
                Close();
            }
        }

        private void Apply(SimObject o, string simEvent, uint data)
        {
            Dictionary<string, object> v = o.Vars;
            switch (simEvent)
            {
                case "SLEW_ON": v["IS SLEW ACTIVE"] = 1.0; break;
                case "SLEW_OFF": v["IS SLEW ACTIVE"] = 0.0; break;
                case "FREEZE_LATITUDE_LONGITUDE_TOGGLE": v["IS LATITUDE LONGITUDE FREEZE ON"] = 1 - o.Num("IS LATITUDE LONGITUDE FREEZE ON"); break;
                case "FREEZE_ALTITUDE_TOGGLE": v["IS ALTITUDE FREEZE ON"] = 1 - o.Num("IS ALTITUDE FREEZE ON"); break;
                case "FREEZE_ATTITUDE_TOGGLE": v["IS ATTITUDE FREEZE ON"] = 1 - o.Num("IS ATTITUDE FREEZE ON"); break;
                case "PAUSE_ON":
                    world.Paused = true;
                    SendSystem("Pause", 1);
                    break;
                case "PLUS": v["SIMULATION RATE"] = Math.Min(128, o.Num("SIMULATION RATE") * 2); break;
                case "MINUS": v["SIMULATION RATE"] = Math.Max(1, o.Num("SIMULATION RATE") / 2); break;
                case "ZULU_YEAR_SET":
                case "ZULU_DAY_SET":
                case "ZULU_HOURS_SET":
                case "ZULU_MINUTES_SET":
                    world.SetZulu(simEvent, data);
                    break;
                case "TOGGLE_AIRCRAFT_EXIT":
                    string exit = "EXIT OPEN:" + Math.Max(0, (int)data - 1);
                    v[exit] = o.Num(exit) > 0 ? 0.0 : 100.0;
                    break;
                case "ENGINE_AUTO_SHUTDOWN":
                    for (int i = 1; i <= 4; i++)
                    {
                        v["GENERAL ENG COMBUSTION:" + i] = 0.0;
                    }
                    break;
                case "GEAR_DOWN": v["GEAR HANDLE POSITION"] = 1.0; break;
                case "FLAPS_UP": v["FLAPS HANDLE INDEX"] = 0.0; break;
            }
        }

        private static int Size(SIMCONNECT_DATATYPE type)
        {
            switch (type)
            {
                case SIMCONNECT_DATATYPE.INT32:
                case SIMCONNECT_DATATYPE.FLOAT32: return 4;
                case SIMCONNECT_DATATYPE.INT64:
                case SIMCONNECT_DATATYPE.FLOAT64:
                case SIMCONNECT_DATATYPE.STRING8: return 8;
                case SIMCONNECT_DATATYPE.STRING32: return 32;
                case SIMCONNECT_DATATYPE.STRING64: return 64;
                case SIMCONNECT_DATATYPE.STRING128: return 128;
                case SIMCONNECT_DATATYPE.STRING256:
                case SIMCONNECT_DATATYPE.STRINGV: return 256;
                case SIMCONNECT_DATATYPE.STRING260: return 260;
                case SIMCONNECT_DATATYPE.INITPOSITION: return 56;
                case SIMCONNECT_DATATYPE.MARKERSTATE: return 68;
                case SIMCONNECT_DATATYPE.WAYPOINT: return 44;
                case SIMCONNECT_DATATYPE.LATLONALT:
                case SIMCONNECT_DATATYPE.XYZ: return 24;
            }
            return 0;
        }

        private static bool IsString(SIMCONNECT_DATATYPE type)
        {
            return type >= SIMCONNECT_DATATYPE.STRING8 && type <= SIMCONNECT_DATATYPE.STRINGV;
        }

        private static void Pack(List<byte> bytes, Datum d, object value)
        {
            int size = Size(d.Type);
            if (IsString(d.Type))
            {
                byte[] s = new byte[size];
                byte[] text = Encoding.Default.GetBytes(value as string ?? "");
                Array.Copy(text, s, Math.Min(text.Length, size - 1));
                bytes.AddRange(s);
                return;
            }
            double v = value is double ? (double)value : 0;
            switch (d.Type)
            {
                case SIMCONNECT_DATATYPE.INT32: bytes.AddRange(BitConverter.GetBytes((int)v)); break;
                case SIMCONNECT_DATATYPE.INT64: bytes.AddRange(BitConverter.GetBytes((long)v)); break;
                case SIMCONNECT_DATATYPE.FLOAT32: bytes.AddRange(BitConverter.GetBytes((float)v)); break;
                case SIMCONNECT_DATATYPE.FLOAT64: bytes.AddRange(BitConverter.GetBytes(v)); break;
                default: bytes.AddRange(new byte[size]); break;
            }
        }

        private static object Unpack(byte[] b, int pos, Datum d)
        {
            switch (d.Type)
            {
                case SIMCONNECT_DATATYPE.INT32: return (double)BitConverter.ToInt32(b, pos);
                case SIMCONNECT_DATATYPE.INT64: return (double)BitConverter.ToInt64(b, pos);
                case SIMCONNECT_DATATYPE.FLOAT32: return (double)BitConverter.ToSingle(b, pos);
                case SIMCONNECT_DATATYPE.FLOAT64: return BitConverter.ToDouble(b, pos);
            }
            int end = Array.IndexOf(b, (byte)0, pos, Size(d.Type));
            return Encoding.Default.GetString(b, pos, (end < 0 ? pos + Size(d.Type) : end) - pos);
        }

        private static byte[] StructBytes(object data)
        {
            int size = Marshal.SizeOf(data.GetType());
            IntPtr p = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(new byte[size], 0, p, size);
                Marshal.StructureToPtr(data, p, false);
                byte[] b = new byte[size];
                Marshal.Copy(p, b, 0, size);
                return b;
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        /// <summary>
        /// Fills a data reply: the definition's datums in order (each after its DatumID when tagged),
        /// taken from the object's variables and marshalled into the registered struct.
        /// </summary>
        private SIMCONNECT_RECV_SIMOBJECT_DATA Reply(SIMCONNECT_RECV_SIMOBJECT_DATA r, uint requestId, uint defineId, SimObject o, bool tagged)
        {
            List<Datum> data;
            Type type;
            if (!definitions.TryGetValue(defineId, out data) || !structs.TryGetValue(defineId, out type))
            {
                return null;
            }
            List<byte> bytes = new List<byte>();
            foreach (Datum d in data)
            {
                if (tagged)
                {
                    bytes.AddRange(BitConverter.GetBytes(d.Id));
                }
                Pack(bytes, d, world.Value(o, d.Name));
            }
            int size = Math.Max(Marshal.SizeOf(type), bytes.Count);
            bytes.AddRange(new byte[size - bytes.Count]);
            IntPtr p = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes.ToArray(), 0, p, size);
                r.dwData = new object[] { Marshal.PtrToStructure(p, type) };
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
            r.dwRequestID = requestId;
            r.dwObjectID = o.Id;
            r.dwDefineID = defineId;
            r.dwFlags = tagged ? (uint)SIMCONNECT_DATA_REQUEST_FLAG.TAGGED : 0;
            r.dwentrynumber = 1;
            r.dwoutof = 1;
            r.dwDefineCount = (uint)data.Count;
            return r;
        }

        /// <summary>
        /// Writes a struct into the object's variables per the definition (tagged: DatumID + value
        /// pairs; ids not defined end it, repeated ids are skipped).
        /// </summary>
        private void Write(SimObject o, List<Datum> data, object value, bool tagged)
        {
            byte[] b = StructBytes(value);
            int pos = 0;
            if (!tagged)
            {
                foreach (Datum d in data)
                {
                    if (pos + Size(d.Type) > b.Length)
                    {
                        break;
                    }
                    world.Write(o, d.Name, Unpack(b, pos, d));
                    pos += Size(d.Type);
                }
                return;
            }
            HashSet<uint> seen = new HashSet<uint>();
            while (pos + 4 <= b.Length)
            {
                uint id = BitConverter.ToUInt32(b, pos);
                Datum d = data.Find(x => x.Id == id);
                if (d == null || pos + 4 + Size(d.Type) > b.Length)
                {
                    break;
                }
                if (seen.Add(id))
                {
                    world.Write(o, d.Name, Unpack(b, pos + 4, d));
                }
                pos += 4 + Size(d.Type);
            }
        }

        public void AddToDataDefinition(Enum DefineID, string DatumName, string UnitsName, SIMCONNECT_DATATYPE DatumType, float fEpsilon, uint DatumID)
        {
            Call(() =>
            {
                List<Datum> data;
                if (!definitions.TryGetValue(Id(DefineID), out data))
                {
                    definitions[Id(DefineID)] = data = new List<Datum>();
                }
                // UnitsName and fEpsilon are not stored, so values reach the struct in whatever
                // form the world keeps them. The real call converts each value into the named
                // units and uses the epsilon to decide whether a value has changed.
                data.Add(new Datum { Name = DatumName.Trim().ToUpperInvariant(), Type = DatumType, Id = DatumID });
            });
        }

        public void RegisterDataDefineStruct<T>(Enum dwID)
        {
            Call(() => structs[Id(dwID)] = typeof(T));
        }

        public void RegisterStruct<RECV, T>(Enum dwID) where RECV : SIMCONNECT_RECV
        {
            Call(() => structs[Id(dwID)] = typeof(T));
        }

        public void ClearDataDefinition(Enum DefineID)
        {
            Call(() => definitions.Remove(Id(DefineID)));
        }

        public void RequestDataOnSimObject(Enum RequestID, Enum DefineID, uint ObjectID, SIMCONNECT_PERIOD Period, SIMCONNECT_DATA_REQUEST_FLAG Flags, uint origin, uint interval, uint limit)
        {
            Call(() =>
            {
                SimObject o = world.Find(ObjectID);
                string key = Id(RequestID) + "/" + (o != null ? o.Id : ObjectID);
                periodic.Remove(key);
                if (Period == SIMCONNECT_PERIOD.NEVER)
                {
                    return;
                }
                if (o == null)
                {
                    SendException(SIMCONNECT_EXCEPTION.UNRECOGNIZED_ID);
                    return;
                }
                bool tagged = (Flags & SIMCONNECT_DATA_REQUEST_FLAG.TAGGED) != 0;
                if (Period == SIMCONNECT_PERIOD.ONCE)
                {
                    SIMCONNECT_RECV_SIMOBJECT_DATA r = Reply(new SIMCONNECT_RECV_SIMOBJECT_DATA(), Id(RequestID), Id(DefineID), o, tagged);
                    if (r != null)
                    {
                        Enqueue(r);
                    }
                    return;
                }
                // origin, interval and limit are ignored, and so are the CHANGED and other flags
                // except TAGGED, so every due tick sends a reply. The real call skips the origin
                // frames, waits interval periods between replies, stops after limit replies and,
                // with CHANGED, replies only when a value has moved.
                periodic[key] = new Request
                {
                    RequestId = Id(RequestID),
                    DefineId = Id(DefineID),
                    ObjectId = o.Id,
                    Tagged = tagged,
                    EveryFrame = Period != SIMCONNECT_PERIOD.SECOND
                };
            });
        }

        public void RequestDataOnSimObjectType(Enum RequestID, Enum DefineID, uint dwRadiusMeters, SIMCONNECT_SIMOBJECT_TYPE type)
        {
            Call(() =>
            {
                SimObject user = world.User;
                // The type argument only matters for USER. Any other type takes every object
                // within the radius, and the user object is always included. The real call returns
                // only objects of the requested type.
                List<SimObject> found = world.Objects.FindAll(o => o == user
                    || (type != SIMCONNECT_SIMOBJECT_TYPE.USER && dwRadiusMeters > 0 && SimWorld.DistanceMeters(user, o) <= dwRadiusMeters));
                for (int i = 0; i < found.Count; i++)
                {
                    SIMCONNECT_RECV_SIMOBJECT_DATA r = Reply(new SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE(), Id(RequestID), Id(DefineID), found[i], false);
                    if (r != null)
                    {
                        r.dwentrynumber = (uint)i + 1;
                        r.dwoutof = (uint)found.Count;
                        Enqueue(r);
                    }
                }
            });
        }

        public void SetDataOnSimObject(Enum DefineID, uint ObjectID, SIMCONNECT_DATA_SET_FLAG Flags, object pDataSet)
        {
            Call(() =>
            {
                SimObject o = world.Find(ObjectID);
                List<Datum> data;
                if (o == null)
                {
                    SendException(SIMCONNECT_EXCEPTION.UNRECOGNIZED_ID);
                    return;
                }
                if (pDataSet == null || !definitions.TryGetValue(Id(DefineID), out data) || data.Count == 0)
                {
                    return;
                }
                object[] array = pDataSet as object[];
                if (array != null && data[0].Type == SIMCONNECT_DATATYPE.WAYPOINT)
                {
                    o.Vars[data[0].Name] = array.Clone();
                    return;
                }
                foreach (object value in array ?? new[] { pDataSet })
                {
                    Write(o, data, value, (Flags & SIMCONNECT_DATA_SET_FLAG.TAGGED) != 0);
                }
            });
        }

        public void TransmitClientEvent(uint ObjectID, Enum EventID, uint dwData, Enum GroupID, SIMCONNECT_EVENT_FLAG Flags)
        {
            Call(() =>
            {
                // GroupID and Flags are ignored, and only the sim event names handled in Apply
                // change anything. Every other mapped event has no effect here, whereas the
                // simulator acts on any valid event it is sent.
                SimObject o = world.Find(ObjectID);
                string name;
                if (o == null)
                {
                    SendException(SIMCONNECT_EXCEPTION.UNRECOGNIZED_ID);
                }
                else if (simEvents.TryGetValue(Id(EventID), out name))
                {
                    Apply(o, name, dwData);
                }
            });
        }

        public void MapClientEventToSimEvent(Enum EventID, string EventName)
        {
            Call(() => simEvents[Id(EventID)] = (EventName ?? "").ToUpperInvariant());
        }

        public void AddClientEventToNotificationGroup(Enum GroupID, Enum EventID, bool bMaskable)
        {
            Call(() => groups[Id(EventID)] = Id(GroupID));
        }

        public void MapInputEventToClientEvent(Enum GroupID, string szInputDefinition, Enum DownEventID, uint DownValue, Enum UpEventID, uint UpValue, bool bMaskable)
        {
            // Only the down event and its value are kept. UpEventID, UpValue, GroupID and
            // bMaskable are dropped, so releasing the key sends nothing. The real call also sends
            // the up event when the key is released.
            Call(() => inputs[szInputDefinition] = new[] { Id(DownEventID), DownValue });
        }

        public void SetInputGroupState(Enum GroupID, uint dwState)
        {
            // The body is empty, so input groups can never be switched off. The real call turns
            // the group's input mappings on or off.
            Call(() => { });
        }

        public void SetInputGroupPriority(Enum GroupID, uint uPriority)
        {
            // The body is empty, so the priority has no effect on which client receives input
            // first, unlike the real call.
            Call(() => { });
        }

        /// <summary>
        /// Remembers the client event id for the system event; the state events (Pause, Sim, View
        /// and, while running, SimStart) are sent at once, as a running simulator does.
        /// </summary>
        public void SubscribeToSystemEvent(Enum EventID, string SystemEventName)
        {
            Call(() =>
            {
                systemEvents[SystemEventName] = Id(EventID);
                switch (SystemEventName.ToLowerInvariant())
                {
                    case "pause": SendSystem(SystemEventName, world.Paused ? 1u : 0u); break;
                    case "sim": SendSystem(SystemEventName, world.Running ? 1u : 0u); break;
                    case "view": SendSystem(SystemEventName, 2); break;
                    case "simstart":
                        if (world.Running)
                        {
                            SendSystem(SystemEventName, 0);
                        }
                        break;
                }
            });
        }

        public void RequestSystemState(Enum RequestID, string szState)
        {
            Call(() =>
            {
                SIMCONNECT_RECV_SYSTEM_STATE r = new SIMCONNECT_RECV_SYSTEM_STATE { dwRequestID = Id(RequestID), szString = "" };
                // Only Sim, AircraftLoaded and FlightPlan are answered. Any other name, such as
                // FlightLoaded or DialogMode, gets an empty string and zero here, whereas the real
                // call answers those states too.
                switch (szState.ToLowerInvariant())
                {
                    case "sim": r.dwInteger = world.Running ? 1u : 0u; break;
                    case "aircraftloaded": r.szString = world.AircraftCfg; break;
                    case "flightplan": r.szString = world.FlightPlan ?? ""; break;
                }
                Enqueue(r);
            });
        }

        public void MenuAddItem(string szMenuItem, Enum MenuEventID, uint dwData)
        {
            Call(() => Menu.Add(new MenuItem { Text = szMenuItem, Id = Id(MenuEventID), Data = dwData, Parent = SIMCONNECT_UNUSED }));
        }

        public void MenuAddSubItem(Enum MenuEventID, string szMenuItem, Enum SubMenuEventID, uint dwData)
        {
            Call(() => Menu.Add(new MenuItem { Text = szMenuItem, Id = Id(SubMenuEventID), Data = dwData, Parent = Id(MenuEventID) }));
        }

        public void MenuDeleteItem(Enum MenuEventID)
        {
            Call(() => Menu.RemoveAll(m => m.Id == Id(MenuEventID) || m.Parent == Id(MenuEventID)));
        }

        /// <summary>
        /// Keeps the text (a string, or the string field of a struct such as a menu); a MENU text
        /// ("\0"-separated title, prompt and entries) becomes the menu StandIn.SelectMenuItem chooses from.
        /// </summary>
        public void Text(SIMCONNECT_TEXT_TYPE type, float fTimeSeconds, Enum EventID, object pDataSet)
        {
            Call(() =>
            {
                // fTimeSeconds is ignored and nothing is shown on screen; the text is only added
                // to the world's list. The real call displays the text in the simulator for that
                // many seconds.
                string text = pDataSet as string ?? pDataSet.GetType().GetFields().Where(f => f.FieldType == typeof(string))
                    .Select(f => (string)f.GetValue(pDataSet)).FirstOrDefault() ?? "";
                world.Texts.Add(text.TrimEnd('\0').Replace('\0', '\n'));
                if (type == SIMCONNECT_TEXT_TYPE.MENU)
                {
                    MenuText = text.TrimEnd('\0').Split('\0');
                    menuTextEvent = Id(EventID);
                }
            });
        }

        public void FlightSave(string szFileName, string szTitle, string szDescription, uint Flags)
        {
            Call(() =>
            {
                string path = SimWorld.Resolve(szFileName, ".fxml");
                world.SaveFlight(path, szTitle, szDescription);
                SendFilename("FlightSaved", path);
            });
        }

        public void FlightLoad(string szFileName)
        {
            Call(() =>
            {
                string path = SimWorld.Resolve(szFileName, ".fxml");
                string plan = world.FlightPlan;
                if (!world.LoadFlight(path))
                {
                    SendException(SIMCONNECT_EXCEPTION.ERROR);
                    return;
                }
                SendFilename("AircraftLoaded", world.AircraftCfg);
                SendFilename("FlightLoaded", path);
                if (world.FlightPlan != plan)
                {
                    SendFilename("FlightPlanActivated", world.FlightPlan);
                }
                SendSystem("SimStart", 0);
                SendSystem("Sim", 1);
            });
        }

        public void FlightPlanLoad(string szFileName)
        {
            Call(() =>
            {
                world.FlightPlan = szFileName;
                // The file is not read; its name is only stored. The real call loads and activates
                // the flight plan from that file.
                SendFilename("FlightPlanActivated", szFileName);
            });
        }

        public void ChangeVehicle(string title)
        {
            Call(() =>
            {
                world.User.Vars["TITLE"] = title;
                SendFilename("AircraftLoaded", world.AircraftCfg);
            });
        }

        public void StartRecorder()
        {
            Call(() => recordingStart = world.Zulu);
        }

        public void StopRecorderAndSaveRecording(string szTitle, string szDescription, bool bPromptOverwrite)
        {
            // bPromptOverwrite is ignored and the file is written without asking.
            Call(() => world.SaveRecording(SimWorld.Resolve(szTitle, ".fsr"), szTitle, szDescription, recordingStart));
        }

        /// <summary>
        /// Plays a recording: playback starts now and ends 10 seconds later (PlaybackStateChanged 1, then 0).
        /// </summary>
        public void PlaybackRecording(string szFileName, int bookmarkIndex, double endTime)
        {
            Call(() =>
            {
                if (!System.IO.File.Exists(szFileName))
                {
                    SendException(SIMCONNECT_EXCEPTION.ERROR);
                    return;
                }
                // bookmarkIndex and endTime are ignored; playback always ends on the fixed timer
                // set below. Nothing is queued when PlaybackStateChanged has not been subscribed.
                if (systemEvents.ContainsKey("PlaybackStateChanged"))
                {
                    Enqueue(new SIMCONNECT_RECV_PLAYBACK_STATE_CHANGED { hasPlaybackStarted = 1 });
                    playbackEnd = watch.Elapsed.TotalSeconds + 10;
                }
            });
        }

        /// <summary>
        /// Creates an object owned by this connection and answers with its new id, or with exception
        /// 22 when the title is not installed.
        /// </summary>
        private void Create(string title, SIMCONNECT_DATA_INITPOSITION? position, Enum RequestID)
        {
            Call(() =>
            {
                if (!world.IsInstalled(title))
                {
                    SendException(SIMCONNECT_EXCEPTION.CREATE_OBJECT_FAILED);
                    return;
                }
                SimObject o = world.Create(title, this);
                if (position.HasValue)
                {
                    SIMCONNECT_DATA_INITPOSITION p = position.Value;
                    o.Vars["PLANE LATITUDE"] = p.Latitude;
                    o.Vars["PLANE LONGITUDE"] = p.Longitude;
                    o.Vars["PLANE PITCH DEGREES"] = p.Pitch * Math.PI / 180;
                    o.Vars["PLANE BANK DEGREES"] = p.Bank * Math.PI / 180;
                    o.Vars["PLANE HEADING DEGREES TRUE"] = p.Heading * Math.PI / 180;
                    world.Write(o, "PLANE ALTITUDE", p.OnGround != 0 ? 0.0 : p.Altitude);
                }
                Enqueue(new SIMCONNECT_RECV_ASSIGNED_OBJECT_ID { dwRequestID = Id(RequestID), dwObjectID = o.Id });
            });
        }

        public void AICreateSimulatedObject(string szContainerTitle, SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
        {
            Create(szContainerTitle, InitPos, RequestID);
        }

        public void AICreateNonATCAircraft(string szContainerTitle, string szTailNumber, SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID)
        {
            Create(szContainerTitle, InitPos, RequestID);
        }

        public void AICreateParkedATCAircraft(string szContainerTitle, string szTailNumber, string szAirportID, Enum RequestID)
        {
            // The tail number and airport are ignored and no position is set, so the aircraft
            // keeps the world's default position. The real call parks it at a gate of that
            // airport.
            Create(szContainerTitle, null, RequestID);
        }

        public void AICreateEnrouteATCAircraft(string szContainerTitle, string szTailNumber, int iFlightNumber, string szFlightPlanPath, double dFlightPlanPosition, bool bTouchAndGo, Enum RequestID)
        {
            // The tail number, flight number, flight plan path, plan position and touch-and-go
            // flag are all ignored. The real call places the aircraft along the given flight plan.
            Create(szContainerTitle, null, RequestID);
        }

        public void AIRemoveObject(uint ObjectID, Enum RequestID)
        {
            Call(() =>
            {
                SimObject o = world.Find(ObjectID);
                if (o == null || o == world.User)
                {
                    SendException(SIMCONNECT_EXCEPTION.UNRECOGNIZED_ID);
                    return;
                }
                world.Objects.Remove(o);
                SendRemoved(o.Id);
            });
        }

        public void AISetAircraftFlightPlan(uint ObjectID, string szFlightPlanPath, Enum RequestID)
        {
            Call(() =>
            {
                // Apart from checking the id, this call does nothing, and the flight plan file is
                // never read. The real call assigns the plan to the AI aircraft.
                if (world.Find(ObjectID) == null)
                {
                    SendException(SIMCONNECT_EXCEPTION.UNRECOGNIZED_ID);
                }
            });
        }
    }
}
