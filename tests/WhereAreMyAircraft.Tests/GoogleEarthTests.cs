/*
 * Kml22 checks KML output against a reduced KML 2.2 table of parents, child order and value
 * formats, and returns the coordinate tuples it found. GoogleEarthTests drive the running program
 * through ProgramHost (clicks, forms, UI-thread calls) and the simulator through StandIn. They
 * then unpack or load the KMZ or KML files the program wrote and check them with Kml22. The tests
 * share the program, its position database, its Definitions profile and the simulated world. For
 * that reason, each test undoes its changes in finally: it removes its saved position, resets the
 * world, reconnects or restores settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using LockheedMartin.Prepar3D.SimConnect;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.KML;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    /// <summary>
    /// Checks that a document is KML 2.2 as Google Earth reads it: every element in the KML
    /// namespace, known to the schema and in schema order under its parent, one geometry per
    /// placemark, coordinate tuples in range and enumerations with schema values.
    /// </summary>
    public static class Kml22
    {
        /// <summary>
        /// Every element must be in this namespace, and elements are looked up as Ns plus a local
        /// name.
        /// </summary>
        public static readonly XNamespace Ns = "http://www.opengis.net/kml/2.2";
        /// <summary>
        /// A space-separated group of names that share one rank, so features of these kinds may
        /// follow each other in any mix.
        /// </summary>
        private const string Feature = "Placemark Folder Document NetworkLink ScreenOverlay";
        /// <summary>
        /// Maps a parent's local name to its ordered slots; a slot is one name or several
        /// space-separated names of equal rank. In Placemark, for example, name is rank 0, Style
        /// rank 5 and any geometry rank 6.
        /// </summary>
        private static readonly Dictionary<string, string[]> Order = new Dictionary<string, string[]>
        {
            { "kml", new[] { "NetworkLinkControl", Feature } },
            { "Document", new[] { "name", "visibility", "open", "description", "LookAt Camera", "Style", Feature } },
            { "Folder", new[] { "name", "visibility", "open", "description", "LookAt Camera", "Style", Feature } },
            { "Placemark", new[] { "name", "visibility", "open", "description", "LookAt Camera", "Style", "Point LineString Polygon Model" } },
            { "NetworkLink", new[] { "name", "visibility", "open", "description", "refreshVisibility", "flyToView", "Link" } },
            { "ScreenOverlay", new[] { "name", "Icon", "overlayXY", "screenXY", "rotationXY", "size" } },
            { "Style", new[] { "IconStyle", "LabelStyle", "LineStyle", "PolyStyle", "BalloonStyle", "ListStyle" } },
            { "IconStyle", new[] { "color", "colorMode", "scale", "heading", "Icon", "hotSpot" } },
            { "LabelStyle", new[] { "color", "colorMode", "scale" } },
            { "LineStyle", new[] { "color", "colorMode", "width" } },
            { "PolyStyle", new[] { "color", "colorMode", "fill", "outline" } },
            { "ListStyle", new[] { "listItemType" } },
            { "Icon", new[] { "href", "refreshMode", "refreshInterval" } },
            { "Link", new[] { "href", "refreshMode", "refreshInterval" } },
            { "Point", new[] { "extrude", "altitudeMode", "coordinates" } },
            { "LineString", new[] { "extrude", "tessellate", "altitudeMode", "coordinates" } },
            { "LookAt", new[] { "longitude", "latitude", "altitude", "heading", "tilt", "range", "altitudeMode" } },
            { "Camera", new[] { "longitude", "latitude", "altitude", "heading", "tilt", "roll", "altitudeMode" } },
            { "Model", new[] { "altitudeMode", "Location", "Orientation", "Scale", "Link", "ResourceMap" } },
            { "Location", new[] { "longitude", "latitude", "altitude" } },
            { "Orientation", new[] { "heading", "tilt", "roll" } },
            { "Scale", new[] { "x", "y", "z" } },
            { "ResourceMap", new[] { "Alias" } },
            { "Alias", new[] { "targetHref", "sourceHref" } },
        };

        /// <summary>
        /// Validates the document and returns its coordinate tuples (longitude, latitude, altitude in
        /// metres) in document order.
        /// </summary>
        public static List<double[]> Check(XDocument doc)
        {
            // The root must be kml in the KML namespace.
            Assert.Equal(Ns + "kml", doc.Root.Name);
            // Walks the root and every element below it, so each element's children are checked
            // against that element's own entry.
            foreach (XElement e in doc.Root.DescendantsAndSelf())
            {
                Assert.Equal(Ns, e.Name.Namespace);
                string[] order;
                // Elements with no entry, such as coordinates, href or scale, pass only as leaves
                // with text and no child elements.
                if (!Order.TryGetValue(e.Name.LocalName, out order))
                {
                    Assert.False(e.HasElements, "unknown KML element " + e.Name.LocalName);
                    continue;
                }
                // Starting at -1 lets the first child have any rank.
                int last = -1;
                foreach (XElement c in e.Elements())
                {
                    // The rank is the index of the slot whose space-separated names include the
                    // child's name, or -1. Children name, Style and Point of a Placemark give 0, 5
                    // and 6.
                    int rank = Array.FindIndex(order, o => o.Split(' ').Contains(c.Name.LocalName));
                    Assert.True(rank >= 0, c.Name.LocalName + " in " + e.Name.LocalName);
                    // An equal rank is allowed, so repeated elements such as several Placemarks in
                    // a Folder pass; a lower rank fails.
                    Assert.True(rank >= last, c.Name.LocalName + " out of order in " + e.Name.LocalName);
                    // The geometry slot is Placemark's last, so any child after a geometry is also
                    // in that slot. A second geometry therefore always repeats the last rank and
                    // fails here.
                    Assert.False(rank == last && e.Name.LocalName == "Placemark" && rank == order.Length - 1, "two geometries in a Placemark");
                    last = rank;
                }
            }
            // altitudeMode may only take these three values.
            foreach (XElement e in doc.Descendants(Ns + "altitudeMode"))
                Assert.Contains(e.Value, new[] { "clampToGround", "relativeToGround", "absolute" });
            // A KML color is eight hex digits with no leading '#'.
            foreach (XElement e in doc.Descendants(Ns + "color"))
                Assert.Matches("^[0-9a-fA-F]{8}$", e.Value);
            // An id is an XML ID: a name that starts with a letter, unique in the document.
            List<string> ids = doc.Descendants().Select(e => (string)e.Attribute("id")).Where(i => i != null).ToList();
            // The first character must be a letter or underscore, and the rest letters, digits,
            // '_', '.' or '-'.
            Assert.All(ids, i => Assert.Matches("^[A-Za-z_][A-Za-z0-9_.-]*$", i));
            // Any duplicate id makes the distinct count smaller than the total.
            Assert.Equal(ids.Count, ids.Distinct().Count());
            // Tuples of the whole document, so the caller gets every coordinate of every geometry.
            return Tuples(doc.Root);
        }

        /// <summary>
        /// The coordinate tuples (longitude, latitude, altitude) under an element, checked for range.
        /// </summary>
        public static List<double[]> Tuples(XElement element)
        {
            // Several coordinates elements add their tuples in document order.
            List<double[]> tuples = new List<double[]>();
            // DescendantsAndSelf lets the caller pass a coordinates element itself, or any
            // ancestor such as a Placemark or Folder.
            foreach (XElement e in element.DescendantsAndSelf(Ns + "coordinates"))
            {
                // Tuples are separated by any whitespace; empty entries are dropped, so line
                // breaks around the text do no harm.
                foreach (string t in e.Value.Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Parsed with the invariant culture, so '.' is the decimal separator. A tuple
                    // written with decimal commas splits into too many parts or fails to parse.
                    double[] v = t.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    // Altitude is optional: two or three values per tuple.
                    Assert.InRange(v.Length, 2, 3);
                    // KML puts longitude first and latitude second.
                    Assert.InRange(v[0], -180, 180);
                    Assert.InRange(v[1], -90, 90);
                    tuples.Add(v);
                }
            }
            return tuples;
        }

        /// <summary>
        /// Unpacks a KMZ into a new folder; entries are the packed files (relative paths) and the
        /// document is its first KML file, as Google Earth takes it.
        /// </summary>
        public static XDocument FromKmz(string kmz, out string[] entries)
        {
            // A new GUID-named folder, so repeated runs never unpack into the same place.
            string dir = Path.Combine(Path.GetTempPath(), "kmz-" + Guid.NewGuid());
            ZipFile.ExtractToDirectory(kmz, dir);
            string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
            // Paths relative to the folder, with '/' separators and sorted, in the form an href
            // inside the KML uses.
            entries = files.Select(f => f.Substring(dir.Length + 1).Replace('\\', '/')).OrderBy(f => f).ToArray();
            // The first file ending in .kml in the listed order; First throws when the archive has
            // none.
            XDocument doc = XDocument.Load(files.First(f => f.EndsWith(".kml")));
            // The document was loaded into memory, so the unpacked folder can be deleted before
            // returning.
            Directory.Delete(dir, true);
            return doc;
        }

        /// <summary>
        /// True when the tuple's latitude (index 1) and longitude (index 0) are each within 1e-6
        /// degrees, about 0.1 m of latitude.
        /// </summary>
        public static bool Near(double[] tuple, double latitude, double longitude)
        {
            return Math.Abs(tuple[1] - latitude) < 1e-6 && Math.Abs(tuple[0] - longitude) < 1e-6;
        }
    }

    /// <summary>
    /// Each test works on the one program instance that ProgramHost holds, so the order of tests
    /// must not matter; hence the cleanup in finally blocks.
    /// </summary>
    public class GoogleEarthTests
    {
        /// <summary>
        /// Closes the program's message box and gives its text, or null when none opened.
        /// </summary>
        internal static string CloseMessageBox()
        {
            // Null from OpenForm means no form of that name was found, and then no message box was
            // shown.
            Form box = ProgramHost.OpenForm<Form>(10, "MessageBoxForm");
            if (box == null)
                return null;
            // The text is read from the form's field before the form is closed.
            string text = ProgramHost.Get<string>(box, "msgbox_text");
            // The form is closed on the UI thread through Ui, as WinForms controls must be used
            // from the thread that made them.
            ProgramHost.Ui(() => box.Close());
            return text;
        }

        /// <summary>
        /// Parks the user aircraft at a position and saves it with "Save position now"; gives the
        /// saved position, selected in the main window's list.
        /// </summary>
        private static AircraftPosition SavePosition(double latitude, double longitude)
        {
            // Connecting first makes sure the program receives the variable changes made below.
            MainDialog main = ProgramHost.Connect();
            StandIn.SetVariable("PLANE LATITUDE", latitude);
            StandIn.SetVariable("PLANE LONGITUDE", longitude);
            // With zero speed the WaitFor below can see the aircraft stopped, not only moved.
            StandIn.SetVariable("VELOCITY BODY Z", 0);
            // Save is clicked only after the program's own view of the user position shows the new
            // latitude and zero speed.
            Assert.True(ProgramHost.WaitFor(() => Math.Abs(main.userPosition.Latitude - latitude) < 1e-7 && main.userPosition.Speed == 0));
            Assert.True(ProgramHost.Click("buttonSave"));
            // A TimedMessage confirms the save; the wait lasts until it closes or hides.
            Helpers.TimedMessage saved = ProgramHost.OpenForm<Helpers.TimedMessage>(10);
            Assert.NotNull(saved);
            Assert.True(ProgramHost.WaitFor(() => saved.IsDisposed || !saved.Visible, 10));
            ComboBox list = ProgramHost.Get<ComboBox>("comboBoxPlaneModels");
            return ProgramHost.Ui(() =>
            {
                // Single fails if no saved position or more than one matches within 1e-7 degrees.
                // For this reason each test parks at its own coordinates, 47.4467, 47.4473 and
                // 47.4479.
                AircraftPosition pos = Definitions.Instance.database.positions.Single(p => Math.Abs(p.latitude - latitude) < 1e-7 && Math.Abs(p.longitude - longitude) < 1e-7);
                // Selecting the entry makes it the aircraft that the static view looks at.
                list.SelectedItem = list.Items.Cast<ComboItem>().Single(c => c.guid == pos.guid);
                return pos;
            });
        }

        /// <summary>
        /// Removes the position, writes the database and refreshes the combo box in one UI-thread
        /// call, so list and database agree afterwards.
        /// </summary>
        private static void Remove(AircraftPosition pos)
        {
            MainDialog main = ProgramHost.Main;
            ProgramHost.Ui(() =>
            {
                Definitions.Instance.database.positions.Remove(pos);
                Definitions.Instance.WritePositionDatabase(false);
                main.ReloadPositionCombobox();
            });
        }

        /// <summary>
        /// Tuples of all Placemarks with exactly this name, or an empty list when there are none.
        /// </summary>
        private static List<double[]> Named(XDocument doc, string name)
        {
            return doc.Descendants(Kml22.Ns + "Placemark").Where(p => (string)p.Element(Kml22.Ns + "name") == name).SelectMany(p => Kml22.Tuples(p)).ToList();
        }

        // Each save of the position database writes WAMA_Google_Maps_Export.kmz: valid KML with a
        // pin for every saved position, the new one included, and the pin image packed in.
        [Fact]
        public void SavingAPositionWritesTheFullExport()
        {
            AircraftPosition pos = SavePosition(47.4467, -122.3051);
            try
            {
                // The export goes to GeExportPath when that folder exists; otherwise kmzFile is
                // used.
                string kmz = ProgramHost.Ui(() => Directory.Exists(Definitions.Instance.GeExportPath)
                    ? Path.Combine(Definitions.Instance.GeExportPath, "WAMA_Google_Maps_Export.kmz") : Definitions.Instance.kmzFile);
                // A write time within the last 10 seconds shows that this save wrote the file.
                Assert.True(File.GetLastWriteTime(kmz) > DateTime.Now.AddSeconds(-10));
                string[] packed;
                XDocument doc = Kml22.FromKmz(kmz, out packed);
                List<double[]> pins = Kml22.Check(doc);
                // One tuple per saved position: every pin has a single point and the export holds
                // no other coordinates.
                Assert.Equal(ProgramHost.Ui(() => Definitions.Instance.database.positions.Count), pins.Count);
                // Altitude is the saved feet in whole metres: 433 ft × 0.3048 = 131.98, rounded to
                // 132.
                Assert.Contains(Named(doc, pos.title), t => Kml22.Near(t, 47.4467, -122.3051) && t[2] == Math.Round(pos.altitude * 0.3048));
                // The plain export has no LookAt on its Document; the static view below adds one.
                Assert.Null(doc.Root.Element(Kml22.Ns + "Document").Element(Kml22.Ns + "LookAt"));
                string icon = doc.Descendants(Kml22.Ns + "href").First().Value;
                // The pin icon is either a web URL or a file packed in the KMZ.
                Assert.True(icon.StartsWith("http") || packed.Contains(icon), icon);
            }
            finally
            {
                // Removing the position keeps the counts and Single lookups of other tests
                // correct.
                Remove(pos);
            }
        }

        // Without a connection, "GE Static view" writes WAMA_Google_Maps_View.kmz looking at the
        // selected aircraft from 500 m, with the pins drawn larger; Google Earth can't be opened
        // here and the program says so.
        [Fact]
        public void StaticViewWithoutConnectionLooksAtTheSelectedAircraft()
        {
            AircraftPosition pos = SavePosition(47.4473, -122.3066);
            MainDialog main = ProgramHost.Main;
            try
            {
                StandIn.SendSystemEvent("Quit");
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<object>(main, "simconnect") == null));
                Assert.True(ProgramHost.Click("buttonGoogleEarth"));
                // The view file is still written when Google Earth can't be opened.
                Assert.Equal("Opening Google Earth failed!", CloseMessageBox());
                string[] packed;
                // The static view is written to tempKmzFile, not to the export file.
                XDocument doc = Kml22.FromKmz(ProgramHost.Ui(() => Definitions.Instance.tempKmzFile), out packed);
                Kml22.Check(doc);
                XElement look = doc.Root.Element(Kml22.Ns + "Document").Element(Kml22.Ns + "LookAt");
                Assert.Equal(47.4473, (double)look.Element(Kml22.Ns + "latitude"), 7);
                Assert.Equal(-122.3066, (double)look.Element(Kml22.Ns + "longitude"), 7);
                // Compared as text, so the altitude must be written exactly as "500".
                Assert.Equal("500", look.Element(Kml22.Ns + "altitude").Value);
                // Every IconStyle in the view has scale 2.
                Assert.All(doc.Descendants(Kml22.Ns + "IconStyle"), s => Assert.Equal("2", s.Element(Kml22.Ns + "scale").Value));
                // Only one Folder: without a connection there is no flight plan folder.
                Assert.Single(doc.Descendants(Kml22.Ns + "Folder"));
            }
            finally
            {
                // Reconnecting leaves the program connected for the next test, as SavePosition and
                // the other tests expect.
                ProgramHost.Connect();
                Remove(pos);
            }
        }

        // Connected, the static view asks the simulator for its flight plan and draws the active
        // plan as a line through its waypoints beside the saved positions.
        [Fact]
        public void StaticViewWithAnActiveFlightPlanDrawsThePlan()
        {
            AircraftPosition pos = SavePosition(47.4479, -122.3081);
            // A GUID in the name keeps runs from sharing the plan file.
            string pln = Path.Combine(Path.GetTempPath(), "plan-" + Guid.NewGuid() + ".pln");
            // Each waypoint is latitude, longitude and altitude in feet; the first and last carry
            // airport altitudes.
            double[][] wps = { new[] { 47.4490, -122.3093, 433 }, new[] { 47.60, -122.40, 0 }, new[] { 47.75, -122.50, 0 }, new[] { 47.9063, -122.2815, 606 } };
            // Formats the magnitude as degrees, minutes and seconds to 0.01": 47.4490 gives 47°
            // 26' 56.4". The sign is dropped because the N and W letters in the string carry it.
            Func<double, string> dms = v => Math.Truncate(Math.Abs(v)) + "° " + Math.Truncate(Math.Abs(v) % 1 * 60) + "' " + Math.Round(Math.Abs(v) * 3600 % 60, 2).ToString(CultureInfo.InvariantCulture) + "\"";
            // An AceXML flight plan with a cruise altitude of 3500.4 and one User waypoint per
            // row. Altitude is written as "+000433.00" for 433.
            File.WriteAllText(pln, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SimBase.Document Type=\"AceXML\" version=\"1,0\"><FlightPlan.FlightPlan>"
                + "<FPType>VFR</FPType><CruisingAlt>3500.4</CruisingAlt><DepartureID>KSEA</DepartureID><DestinationID>KPAE</DestinationID>"
                + string.Concat(wps.Select((w, i) => "<ATCWaypoint id=\"WP" + i + "\"><ATCWaypointType>User</ATCWaypointType><WorldPosition>N" + dms(w[0]) + ",W" + dms(w[1])
                    + ",+" + w[2].ToString("000000.00", CultureInfo.InvariantCulture) + "</WorldPosition></ATCWaypoint>"))
                + "</FlightPlan.FlightPlan></SimBase.Document>");
            MainDialog main = ProgramHost.Main;
            try
            {
                StandIn.Current.FlightPlanLoad(pln);
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<object>(main, "currentFlightPlan") != null));
                // Read where the decimal separator is a comma, the plan keeps its cruise altitude.
                Assert.Equal(3500, ProgramHost.Ui(() =>
                {
                    // Under de-DE the decimal separator is a comma, yet 3500.4 must still read as
                    // a cruise altitude of 3500.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    return new AiFlightPlan(pln).cruiseAlt;
                }));
                // One second of slack before the click, so a write made just after it still counts
                // as new.
                DateTime before = DateTime.Now.AddSeconds(-1);
                Assert.True(ProgramHost.Click("buttonGoogleEarth"));
                Assert.Equal("Opening Google Earth failed!", CloseMessageBox());
                string view = ProgramHost.Ui(() => Definitions.Instance.tempKmzFile);
                Assert.True(File.GetLastWriteTime(view) >= before);
                string[] packed;
                XDocument doc = Kml22.FromKmz(view, out packed);
                Kml22.Check(doc);
                // Single fails if the "Current Flightplan" folder is missing or appears twice.
                XElement plan = doc.Descendants(Kml22.Ns + "Folder").Single(f => f.Element(Kml22.Ns + "name").Value == "Current Flightplan");
                List<double[]> line = Kml22.Tuples(plan);
                // Every waypoint must lie within 1e-3 degrees of some tuple of the plan, which
                // allows for the 0.01" rounding in the file.
                Assert.All(wps, w => Assert.Contains(line, t => Math.Abs(t[1] - w[0]) < 1e-3 && Math.Abs(t[0] - w[1]) < 1e-3));
                Assert.Contains(Named(doc, pos.title), t => Kml22.Near(t, 47.4479, -122.3081));
            }
            finally
            {
                // Deactivating and waiting for currentFlightPlan to clear leaves no plan behind;
                // Reset then clears the flight plan path of the world.
                StandIn.SendSystemEvent("FlightPlanDeactivated");
                ProgramHost.WaitFor(() => ProgramHost.Get<object>(main, "currentFlightPlan") == null);
                StandIn.Reset();
                Remove(pos);
                File.Delete(pln);
            }
        }

        /// <summary>
        /// A mouse click on a check box or radio button as the user gives it: it changes the state
        /// and raises Click.
        /// </summary>
        private static void UserClick(Form form, string name)
        {
            // OnClick is protected, so it is called by reflection. On a check box or radio button
            // it changes Checked as a user click does and raises Click, which setting Checked
            // directly would not do.
            Control c = ProgramHost.Get<Control>(form, name);
            ProgramHost.Ui(() => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty }));
        }

        private static XDocument LoadWhenWritten(string file, Func<XDocument, bool> holds)
        {
            // Loading is retried because a file still being written fails to parse; such a failure
            // counts as not yet written.
            XDocument doc = null;
            Assert.True(ProgramHost.WaitFor(() =>
            {
                // Each attempt loads the file again, so the document handed back is the one that
                // met the condition.
                try { doc = XDocument.Load(file); } catch (Exception) { return false; }
                return holds(doc);
            }, 10), file);
            return doc;
        }

        // The live view settings go into the profile as they are changed (the folder through the
        // folder dialog); Start writes Wama_Live.kml with the user aircraft every interval and the
        // loop file that makes Google Earth reload it; the file follows the aircraft, shows a 3D
        // model when chosen, and is no longer written after Stop, also when stopped before the
        // first export.
        [Fact]
        public void LiveViewRefreshesWamaLiveWhileConnected()
        {
            MainDialog main = ProgramHost.Connect();
            Definitions p = Definitions.Instance;
            // Six profile settings, restored in the same order in finally.
            object[] saved = ProgramHost.Ui(() => new object[] { p.GeLivePath, p.GeLiveInterval, p.GeAutoStart, p.GeFollowMe, p.GeUseAircraft3DModels, p.GeShowAircraftLabels });
            string dir = Path.Combine(Path.GetTempPath(), "live-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            string live = Path.Combine(dir, "Wama_Live.kml");
            try
            {
                Assert.True(ProgramHost.Click("iBGeLiveView"));
                GoogleEarthStarter ges = ProgramHost.OpenForm<GoogleEarthStarter>(10);
                Assert.NotNull(ges);
                Assert.True(ProgramHost.Click(ges, "bChangeKml"));
                // The folder dialog is found as a DialogForm whose owner field holds the
                // FolderBrowserDialog.
                Form dialog = ProgramHost.OpenForm<Form>(10, "DialogForm");
                FolderBrowserDialog browse = ProgramHost.Get<FolderBrowserDialog>(dialog, "owner");
                // Post queues the choice of folder and the OK click without waiting for them to
                // finish.
                ProgramHost.Post(() =>
                {
                    browse.SelectedPath = dir;
                    ProgramHost.Get<Button>(browse, "okButton").PerformClick();
                });
                // The profile takes the new folder once the dialog closes.
                Assert.True(ProgramHost.WaitFor(() => p.GeLivePath == dir, 10));
                Assert.Equal(dir, ProgramHost.Ui(() => ProgramHost.Get<TextBox>(ges, "tbKMLPath").Text));
                ProgramHost.Ui(() => ProgramHost.Get<NumericUpDown>(ges, "nudKmlSeconds").Value = 1);
                // UserClick toggles, so each box is clicked only when its state must change: auto
                // start off, follow off, labels on, icons chosen.
                if (ProgramHost.Ui(() => p.GeAutoStart)) UserClick(ges, "cbAutoStart");
                if (ProgramHost.Ui(() => p.GeFollowMe)) UserClick(ges, "cbFollowMe");
                if (!ProgramHost.Ui(() => p.GeShowAircraftLabels)) UserClick(ges, "cbLabels");
                UserClick(ges, "rbIcons");
                // The expected profile: interval 1, no auto start, no follow, icons rather than 3D
                // models, and labels shown.
                Assert.Equal(new object[] { 1, false, false, false, true }, ProgramHost.Ui(() => new object[] { p.GeLiveInterval, p.GeAutoStart, p.GeFollowMe, p.GeUseAircraft3DModels, p.GeShowAircraftLabels }));

                // The stand-in sends a first sample within 50 ms, so one is on its way at Stop.
                ProgramHost.Ui(() =>
                {
                    // Start and Stop are pressed in one UI call 200 ms apart, so the sample sent
                    // in between is handled only after Stop.
                    ProgramHost.Get<Button>(ges, "bStart").PerformClick();
                    Thread.Sleep(200);
                    ProgramHost.Get<Button>(ges, "bStop").PerformClick();
                });
                // 2.5 s is more than two intervals of 1 s, yet no file may appear after that early
                // Stop.
                Thread.Sleep(2500);
                Assert.False(File.Exists(live));
                Assert.False(ProgramHost.Get<bool>(main, "geLiveActive"));
                Assert.True(ProgramHost.Click(ges, "bStart"));
                // The position is read before the wait, so the User pin is compared with where the
                // aircraft was.
                double lat = main.userPosition.Latitude, lon = main.userPosition.Longitude;
                XDocument doc = LoadWhenWritten(live, d => Named(d, "User").Any());
                Kml22.Check(doc);
                Assert.True(Kml22.Near(Named(doc, "User").Single(), lat, lon));
                Assert.True(ProgramHost.Get<bool>(main, "geLiveActive"));
                // The loop file is written beside Wama_Live.kml.
                XDocument loop = XDocument.Load(Path.Combine(dir, "WAMA_Live_Loop.kml"));
                Kml22.Check(loop);
                XElement link = loop.Descendants(Kml22.Ns + "Link").Single();
                // The link's children are href, refreshMode and refreshInterval: the live file,
                // reloaded on interval every 1 second.
                Assert.Equal(new[] { live, "onInterval", "1" }, link.Elements().Select(e => e.Value));
                // The loop file's view starts at the aircraft's latitude.
                Assert.Equal(lat, (double)loop.Descendants(Kml22.Ns + "latitude").Single(), 7);

                // Moving north by 0.01 degrees (about 1.1 km) must show up in a later write of the
                // live file.
                StandIn.SetVariable("PLANE LATITUDE", lat + 0.01);
                doc = LoadWhenWritten(live, d => Named(d, "User").Any(t => Kml22.Near(t, lat + 0.01, lon)));
                Kml22.Check(doc);
                // After the switch to 3D models, the Model's Location follows the moved aircraft.
                UserClick(ges, "rbModels");
                doc = LoadWhenWritten(live, d => d.Descendants(Kml22.Ns + "Model").Any());
                Kml22.Check(doc);
                Assert.Equal(lat + 0.01, (double)doc.Descendants(Kml22.Ns + "Model").First().Element(Kml22.Ns + "Location").Element(Kml22.Ns + "latitude"), 7);

                // After Stop, 1.5 s allows a write already under way to land; then the write time
                // must stay the same for 2.5 s.
                Assert.True(ProgramHost.Click(ges, "bStop"));
                Assert.True(ProgramHost.WaitFor(() => !ProgramHost.Get<bool>(main, "geLiveActive")));
                Thread.Sleep(1500);
                DateTime last = File.GetLastWriteTime(live);
                Thread.Sleep(2500);
                Assert.Equal(last, File.GetLastWriteTime(live));
                Assert.True(ProgramHost.Click(ges, "buttonClose"));
                Assert.True(ProgramHost.WaitFor(() => !ges.Visible));
            }
            finally
            {
                // Live view is stopped if a failure left it running, and the settings are put back
                // on the UI thread before the folder is deleted.
                ProgramHost.Ui(() =>
                {
                    if (main.geLiveActive) main.ToggleGeLive();
                    p.GeLivePath = (string)saved[0];
                    p.GeLiveInterval = (int)saved[1];
                    p.GeAutoStart = (bool)saved[2];
                    p.GeFollowMe = (bool)saved[3];
                    p.GeUseAircraft3DModels = (bool)saved[4];
                    p.GeShowAircraftLabels = (bool)saved[5];
                });
                StandIn.Reset();
                Directory.Delete(dir, true);
            }
        }
    }
}
