// Stand-in for the simulator's managed SimConnect assembly (LockheedMartin.Prepar3D.SimConnect.dll).
// This is NOT the real assembly: this file is the small simulated world behind it (the user aircraft,
// the objects created through AICreate*, the sim clock, the scenario with its timed route, flight files).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace LockheedMartin.Prepar3D.SimConnect
{
    /// <summary>
    /// A simulated object: the user aircraft or an object created through AICreate*. Its variables are
    /// keyed by upper-case datum name (":n" index included) and held in the units the program asks
    /// for (degrees for latitude/longitude, feet, radians for attitude, feet per second, pounds,
    /// knots, Percent as 0-100, Bool as 0/1); a value is a double or a string.
    /// </summary>
    public class SimObject
    {
        internal readonly Dictionary<string, object> Vars = new Dictionary<string, object>();
        internal SimConnect Owner;

        public uint Id { get; internal set; }
        public string Title { get { return Get("TITLE") as string ?? ""; } }
        public double Latitude { get { return Num("PLANE LATITUDE"); } }
        public double Longitude { get { return Num("PLANE LONGITUDE"); } }
        public double Altitude { get { return Num("PLANE ALTITUDE"); } }

        /// <summary>
        /// The value of a variable by datum name (double or string, null if unknown).
        /// </summary>
        public object Get(string datumName)
        {
            lock (SimWorld.Sync)
            {
                return SimWorld.Instance.Value(this, datumName.ToUpperInvariant());
            }
        }

        internal double Num(string name)
        {
            object v;
            return Vars.TryGetValue(name, out v) && v is double ? (double)v : 0;
        }
    }

    internal class SimWorld
    {
        internal const string DocumentsFolderName = "Prepar3D V5 Files";
        internal static readonly object Sync = new object();
        private static SimWorld instance;

        internal readonly List<SimObject> Objects = new List<SimObject>();
        internal readonly List<string> Installed = new List<string>();
        internal readonly List<string> Texts = new List<string>();
        internal string FlightPlan = "";
        internal bool Paused;
        internal bool Running = true;
        internal DateTime Zulu = DateTime.UtcNow;

        private class RoutePoint
        {
            public double T, Lat, Lon, Alt;
            public bool OnGround;
        }

        private List<RoutePoint> route = new List<RoutePoint>();
        private double routeTime;
        private readonly Stopwatch watch = Stopwatch.StartNew();
        private double lastSeconds;
        // Object ids stay unique while the simulator runs, also across a restart of the world.
        private static uint nextId = 100;
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        internal static SimWorld Instance
        {
            get
            {
                lock (Sync)
                {
                    return instance ?? (instance = new SimWorld());
                }
            }
        }

        internal static void Reset()
        {
            lock (Sync)
            {
                instance = new SimWorld();
            }
        }

        internal SimObject User { get { return Objects[0]; } }

        internal static string DocumentsFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DocumentsFolderName); }
        }

        internal string AircraftCfg
        {
            // The path is built from a fixed install folder plus the aircraft title, so in this
            // stub the folder always bears the title; in the simulator an aircraft's folder name
            // and its title are set separately and often differ.
            get { return @"C:\Program Files\Lockheed Martin\Prepar3D v5\SimObjects\Airplanes\" + User.Title + @"\aircraft.cfg"; }
        }

        private SimWorld()
        {
            SimObject user = NewObject("Mooney Bravo", null);
            user.Id = 1;
            user.Vars["IS USER SIM"] = 1.0;
            string file = Environment.GetEnvironmentVariable("SIMCONNECT_STANDIN_SCENARIO");
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                LoadScenario(file);
            }
            if (route.Count == 0)
            {
                route = null;
            }
            Zulu = new DateTime(Zulu.Ticks - Zulu.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
        }

        /// <summary>
        /// A new object with the default variables of a parked single-engine aircraft at the ramp of
        /// Seattle-Tacoma (KSEA).
        /// </summary>
        private SimObject NewObject(string title, SimConnect owner)
        {
            SimObject o = new SimObject { Owner = owner };
            Dictionary<string, object> v = o.Vars;
            v["TITLE"] = title;
            // Every object gets these same ATC registration, type and model strings here, whatever
            // its title; the simulator takes them from the aircraft configuration entry that
            // matches the title.
            v["ATC ID"] = "N20SB";
            v["ATC TYPE"] = "Mooney";
            v["ATC MODEL"] = "M20T";
            v["ATC AIRLINE"] = "";
            v["ATC FLIGHT NUMBER"] = "";
            v["AI TRAFFIC STATE"] = "";
            v["GPS WP NEXT ID"] = "";
            v["IS USER SIM"] = 0.0;
            v["PLANE LATITUDE"] = 47.456422;
            v["PLANE LONGITUDE"] = -122.308194;
            v["PLANE ALTITUDE"] = 433.0;
            v["GROUND ALTITUDE"] = 433.0;
            v["PLANE HEADING DEGREES TRUE"] = Math.PI / 2;
            v["WING SPAN"] = 36.1;
            v["STATIC CG TO GROUND"] = 5.0;
            v["STATIC PITCH"] = 0.03;
            v["ESTIMATED CRUISE SPEED"] = 190.0;
            v["BRAKE PARKING INDICATOR"] = 1.0;
            v["SIM ON GROUND"] = 1.0;
            v["PAYLOAD STATION COUNT"] = 4.0;
            string[] stations = { "Pilot", "Front passenger", "Rear passengers", "Baggage" };
            double[] weights = { 170, 0, 0, 20 };
            for (int i = 0; i < stations.Length; i++)
            {
                v["PAYLOAD STATION NAME:" + (i + 1)] = stations[i];
                v["PAYLOAD STATION WEIGHT:" + (i + 1)] = weights[i];
            }
            v["FUEL TOTAL QUANTITY WEIGHT"] = 420.0;
            v["EMPTY WEIGHT"] = 2300.0;
            v["AMBIENT WIND VELOCITY"] = 5.0;
            v["AMBIENT WIND DIRECTION"] = 160.0;
            v["AMBIENT TEMPERATURE"] = 12.0;
            v["AMBIENT PRECIP STATE"] = 2.0;
            v["AMBIENT VISIBILITY"] = 20000.0;
            v["BAROMETER PRESSURE"] = 1013.25;
            v["GENERAL ENG MIXTURE LEVER POSITION:1"] = 100.0;
            v["NUMBER OF ENGINES"] = 1.0;
            v["SIMULATION RATE"] = 1.0;
            v["GEAR HANDLE POSITION"] = 1.0;
            Objects.Add(o);
            return o;
        }

        /// <summary>
        /// Reads the scenario file: key=value lines, # starts a comment. Known keys are title,
        /// latitude, longitude, altitude, heading (degrees), on_ground, cruise_speed, ground_altitude,
        /// zulu, installed (one title per line) and route (seconds,latitude,longitude,altitude,on ground);
        /// any other key is taken as a datum name of the user aircraft.
        /// </summary>
        private void LoadScenario(string file)
        {
            Dictionary<string, object> v = User.Vars;
            bool groundGiven = false;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("#") || eq < 0)
                {
                    continue;
                }
                string key = line.Substring(0, eq).Trim().ToLowerInvariant();
                string value = line.Substring(eq + 1).Trim();
                switch (key)
                {
                    case "title": v["TITLE"] = value; break;
                    case "latitude": v["PLANE LATITUDE"] = Num(value); break;
                    case "longitude": v["PLANE LONGITUDE"] = Num(value); break;
                    case "altitude": v["PLANE ALTITUDE"] = Num(value); break;
                    case "heading": v["PLANE HEADING DEGREES TRUE"] = Num(value) * Math.PI / 180; break;
                    case "on_ground": v["SIM ON GROUND"] = Num(value); break;
                    case "cruise_speed": v["ESTIMATED CRUISE SPEED"] = Num(value); break;
                    case "ground_altitude": v["GROUND ALTITUDE"] = Num(value); groundGiven = true; break;
                    case "zulu": Zulu = DateTime.Parse(value, Inv, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal); break;
                    case "installed": Installed.Add(value); break;
                    case "route":
                        string[] p = value.Split(',');
                        route.Add(new RoutePoint { T = Num(p[0]), Lat = Num(p[1]), Lon = Num(p[2]), Alt = Num(p[3]), OnGround = Num(p[4]) != 0 });
                        break;
                    default:
                        double n;
                        v[key.ToUpperInvariant()] = double.TryParse(value, NumberStyles.Float, Inv, out n) ? (object)n : value;
                        break;
                }
            }
            if (!groundGiven)
            {
                v["GROUND ALTITUDE"] = User.Num("SIM ON GROUND") != 0 ? User.Num("PLANE ALTITUDE") : 0.0;
            }
        }

        private static double Num(string s)
        {
            return double.Parse(s.Trim(), NumberStyles.Float, Inv);
        }

        internal SimObject Find(uint objectId)
        {
            return objectId == SimConnect.SIMCONNECT_OBJECT_ID_USER ? User : Objects.Find(o => o.Id == objectId);
        }

        internal bool IsInstalled(string title)
        {
            // With no installed titles listed in the scenario, any non-empty title counts as
            // installed in this stub, so a made-up title passes; in the simulator, a title that
            // matches no installed aircraft makes object creation fail.
            return !string.IsNullOrEmpty(title)
                && (Installed.Count == 0 || title == User.Title || Installed.Contains(title, StringComparer.OrdinalIgnoreCase));
        }

        internal SimObject Create(string title, SimConnect owner)
        {
            SimObject o = NewObject(title, owner);
            if (nextId == 9999999)
            {
                nextId++;
            }
            o.Id = nextId++;
            foreach (string name in new[] { "PLANE LATITUDE", "PLANE LONGITUDE", "PLANE ALTITUDE", "GROUND ALTITUDE", "PLANE HEADING DEGREES TRUE" })
            {
                o.Vars[name] = User.Vars[name];
            }
            return o;
        }

        /// <summary>
        /// Local time offset of the user's position in hours, from its longitude.
        /// </summary>
        private double ZoneHours
        {
            // The offset is the longitude divided by 15 and rounded, so -122.308194 / 15 = -8.15
            // gives -8 hours; the simulator uses its time zone data instead, so near zone borders
            // its local time can differ from this.
            get { return Math.Round(User.Num("PLANE LONGITUDE") / 15); }
        }

        internal DateTime Local
        {
            get { return Zulu.AddHours(ZoneHours); }
        }

        /// <summary>
        /// A variable as the simulator reports it; clock, weight and height above ground are computed.
        /// </summary>
        internal object Value(SimObject o, string name)
        {
            switch (name)
            {
                case "ZULU TIME": return Math.Floor(Zulu.TimeOfDay.TotalSeconds);
                case "ZULU DAY OF YEAR": return (double)Zulu.DayOfYear;
                case "ZULU YEAR": return (double)Zulu.Year;
                case "LOCAL TIME": return Math.Floor(Local.TimeOfDay.TotalSeconds);
                case "LOCAL DAY OF YEAR": return (double)Local.DayOfYear;
                case "LOCAL YEAR": return (double)Local.Year;
                case "TIME ZONE OFFSET": return -ZoneHours * 3600;
                case "PLANE ALT ABOVE GROUND": return o.Num("PLANE ALTITUDE") - o.Num("GROUND ALTITUDE");
                case "TOTAL WEIGHT":
                    double total = o.Num("EMPTY WEIGHT") + o.Num("FUEL TOTAL QUANTITY WEIGHT");
                    for (int i = 1; i <= o.Num("PAYLOAD STATION COUNT"); i++)
                    {
                        total += o.Num("PAYLOAD STATION WEIGHT:" + i);
                    }
                    return total;
            }
            object v;
            return o.Vars.TryGetValue(name, out v) ? v : null;
        }

        /// <summary>
        /// Writes a variable. An altitude at or below the ground is put on the ground; a position
        /// written to the user aircraft ends the scenario's route.
        /// </summary>
        internal void Write(SimObject o, string name, object value)
        {
            o.Vars[name] = value;
            if (o == User && (name == "PLANE LATITUDE" || name == "PLANE LONGITUDE" || name == "PLANE ALTITUDE"))
            {
                route = null;
            }
            if (name == "PLANE ALTITUDE" && value is double)
            {
                double ground = o.Num("GROUND ALTITUDE");
                o.Vars[name] = Math.Max((double)value, ground);
                o.Vars["SIM ON GROUND"] = (double)value <= ground + 10 ? 1.0 : 0.0;
            }
        }

        internal void SetZulu(string simEvent, uint data)
        {
            DateTime d = Zulu;
            switch (simEvent)
            {
                case "ZULU_YEAR_SET": d = new DateTime((int)data, 1, 1).AddDays(Math.Min(d.DayOfYear, 365) - 1).Add(d.TimeOfDay); break;
                case "ZULU_DAY_SET": d = new DateTime(d.Year, 1, 1).AddDays((int)data - 1).Add(d.TimeOfDay); break;
                case "ZULU_HOURS_SET": d = d.Date.AddHours(data).AddMinutes(d.Minute).AddSeconds(d.Second); break;
                case "ZULU_MINUTES_SET": d = d.Date.AddHours(d.Hour).AddMinutes(data).AddSeconds(d.Second); break;
            }
            Zulu = DateTime.SpecifyKind(d, DateTimeKind.Utc);
        }

        /// <summary>
        /// Moves the clock and the route on by the wall-clock time since the last call, times the
        /// simulation rate; nothing moves while paused or stopped.
        /// </summary>
        internal void Advance()
        {
            double now = watch.Elapsed.TotalSeconds;
            // Math.Max raises any rate below 1 to 1, so in this stub a slowed simulation still
            // moves the clock and the route at real time; the simulator also runs slower than real
            // time.
            double dt = (now - lastSeconds) * Math.Max(1, User.Num("SIMULATION RATE"));
            lastSeconds = now;
            if (Paused || !Running)
            {
                return;
            }
            Zulu = Zulu.AddSeconds(dt);
            if (route != null)
            {
                routeTime += dt;
                PlayRoute();
            }
        }

        /// <summary>
        /// Finds the route segment a..b holding time t and the fraction f of the way along it.
        /// </summary>
        private static void Segment(List<RoutePoint> points, double t, out RoutePoint a, out RoutePoint b, out double f)
        {
            int i = 0;
            while (i < points.Count - 1 && points[i + 1].T <= t)
            {
                i++;
            }
            a = points[i];
            b = t < a.T || i == points.Count - 1 ? a : points[i + 1];
            f = b.T > a.T ? (t - a.T) / (b.T - a.T) : 0;
        }

        private void PlayRoute()
        {
            RoutePoint a, b;
            double f;
            Segment(route, routeTime, out a, out b, out f);
            Dictionary<string, object> v = User.Vars;
            double alt = a.Alt + (b.Alt - a.Alt) * f;
            bool onGround = a.OnGround && b.OnGround;
            double dist = DistanceFeet(a.Lat, a.Lon, b.Lat, b.Lon);
            double speed = b.T > a.T ? dist / (b.T - a.T) : 0;
            v["PLANE LATITUDE"] = a.Lat + (b.Lat - a.Lat) * f;
            v["PLANE LONGITUDE"] = a.Lon + (b.Lon - a.Lon) * f;
            v["PLANE ALTITUDE"] = alt;
            v["SIM ON GROUND"] = onGround ? 1.0 : 0.0;
            v["VELOCITY BODY Z"] = speed;
            v["VELOCITY WORLD Y"] = b.T > a.T ? (b.Alt - a.Alt) / (b.T - a.T) : 0;
            v["BRAKE PARKING INDICATOR"] = onGround && speed < 0.1 ? 1.0 : 0.0;
            if (dist > 1)
            {
                v["PLANE HEADING DEGREES TRUE"] = Bearing(a.Lat, a.Lon, b.Lat, b.Lon);
            }
            List<RoutePoint> ground = route.FindAll(p => p.OnGround);
            if (onGround)
            {
                v["GROUND ALTITUDE"] = alt;
            }
            else if (ground.Count > 0)
            {
                Segment(ground, routeTime, out a, out b, out f);
                v["GROUND ALTITUDE"] = a.Alt + (b.Alt - a.Alt) * Math.Max(0, f);
            }
            if (routeTime >= route[route.Count - 1].T)
            {
                route = null;
            }
        }

        private static double Rad(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        private static double DistanceFeet(double lat1, double lon1, double lat2, double lon2)
        {
            double h = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2)
                + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
            return 2 * 20902231 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }

        internal static double DistanceMeters(SimObject a, SimObject b)
        {
            return DistanceFeet(a.Latitude, a.Longitude, b.Latitude, b.Longitude) * 0.3048;
        }

        private static double Bearing(double lat1, double lon1, double lat2, double lon2)
        {
            double y = Math.Sin(Rad(lon2 - lon1)) * Math.Cos(Rad(lat2));
            double x = Math.Cos(Rad(lat1)) * Math.Sin(Rad(lat2)) - Math.Sin(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Cos(Rad(lon2 - lon1));
            return (Math.Atan2(y, x) + 2 * Math.PI) % (2 * Math.PI);
        }

        /// <summary>
        /// A bare file name goes to the simulator's documents folder; a name without extension gets
        /// the given one.
        /// </summary>
        internal static string Resolve(string name, string extension)
        {
            string path = name ?? "";
            if (Path.GetFileName(path) == path)
            {
                path = Path.Combine(DocumentsFolder, path);
            }
            if (Path.GetExtension(path).Length == 0)
            {
                path += extension;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        private static string Dms(double value, string positive, string negative)
        {
            long h = (long)Math.Round(Math.Abs(value) * 360000);
            return string.Format(Inv, "{0}{1}° {2}' {3:0.00}\"", value < 0 ? negative : positive, h / 360000, h / 6000 % 60, h % 6000 / 100.0);
        }

        private static double ParseDms(string s)
        {
            double[] n = Regex.Matches(s, @"[0-9]+(\.[0-9]+)?").Cast<Match>().Select(m => Num(m.Value)).ToArray();
            double v = (n.Length > 0 ? n[0] : 0) + (n.Length > 1 ? n[1] / 60 : 0) + (n.Length > 2 ? n[2] / 3600 : 0);
            string t = s.TrimStart();
            return t.StartsWith("S") || t.StartsWith("W") || t.StartsWith("-") ? -v : v;
        }

        private static string Deg(double radians)
        {
            return (radians * 180 / Math.PI).ToString("0.00", Inv);
        }

        /// <summary>
        /// Writes the user aircraft's flight in the simulator's XML flight file layout (.fxml).
        /// </summary>
        internal void SaveFlight(string path, string title, string description)
        {
            SimObject u = User;
            DateTime local = Local;
            string[] seasons = { "Winter", "Winter", "Spring", "Spring", "Spring", "Summer", "Summer", "Summer", "Fall", "Fall", "Fall", "Winter" };
            double alt = u.Altitude;
            bool plan = !string.IsNullOrEmpty(FlightPlan);
            List<KeyValuePair<string, string[]>> sections = new List<KeyValuePair<string, string[]>>
            {
                Section("Main", "Title", title, "Description", description),
                Section("DateTimeSeason", "Season", seasons[local.Month - 1], "Year", local.Year.ToString(Inv), "Day", local.DayOfYear.ToString(Inv),
                    "Hours", local.Hour.ToString(Inv), "Minutes", local.Minute.ToString(Inv), "Seconds", local.Second.ToString(Inv)),
                Section("Sim.0", "Sim", u.Title),
                Section("SimVars.0", "Latitude", Dms(u.Latitude, "N", "S"), "Longitude", Dms(u.Longitude, "E", "W"),
                    "Altitude", (alt < 0 ? "-" : "+") + Math.Abs(alt).ToString("000000.00", Inv),
                    "Pitch", Deg(u.Num("PLANE PITCH DEGREES")), "Bank", Deg(u.Num("PLANE BANK DEGREES")), "Heading", Deg(u.Num("PLANE HEADING DEGREES TRUE")),
                    "SimOnGround", u.Num("SIM ON GROUND") != 0 ? "True" : "False", "ZVelBodyAxis", u.Num("VELOCITY BODY Z").ToString("0.00", Inv)),
                Section("ATC_Aircraft.0", "ActiveFlightPlan", plan ? "True" : "False", "RequestedFlightPlan", "False")
            };
            if (plan)
            {
                sections.Add(Section("ATC_ActiveFlightPlan.0", "path", FlightPlan));
            }
            new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement("SimBase.Document", new XAttribute("Type", "Flight"), new XAttribute("version", "1,0"),
                    new XElement("Descr", "AceXML Document"),
                    new XElement("Flight.Sections", sections.Select(s => new XElement("Section", new XAttribute("Name", s.Key),
                        Enumerable.Range(0, s.Value.Length / 2).Select(i => new XElement("Property",
                            new XAttribute("Name", s.Value[2 * i]), new XAttribute("Value", s.Value[2 * i + 1] ?? "")))))))).Save(path);
        }

        private static KeyValuePair<string, string[]> Section(string name, params string[] properties)
        {
            return new KeyValuePair<string, string[]>(name, properties);
        }

        /// <summary>
        /// Reads a flight file (.flt as text, anything else as XML) and puts the user aircraft there
        /// with its title, the clock at its local time and its flight plan if that file exists.
        /// </summary>
        internal bool LoadFlight(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            Dictionary<string, string> p = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (Path.GetExtension(path).Equals(".flt", StringComparison.OrdinalIgnoreCase))
            {
                string section = "";
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    int eq = line.IndexOf('=');
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = line.Substring(1, line.Length - 2);
                    }
                    else if (eq > 0)
                    {
                        p[section + "/" + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            else
            {
                foreach (XElement s in XDocument.Load(path).Descendants("Section"))
                {
                    foreach (XElement e in s.Elements("Property"))
                    {
                        p[(string)s.Attribute("Name") + "/" + (string)e.Attribute("Name")] = (string)e.Attribute("Value") ?? "";
                    }
                }
            }
            SimObject u = User;
            string v;
            if (p.TryGetValue("Sim.0/Sim", out v))
            {
                u.Vars["TITLE"] = v;
            }
            if (p.TryGetValue("SimVars.0/Latitude", out v))
            {
                Write(u, "PLANE LATITUDE", ParseDms(v));
            }
            if (p.TryGetValue("SimVars.0/Longitude", out v))
            {
                Write(u, "PLANE LONGITUDE", ParseDms(v));
            }
            bool onGround = p.TryGetValue("SimVars.0/SimOnGround", out v) && (v.Equals("True", StringComparison.OrdinalIgnoreCase) || v == "1");
            if (p.TryGetValue("SimVars.0/Altitude", out v))
            {
                if (onGround)
                {
                    u.Vars["GROUND ALTITUDE"] = Num(v);
                }
                Write(u, "PLANE ALTITUDE", Num(v));
            }
            u.Vars["SIM ON GROUND"] = onGround ? 1.0 : 0.0;
            string[] angles = { "Pitch", "PLANE PITCH DEGREES", "Bank", "PLANE BANK DEGREES", "Heading", "PLANE HEADING DEGREES TRUE" };
            for (int i = 0; i < angles.Length; i += 2)
            {
                if (p.TryGetValue("SimVars.0/" + angles[i], out v))
                {
                    u.Vars[angles[i + 1]] = Rad(Num(v));
                }
            }
            if (p.TryGetValue("SimVars.0/ZVelBodyAxis", out v))
            {
                u.Vars["VELOCITY BODY Z"] = Num(v);
            }
            string year, day, hours, minutes, seconds;
            if (p.TryGetValue("DateTimeSeason/Year", out year) && p.TryGetValue("DateTimeSeason/Day", out day)
                && p.TryGetValue("DateTimeSeason/Hours", out hours) && p.TryGetValue("DateTimeSeason/Minutes", out minutes))
            {
                DateTime local = new DateTime((int)Num(year), 1, 1).AddDays(Num(day) - 1).AddHours(Num(hours)).AddMinutes(Num(minutes))
                    .AddSeconds(p.TryGetValue("DateTimeSeason/Seconds", out seconds) ? Num(seconds) : 0);
                Zulu = DateTime.SpecifyKind(local.AddHours(-ZoneHours), DateTimeKind.Utc);
            }
            if (p.TryGetValue("ATC_ActiveFlightPlan.0/path", out v) && File.Exists(v))
            {
                FlightPlan = v;
            }
            return true;
        }

        /// <summary>
        /// Writes a small recording file (a stand-in, not a simulator recording).
        /// </summary>
        internal void SaveRecording(string path, string title, string description, DateTime started)
        {
            SimObject u = User;
            File.WriteAllText(path, string.Format(Inv,
                "Stand-in recording, not a simulator recording\r\nTitle={0}\r\nDescription={1}\r\nAircraft={2}\r\nStarted={3:u}\r\nStopped={4:u}\r\nPosition={5:0.000000},{6:0.000000},{7:0.0}\r\n",
                title, description, u.Title, started, Zulu, u.Latitude, u.Longitude, u.Altitude));
        }
    }
}
