// Stand-in for the simulator's managed SimConnect assembly (LockheedMartin.Prepar3D.SimConnect.dll).
// This is NOT the real assembly: this file is the control surface for tests running in the same
// process, standing in for what a user would do in the simulator.
using System;
using System.Globalization;
using System.Linq;

namespace LockheedMartin.Prepar3D.SimConnect
{
    /// <summary>
    /// Lets tests act as the simulator's user and look at the simulated world.
    /// </summary>
    public static class StandIn
    {
        internal static SimConnect current;

        /// <summary>
        /// The open connection, or null.
        /// </summary>
        public static SimConnect Current
        {
            get
            {
                lock (SimWorld.Sync)
                {
                    return current;
                }
            }
        }

        /// <summary>
        /// Starts the simulated world again from the scenario (the route starts again too).
        /// </summary>
        public static void Reset()
        {
            SimWorld.Reset();
        }

        /// <summary>
        /// A variable of the user aircraft by datum name: a double (in the unit the program uses) or a string.
        /// </summary>
        public static object GetVariable(string datumName)
        {
            lock (SimWorld.Sync)
            {
                SimWorld.Instance.Advance();
                return SimWorld.Instance.User.Get(datumName);
            }
        }

        /// <summary>
        /// Sets a variable of the user aircraft (a string, or a number stored as double). Setting the
        /// position ends the scenario's route.
        /// </summary>
        public static void SetVariable(string datumName, object value)
        {
            lock (SimWorld.Sync)
            {
                SimWorld.Instance.Write(SimWorld.Instance.User, datumName.ToUpperInvariant(),
                    value as string ?? (object)Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The objects created through AICreate* (title, id, position; Get for any variable).
        /// </summary>
        public static SimObject[] Objects
        {
            get
            {
                lock (SimWorld.Sync)
                {
                    return SimWorld.Instance.Objects.Skip(1).ToArray();
                }
            }
        }

        /// <summary>
        /// Adds an aircraft of the simulator's own AI traffic (not created by the program), e.g. a
        /// parked airliner in the "sleep" traffic state.
        /// </summary>
        public static SimObject AddTraffic(string title, double latitude, double longitude, string trafficState)
        {
            lock (SimWorld.Sync)
            {
                SimObject o = SimWorld.Instance.Create(title, null);
                o.Vars["PLANE LATITUDE"] = latitude;
                o.Vars["PLANE LONGITUDE"] = longitude;
                o.Vars["AI TRAFFIC STATE"] = trafficState;
                return o;
            }
        }

        /// <summary>
        /// Takes an aircraft of the AI traffic away again.
        /// </summary>
        public static void RemoveTraffic(SimObject traffic)
        {
            lock (SimWorld.Sync)
            {
                SimWorld.Instance.Objects.Remove(traffic);
            }
        }

        /// <summary>
        /// The texts shown with Text(), oldest first ("\0" separators of a menu shown as line breaks).
        /// </summary>
        public static string[] Texts
        {
            get
            {
                lock (SimWorld.Sync)
                {
                    return SimWorld.Instance.Texts.ToArray();
                }
            }
        }

        /// <summary>
        /// The texts of the items of the add-on menu built with MenuAddItem/MenuAddSubItem.
        /// </summary>
        public static string[] MenuItems
        {
            get
            {
                lock (SimWorld.Sync)
                {
                    return current == null ? new string[0] : current.Menu.Select(m => m.Text).ToArray();
                }
            }
        }

        /// <summary>
        /// The path of the active flight plan, or "".
        /// </summary>
        public static string FlightPlan
        {
            get
            {
                lock (SimWorld.Sync)
                {
                    return SimWorld.Instance.FlightPlan;
                }
            }
        }

        /// <summary>
        /// Selects a menu entry by its text (add-on menu item, or an entry of the menu last shown
        /// with Text); false if there is none.
        /// </summary>
        public static bool SelectMenuItem(string text)
        {
            lock (SimWorld.Sync)
            {
                return current != null && current.SelectMenu(text);
            }
        }

        /// <summary>
        /// Sends a system event by name, as the simulator would: "Pause" (data 1/0 also pauses or
        /// resumes), "Sim" (1 running, 0 stopped), "SimStart", "SimStop", "View", "Crashed",
        /// "FlightPlanDeactivated", "ObjectRemoved" (data = object id); "AircraftLoaded", "FlightLoaded",
        /// "FlightSaved" and "FlightPlanActivated" carry fileName; "Quit" ends the connection.
        /// False if the program has not subscribed to it.
        /// </summary>
        public static bool SendSystemEvent(string name, uint data = 0, string fileName = null)
        {
            lock (SimWorld.Sync)
            {
                SimWorld world = SimWorld.Instance;
                switch (name.ToLowerInvariant())
                {
                    case "pause": world.Paused = data != 0; break;
                    case "sim": world.Running = data != 0; break;
                    case "simstart": world.Running = true; break;
                    case "simstop": world.Running = false; break;
                }
                if (current == null)
                {
                    return false;
                }
                switch (name.ToLowerInvariant())
                {
                    case "quit":
                        current.Quit();
                        return true;
                    case "objectremoved":
                        return current.SendRemoved(data);
                    case "aircraftloaded":
                    case "flightloaded":
                    case "flightsaved":
                    case "flightplanactivated":
                        return current.SendFilename(name, fileName);
                }
                return current.SendSystem(name, data);
            }
        }

        /// <summary>
        /// Raises an event in the simulator by its sim event name (e.g. "PAUSE_ON", "TOGGLE_WATER_BALLAST_VALVE")
        /// or by a key combination mapped with MapInputEventToClientEvent (e.g. "Shift+F12"); it acts on
        /// the user aircraft and is sent to the program as its client event. False if nothing is mapped to it.
        /// </summary>
        public static bool SendEvent(string simEventOrInput, uint data = 0)
        {
            lock (SimWorld.Sync)
            {
                return current != null && current.RaiseEvent(simEventOrInput, data);
            }
        }
    }
}
