using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using LockheedMartin.Prepar3D.SimConnect;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.Logbook;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    /// <summary>
    /// Two flights that the program logs against the stand-in, once for the logbook tests: a Mooney
    /// from KSEA to KBFI with its route, a screenshot and a recorded landing, then a Cub back to KSEA
    /// with route logging off.
    /// </summary>
    public class LoggedFlights : IDisposable
    {
        public const string Mooney = "Logbook Test Mooney", Cub = "Logbook Test Cub";
        public LogEntry First, Second;
        private readonly object[] settings;
        private readonly List<string> airports = new List<string>();
        private readonly string scenario = Environment.GetEnvironmentVariable("SIMCONNECT_STANDIN_SCENARIO");

        public LoggedFlights()
        {
            ProgramHost.Connect();
            Definitions p = Definitions.Instance;
            settings = ProgramHost.Ui(() => new object[] { p.MinDuration, p.WaypointSeconds, p.LogFlights, p.LogRoutes, p.RecordLandings, p.LandingAlt, p.RecordingTime, p.ArmManually });
            try
            {
                Fly(p);
            }
            catch
            {
                Dispose();
                throw;
            }
            finally
            {
                // The logbook window takes the minimum duration only within 1..100 minutes.
                Restore();
            }
        }

        private void Fly(Definitions p)
        {
            ProgramHost.Ui(() =>
            {
                // The airports a scenery scan would have found.
                foreach (AirportInformation a in new[] { new AirportInformation { icao = "KSEA", latitude = 47.449, longitude = -122.3093 }, new AirportInformation { icao = "KBFI", latitude = 47.53, longitude = -122.302 } })
                {
                    if (p.gateinfo.GetAirport(a.icao) != null) continue;
                    p.gateinfo.AddAirport(a);
                    airports.Add(a.icao);
                }
                p.MinDuration = 0.05;
                p.WaypointSeconds = 1;
                p.LogFlights = true;
                p.LogRoutes = true;
                p.RecordLandings = true;
                p.LandingAlt = 100;
                p.RecordingTime = 1;
                p.ArmManually = false;
            });
            First = Fly(Mooney, "47.4490,-122.3093,433", "47.5300,-122.3020,21", true);
            ProgramHost.Ui(() => p.LogRoutes = false);
            Second = Fly(Cub, "47.5300,-122.3020,21", "47.4490,-122.3093,433", false);
        }

        /// <summary>
        /// Take-off, climb to 1500 ft, descent and landing within 11 seconds; waits until the
        /// program has logged the flight with its landing recording.
        /// </summary>
        private LogEntry Fly(string title, string from, string to, bool screenshot)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            double[] a = from.Split(',').Select(v => double.Parse(v, c)).ToArray(), b = to.Split(',').Select(v => double.Parse(v, c)).ToArray();
            Func<double, double, string> at = (f, alt) => string.Join(",", (a[0] + (b[0] - a[0]) * f).ToString(c), (a[1] + (b[1] - a[1]) * f).ToString(c), alt.ToString(c));
            string file = Path.Combine(Path.GetTempPath(), "logbook-" + Guid.NewGuid() + ".txt");
            File.WriteAllLines(file, new[]
            {
                "title=" + title, "latitude=" + from.Split(',')[0], "longitude=" + from.Split(',')[1], "altitude=" + from.Split(',')[2], "on_ground=1",
                "route=0," + at(0, a[2]) + ",1", "route=2," + at(0.05, a[2]) + ",1",
                "route=3," + at(0.12, a[2] + 500) + ",0", "route=5," + at(0.5, 1500) + ",0",
                "route=7," + at(0.85, 300) + ",0", "route=8," + at(0.95, b[2] + 40) + ",0",
                "route=9," + at(1, b[2]) + ",1", "route=11," + at(1.03, b[2]) + ",1"
            });
            Environment.SetEnvironmentVariable("SIMCONNECT_STANDIN_SCENARIO", file);
            StandIn.Reset();
            if (screenshot)
            {
                // The simulator writes its picture and sends the screenshot event.
                Thread.Sleep(4500);
                // The program looks for the picture by the second of the event.
                while (DateTime.Now.Millisecond > 700)
                    Thread.Sleep(20);
                DateTime now = DateTime.Now;
                DirectoryInfo dir = ProgramHost.Ui(() => Definitions.Instance.screenshotsDir);
                dir.Create();
                using (Bitmap bmp = new Bitmap(64, 48))
                    bmp.Save(Path.Combine(dir.FullName, now.ToString("yyyy-M-d_H-m-s-fff") + ".bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
                StandIn.SendEvent("CAPTURE_SCREENSHOT", 0);
            }
            LogEntry entry = null;
            ProgramHost.WaitFor(() => (entry = Definitions.Instance.GetEntries(title, DateTime.MinValue, DateTime.MaxValue, null, null).FirstOrDefault()) != null
                && entry.RecordedLanding != null, 40);
            File.Delete(file);
            Assert.NotNull(entry);
            return entry;
        }

        private void Restore()
        {
            Definitions p = Definitions.Instance;
            ProgramHost.Ui(() =>
            {
                p.MinDuration = (double)settings[0];
                p.WaypointSeconds = (double)settings[1];
                p.LogFlights = (bool)settings[2];
                p.LogRoutes = (bool)settings[3];
                p.RecordLandings = (bool)settings[4];
                p.LandingAlt = (double)settings[5];
                p.RecordingTime = (double)settings[6];
                p.ArmManually = (bool)settings[7];
            });
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SIMCONNECT_STANDIN_SCENARIO", scenario);
            StandIn.Reset();
            ProgramHost.Ui(() =>
            {
                foreach (string icao in airports)
                    Definitions.Instance.gateinfo.DeleteAirport(icao);
            });
        }
    }

    public class LogbookTests : IClassFixture<LoggedFlights>, IDisposable
    {
        private readonly LogEntry first, second;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "logbook-" + Guid.NewGuid());

        public LogbookTests(LoggedFlights flights)
        {
            first = flights.First;
            second = flights.Second;
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Opens the logbook with the main window's button, runs the steps and closes it again.
        /// </summary>
        private static void WithLogbook(Action<EditLogBook> steps)
        {
            Assert.True(ProgramHost.Click("ibLogBook"));
            EditLogBook book = ProgramHost.OpenForm<EditLogBook>(10);
            Assert.NotNull(book);
            try
            {
                steps(book);
            }
            finally
            {
                // Also closes what a failed test left open (dialogs first).
                ProgramHost.Ui(() =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is MainDialog)).Reverse().ToList())
                        f.Close();
                });
                ProgramHost.WaitFor(() => ProgramHost.Get<EditLogBook>("myLogBookWindow") == null);
            }
        }

        private static T Control<T>(Form form, string name)
        {
            return ProgramHost.Get<T>(form, name);
        }

        /// <summary>
        /// Presses a button whose handler opens no window, and waits for it.
        /// </summary>
        private static void Press(Form form, string button)
        {
            Button b = Control<Button>(form, button);
            ProgramHost.Ui(() => b.PerformClick());
        }

        /// <summary>
        /// The guids of the flights the grid lists.
        /// </summary>
        private static List<string> Listed(EditLogBook book)
        {
            DataGridView grid = Control<DataGridView>(book, "dgvLogBook");
            return ProgramHost.Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToList());
        }

        private static DataGridViewRow Row(EditLogBook book, string guid)
        {
            DataGridView grid = Control<DataGridView>(book, "dgvLogBook");
            return ProgramHost.Ui(() => grid.Rows.Cast<DataGridViewRow>().Single(r => guid.Equals(r.Cells[0].Value)));
        }

        private static void Select(EditLogBook book, params string[] guids)
        {
            DataGridView grid = Control<DataGridView>(book, "dgvLogBook");
            ProgramHost.Ui(() =>
            {
                grid.ClearSelection();
                foreach (DataGridViewRow r in grid.Rows)
                    r.Selected = guids.Contains((string)r.Cells[0].Value);
            });
        }

        /// <summary>
        /// A mouse button pressed on a cell of the flight's row, as the grid reports it.
        /// </summary>
        private static void MouseDown(EditLogBook book, string guid, int column, MouseButtons button)
        {
            DataGridView grid = Control<DataGridView>(book, "dgvLogBook");
            DataGridViewRow row = Row(book, guid);
            Rectangle cell = ProgramHost.Ui(() => grid.GetCellDisplayRectangle(column, row.Index, false));
            ProgramHost.Post(() => ProgramHost.Call(book, "DgvLogBook_MouseDown", grid, new MouseEventArgs(button, 1, cell.X + 4, cell.Y + 4, 0)));
        }

        /// <summary>
        /// Right-clicks the flight's row and gives the texts of the menu that opens.
        /// </summary>
        private static List<string> Details(EditLogBook book, string guid)
        {
            ContextMenuStrip menu = Control<ContextMenuStrip>(book, "contextMenuStrip1");
            MouseDown(book, guid, 1, MouseButtons.Right);
            Assert.True(ProgramHost.WaitFor(() => menu.Visible, 10));
            return ProgramHost.Ui(() => menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToList());
        }

        private static void ChooseMenuItem(EditLogBook book, string text)
        {
            ContextMenuStrip menu = Control<ContextMenuStrip>(book, "contextMenuStrip1");
            ToolStripItem item = ProgramHost.Ui(() => menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text));
            ProgramHost.Post(() => ProgramHost.Call(book, "contextMenuStrip1_ItemClicked", menu, new ToolStripItemClickedEventArgs(item)));
        }

        /// <summary>
        /// Waits until a modal window has closed and the code that opened it has gone on.
        /// </summary>
        private static void Closed(Form dialog)
        {
            Assert.True(ProgramHost.WaitClosed(dialog, 10));
        }

        /// <summary>
        /// The text of the program's timed message, waiting until it has closed itself.
        /// </summary>
        private static string TimedMessageText()
        {
            Helpers.TimedMessage tm = ProgramHost.OpenForm<Helpers.TimedMessage>(10);
            Assert.NotNull(tm);
            string text = ProgramHost.Ui(() => Control<Label>(tm, "lblMessage").Text);
            Assert.True(ProgramHost.WaitClosed(tm, 10));
            return text;
        }

        /// <summary>
        /// Exports the selected rows with "Export selected rows": in the save dialog that opens, picks
        /// the file type (1 KMZ, 2 HTML table, 3 CSV, 4 flight plan, 5 scrapbook) and the name, and
        /// saves as the user does.
        /// </summary>
        private void Export(EditLogBook book, int type, string file)
        {
            Assert.True(ProgramHost.Click(book, "bExportRows"));
            Form dialog = ProgramHost.OpenForm<Form>(10, "DialogForm");
            FileDialog save = ProgramHost.Get<FileDialog>(dialog, "owner");
            ProgramHost.Post(() =>
            {
                ProgramHost.Get<ComboBox>(save, "fileTypeComboBox").SelectedIndex = type - 1;
                ProgramHost.Get<ComboBox>(save, "fileNameComboBox").Text = Path.Combine(dir, file);
                ProgramHost.Get<Button>(save, "openSaveButton").PerformClick();
            });
            Closed(dialog);
        }

        /// <summary>
        /// A copy of a logged flight under a new guid, stored in the program's logbook with a copy
        /// of its landing recording, for the tests that delete or resume a flight.
        /// </summary>
        private static LogEntry Copy(LogEntry logged)
        {
            return ProgramHost.Ui(() =>
            {
                Definitions p = Definitions.Instance;
                LogEntry e = p.GetEntryFromLog(logged.guid);
                e.guid = Guid.NewGuid().ToString().ToUpper();
                p.logBook.AddEntryToLogbook(e);
                string fsr = Path.Combine(Path.GetDirectoryName(logged.RecordedLanding), e.guid + ".fsr");
                File.Copy(logged.RecordedLanding, fsr);
                p.logBook.AddRecordingToLog(e.guid, fsr);
                return p.GetEntryFromLog(e.guid);
            });
        }

        private static LogEntry Stored(string guid)
        {
            return ProgramHost.Ui(() => Definitions.Instance.GetEntryFromLog(guid));
        }

        private static List<LogComment> Comments(LogEntry entry)
        {
            return ProgramHost.Ui(() => Definitions.Instance.GetComments(entry));
        }

        // The main window's Logbook button opens one logbook window; it lists today's flights
        // with their airports, times, miles and a playback button for the recorded landing.
        [Fact]
        public void LogbookOpensFromTheMainWindowAndListsTheLoggedFlights()
        {
            // As on the first run, no column order is stored yet.
            object columns = typeof(AmxDataGridView).Assembly.GetType("WhereAreMyAircraft.AmxDataGridViewSetting").GetProperty("Default").GetValue(null);
            ProgramHost.Ui(() => columns.GetType().GetProperty("ColumnOrder").SetValue(columns, null));
            WithLogbook(book =>
            {
                Assert.True(ProgramHost.Click("ibLogBook"));
                Thread.Sleep(500);
                Assert.Single(ProgramHost.Ui(() => Application.OpenForms.OfType<EditLogBook>().ToList()));

                Assert.Contains(first.guid, Listed(book));
                Assert.Contains(second.guid, Listed(book));
                DataGridViewRow row = Row(book, first.guid);
                string[] cells = ProgramHost.Ui(() => row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value, CultureInfo.InvariantCulture)).ToArray());
                Assert.Equal(new[] { first.guid, LoggedFlights.Mooney, "KSEA", first.departure.timestamp.ToString("yyyy-MM-dd HH:mm"), "KBFI",
                    first.arrival.timestamp.ToString("yyyy-MM-dd HH:mm"), "0:00", Math.Round(first.milesTraveled, 1).ToString(CultureInfo.InvariantCulture), "Play back landing" }, cells);
                // The flight went straight from departure to arrival, every leg counted.
                double nm = GeoCalc.distanceFeet(first.departure.latitude, first.departure.longitude, first.arrival.latitude, first.arrival.longitude) / Definitions.NmInFeet;
                Assert.InRange(first.milesTraveled, nm - 0.1, nm + 0.1);
                Assert.True(first.route.Count >= 2 && first.screenshots.Count == 1);
                Assert.Equal("KBFI", ProgramHost.Ui(() => Row(book, second.guid).Cells[2].Value));

                // The landing recording's length is shown and set here.
                NumericUpDown seconds = Control<NumericUpDown>(book, "nudrecSec");
                double kept = ProgramHost.Ui(() => Definitions.Instance.RecordingTime);
                Assert.Equal(kept, ProgramHost.Ui(() => (double)seconds.Value));
                ProgramHost.Ui(() => seconds.Value = 45);
                Assert.Equal(45, ProgramHost.Ui(() => Definitions.Instance.RecordingTime));
                ProgramHost.Ui(() => seconds.Value = (decimal)kept);
            });
            Assert.Empty(ProgramHost.Ui(() => Application.OpenForms.OfType<EditLogBook>().ToList()));
        }

        // Aircraft, date range, origin and destination each narrow the list; the date range
        // covers whole days.
        [Fact]
        public void FiltersNarrowTheListByAircraftDatesOriginAndDestination()
        {
            WithLogbook(book =>
            {
                Func<List<string>> load = () =>
                {
                    Press(book, "bLoad");
                    return Listed(book).Intersect(new[] { first.guid, second.guid }).ToList();
                };
                ProgramHost.Ui(() =>
                {
                    Control<CheckBox>(book, "fAircraft").Checked = true;
                    Control<ComboBox>(book, "cbAircraft").SelectedItem = LoggedFlights.Cub;
                });
                Assert.Equal(new[] { second.guid }, load());

                ProgramHost.Ui(() =>
                {
                    Control<CheckBox>(book, "fAircraft").Checked = false;
                    Control<CheckBox>(book, "fOrigin").Checked = true;
                    Control<ComboBox>(book, "cbOrigin").SelectedItem = "KBFI";
                });
                Assert.Equal(new[] { second.guid }, load());

                ProgramHost.Ui(() =>
                {
                    Control<CheckBox>(book, "fOrigin").Checked = false;
                    Control<CheckBox>(book, "fDestination").Checked = true;
                    Control<ComboBox>(book, "cbDestination").SelectedItem = "KBFI";
                });
                Assert.Equal(new[] { first.guid }, load());

                ProgramHost.Ui(() =>
                {
                    Control<CheckBox>(book, "fDestination").Checked = false;
                    Control<CheckBox>(book, "fDateTo").Checked = true;
                    Control<DateTimePicker>(book, "dpiTo").Value = DateTime.Today.AddDays(-1);
                });
                Assert.Empty(load());
                ProgramHost.Ui(() => Control<DateTimePicker>(book, "dpiTo").Value = DateTime.Today);
                Assert.Equal(2, load().Count);
                ProgramHost.Ui(() => Control<DateTimePicker>(book, "dpiFrom").Value = DateTime.Today.AddDays(1));
                Assert.Empty(load());
            });
        }

        // A right click on a flight lists its payload, fuel and landing values in the units the
        // menu names, the weather, and the comment and resume actions.
        [Fact]
        public void RightClickShowsTheFlightDetails()
        {
            WithLogbook(book =>
            {
                List<string> items = Details(book, first.guid);
                ProgramHost.Ui(() => Control<ContextMenuStrip>(book, "contextMenuStrip1").Close());
                Assert.Equal("Payload: " + Math.Round(first.payload, 0) + " lb", items[0]);
                Assert.Equal("Fuel burn: " + Math.Round(first.fuelburn, 0) + " lb", items[1]);
                Assert.Equal(" - Vertical speed: " + Math.Round(first.verticalspeed * 60, 0) + " fpm", items[3]);
                Assert.Equal(" - Heading: " + Math.Round(first.heading * 180 / Math.PI, 0) + " deg", items[8]);
                Assert.Equal(" - Wind: " + first.wind, items[10]);
                Assert.Equal(new[] { ">Edit Comments<", ">Resume this flight<" }, items.Skip(items.Count - 2));
            });
        }

        // "Edit Comments" lists the departure, the screenshot and the arrival in time order; a
        // comment is stored, changed (one comment per moment) and deleted there, and the comment
        // filter finds the flight by any part of its comments, ignoring case.
        [Fact]
        public void CommentsAreAddedChangedAndDeletedAndFilterTheList()
        {
            WithLogbook(book =>
            {
                Func<string, List<string>> filter = text =>
                {
                    ProgramHost.Ui(() =>
                    {
                        Control<CheckBox>(book, "fComment").Checked = true;
                        Control<TextBox>(book, "tbComment").Text = text;
                    });
                    Press(book, "bLoad");
                    return Listed(book).Intersect(new[] { first.guid, second.guid }).ToList();
                };
                Action<int, string, string> comment = (index, text, button) =>
                {
                    Details(book, first.guid);
                    ChooseMenuItem(book, ">Edit Comments<");
                    LogComments form = ProgramHost.OpenForm<LogComments>(10);
                    Assert.NotNull(form);
                    ListBox list = Control<ListBox>(form, "lbComments");
                    string[] moments = ProgramHost.Ui(() => list.Items.Cast<string>().ToArray());
                    Assert.Equal(3, moments.Length);
                    Assert.Contains("Departure KSEA", moments[0]);
                    Assert.Contains("Screenshot", moments[1]);
                    Assert.Contains("Arrival KBFI", moments[2]);
                    ProgramHost.Ui(() =>
                    {
                        list.SelectedIndex = index;
                        if (text != null) Control<TextBox>(form, "tbComment").Text = text;
                    });
                    Press(form, button);
                    Assert.Contains(text ?? ": ", ProgramHost.Ui(() => (string)list.Items[index]));
                    Press(form, "buttonClose");
                    Closed(form);
                };

                comment(0, "Rain at the departure", "buttonSave");
                comment(0, "Sunny departure", "buttonSave");
                comment(2, "Smooth landing", "buttonSave");
                List<LogComment> stored = Comments(first);
                Assert.Equal(new[] { "Sunny departure", "Smooth landing" }, stored.Select(c => c.comment));
                Assert.Equal(new[] { first.departure.timestamp, first.arrival.timestamp }, stored.Select(c => c.scTimestamp));
                Assert.Equal(new[] { first.guid }, filter("SUNNY"));
                Assert.Equal(new[] { first.guid }, filter("landing"));

                comment(0, null, "buttonDelete");
                comment(2, "", "buttonSave");
                Assert.Empty(Comments(first));
                Assert.Empty(filter("sunny"));
            });
        }

        // "Delete selected rows" asks first: No keeps the flight; Yes removes it with its
        // recording file and comments, and the list is loaded again. With nothing selected the
        // program says so.
        [Fact]
        public void DeletingAFlightAsksFirstAndRemovesItWithItsFiles()
        {
            LogEntry copy = Copy(first);
            ProgramHost.Ui(() => Definitions.Instance.AddCommentToLogbook(new LogComment(copy.guid, copy.arrival.timestamp, "to go")));
            WithLogbook(book =>
            {
                Select(book);
                Assert.True(ProgramHost.Click(book, "bDeleteRows"));
                Assert.Equal("Nothing to delete!", TimedMessageText());

                foreach (string answer in new[] { "buttonNo", "buttonYes" })
                {
                    Select(book, copy.guid);
                    Assert.True(ProgramHost.Click(book, "bDeleteRows"));
                    ConfirmDialog ask = ProgramHost.OpenForm<ConfirmDialog>(10);
                    Assert.NotNull(ask);
                    string[] listed = ProgramHost.Ui(() => Control<ListBox>(ask, "lbEntries").Items.Cast<string>().ToArray());
                    Assert.Equal(new[] { LoggedFlights.Mooney + ": KSEA " + copy.departure.timestamp.ToString("yyyy-MM-dd HH:mm") + " - KBFI " + copy.arrival.timestamp.ToString("yyyy-MM-dd HH:mm") }, listed);
                    Assert.True(ProgramHost.Click(ask, answer));
                    Closed(ask);
                    Assert.True(ProgramHost.WaitFor(() => (answer == "buttonNo") == Listed(book).Contains(copy.guid), 5));
                }
            });
            Assert.Null(Stored(copy.guid));
            Assert.False(File.Exists(copy.RecordedLanding));
            Assert.Empty(Comments(copy));
            Assert.NotNull(Stored(first.guid));
        }

        // "Delete landing from selected rows" asks first, then deletes only the recording: the
        // flight stays, without its playback button.
        [Fact]
        public void DeletingALandingKeepsTheFlight()
        {
            LogEntry copy = Copy(first);
            try
            {
                WithLogbook(book =>
                {
                    Select(book, copy.guid);
                    Assert.True(ProgramHost.Click(book, "ibDeleteLandings"));
                    ConfirmDialog ask = ProgramHost.OpenForm<ConfirmDialog>(10);
                    Assert.NotNull(ask);
                    Assert.EndsWith("(" + Path.GetFileName(copy.RecordedLanding) + ")", ProgramHost.Ui(() => (string)Control<ListBox>(ask, "lbEntries").Items[0]));
                    Assert.True(ProgramHost.Click(ask, "buttonYes"));
                    Closed(ask);
                    // the list is loaded again once the dialog's modal loop has ended
                    Assert.True(ProgramHost.WaitFor(() => Row(book, copy.guid).Cells[8].Value == null, 5));
                });
                Assert.False(File.Exists(copy.RecordedLanding));
                Assert.Null(Stored(copy.guid).RecordedLanding);
                Assert.True(File.Exists(first.RecordedLanding));
            }
            finally
            {
                ProgramHost.Ui(() => Definitions.Instance.RemoveEntryFromLog(copy.guid));
            }
        }

        // "Resume this flight" fails with a message for another aircraft than the one flown; for
        // the aircraft flown (here the flight with route points, from its arrival) the program
        // logs the flight on, its landing recording is dropped and the logbook closes. Logged
        // again, its time, fuel burn and miles are the earlier ones plus the resumed part.
        [Fact]
        public void ResumingAFlightContinuesItsLog()
        {
            MainDialog main = ProgramHost.Main;
            LogEntry other = Copy(second), copy = Copy(first);
            StandIn.SetVariable("TITLE", LoggedFlights.Mooney);
            StandIn.SetVariable("PLANE LATITUDE", copy.arrival.latitude);
            StandIn.SetVariable("PLANE LONGITUDE", copy.arrival.longitude);
            try
            {
                Assert.True(ProgramHost.WaitFor(() => main.userPosition.Title == LoggedFlights.Mooney));
                WithLogbook(book =>
                {
                    Details(book, other.guid);
                    ChooseMenuItem(book, ">Resume this flight<");
                    Assert.Equal("Failed to resume log - wrong aircraft!", TimedMessageText());

                    Details(book, copy.guid);
                    ChooseMenuItem(book, ">Resume this flight<");
                    Assert.True(ProgramHost.WaitFor(() => book.IsDisposed, 10));
                });
                DateTime resumed = DateTime.Now;
                LogEntry current = ProgramHost.Get<LogEntry>(main, "currentLogEntry");
                Assert.Equal(copy.guid, current.guid);
                Assert.Null(current.arrival);
                Assert.True(ProgramHost.Get<bool>(main, "recording"));
                Assert.False(File.Exists(copy.RecordedLanding));
                Assert.Null(Stored(copy.guid).RecordedLanding);

                // The last route point is dropped: the miles after the point before it are
                // counted again, to the same arrival.
                ProgramHost.Call(main, "ForceLogbookSave");
                LogEntry logged = Stored(copy.guid);
                Func<LogSet, LogSet, double> nm = (a, b) => GeoCalc.distanceFeet(a.latitude, a.longitude, b.latitude, b.longitude) / Definitions.NmInFeet;
                LogSet kept = copy.route[copy.route.Count - 2], dropped = copy.route[copy.route.Count - 1];
                double miles = copy.milesTraveled - nm(kept, dropped) - nm(dropped, copy.arrival) + nm(kept, copy.arrival);
                Assert.InRange(logged.milesTraveled, miles - 0.1, miles + 0.1);
                Assert.InRange(logged.durationsim, copy.durationsim, copy.durationsim + (DateTime.Now - resumed).TotalSeconds + 2);
                Assert.Equal(copy.fuelburn, logged.fuelburn);
            }
            finally
            {
                StandIn.SetVariable("TITLE", LoggedFlights.Cub);
                StandIn.SetVariable("PLANE LATITUDE", second.arrival.latitude);
                StandIn.SetVariable("PLANE LONGITUDE", second.arrival.longitude);
                ProgramHost.Call(main, "ResetLogbook");
                ProgramHost.Ui(() =>
                {
                    Definitions.Instance.RemoveEntryFromLog(other.guid);
                    Definitions.Instance.RemoveEntryFromLog(copy.guid);
                });
            }
        }

        // A click on "Play back landing" plays the flight's recording in the simulator; the
        // program does not log while it plays.
        [Fact]
        public void PlayBackLandingPlaysTheRecording()
        {
            MainDialog main = ProgramHost.Main;
            WithLogbook(book =>
            {
                MouseDown(book, first.guid, 8, MouseButtons.Left);
                Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<bool>(main, "playbackActive"), 10));
            });
            // The stand-in's playback ends after 10 seconds.
            Assert.True(ProgramHost.WaitFor(() => !ProgramHost.Get<bool>(main, "playbackActive"), 20));
        }

        // The KMZ export holds doc.kml (KML 2.2) with one folder per flight: the route line from
        // departure through the logged points to arrival, the two pins and the screenshot with
        // its picture packed in; each landing also wrote its flight as WAMA_Last_Flight_0.kmz.
        [Fact]
        public void KmzExportHoldsRoutesPinsAndScreenshots()
        {
            WithLogbook(book =>
            {
                Select(book);
                Assert.True(ProgramHost.Click(book, "bExportRows"));
                Assert.Equal("Nothing to export!", TimedMessageText());
                Select(book, first.guid, second.guid);
                Export(book, 1, "flights.kmz");
            });
            string[] packed;
            XDocument doc = Kml22.FromKmz(Path.Combine(dir, "flights.kmz"), out packed);
            ScreenShot shot = first.screenshots[0];
            Assert.Equal(new[] { "doc.kml", "images/" + Path.GetFileName(shot.fileName), "wamaarrive.png", "wamadepart.png" }, packed);
            Kml22.Check(doc);
            XNamespace k = Kml22.Ns;
            XElement[] folders = doc.Root.Element(k + "Document").Elements(k + "Folder").ToArray();
            Assert.Equal(2, folders.Length);
            XElement mooney = folders.Single(f => f.Element(k + "name").Value.StartsWith(LoggedFlights.Mooney + ": KSEA - KBFI"));
            List<double[]> line = Kml22.Tuples(mooney.Descendants(k + "LineString").Single());
            List<LogSet> points = new[] { first.departure }.Concat(first.route).Concat(new[] { first.arrival }).ToList();
            Assert.Equal(points.Count, line.Count);
            for (int i = 0; i < points.Count; i++)
            {
                Assert.True(Kml22.Near(line[i], points[i].latitude, points[i].longitude));
                Assert.Equal(Math.Round(points[i].altitude * 0.3048), line[i][2], 0);
            }
            XElement[] pins = mooney.Elements(k + "Placemark").Where(p => p.Element(k + "Point") != null).ToArray();
            Assert.Equal(new[] { "Departure KSEA", "Arrival KBFI", "" }, pins.Select(p => p.Element(k + "name").Value));
            Assert.Contains("<img src=\"images/" + Path.GetFileName(shot.fileName) + "\"", pins[2].Element(k + "description").Value);
            Assert.True(Kml22.Near(Kml22.Tuples(pins[2])[0], shot.latitude, shot.longitude));
            XElement cub = folders.Single(f => f != mooney);
            Assert.Equal(2, cub.Descendants(k + "coordinates").First().Value.Trim().Split('\n').Length);

            string last = Path.Combine(ProgramHost.Ui(() => Definitions.Instance.wamaDocumentsPath), "WAMA_Last_Flight_0.kmz");
            doc = Kml22.FromKmz(last, out packed);
            Kml22.Check(doc);
            Assert.StartsWith(LoggedFlights.Cub + ": KBFI - KSEA", doc.Descendants(k + "Folder").Single().Element(k + "name").Value);
        }

        // The HTML table has a header and one row per selected flight with its airports, times
        // and the comments made at departure and arrival.
        [Fact]
        public void HtmlTableExportListsTheFlights()
        {
            LogComment comment = new LogComment(first.guid, first.arrival.timestamp, "Windy arrival");
            ProgramHost.Ui(() => Definitions.Instance.AddCommentToLogbook(comment));
            try
            {
                WithLogbook(book =>
                {
                    Select(book, first.guid, second.guid);
                    Export(book, 2, "flights.html");
                });
            }
            finally
            {
                ProgramHost.Ui(() => Definitions.Instance.RemoveCommentFromLogbook(comment));
            }
            string html = File.ReadAllText(Path.Combine(dir, "flights.html"));
            Assert.Equal(3, html.Split(new[] { "<TR VALIGN=TOP>" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("<TD>" + LoggedFlights.Mooney + "</TD>\r\n<TD>KSEA</TD>\r\n<TD>" + first.departure.timestamp.ToString("yyyy-MM-dd HH:mm") + "</TD>\r\n<TD></TD>\r\n<TD>KBFI</TD>\r\n<TD>"
                + first.arrival.timestamp.ToString("yyyy-MM-dd HH:mm") + "</TD>\r\n<TD>Windy arrival</TD>", html.Replace(Environment.NewLine, "\r\n"));
            Assert.Contains("<TD>" + LoggedFlights.Cub + "</TD>", html);
            Assert.EndsWith("</TABLE>\r\n</BODY>\r\n</HTML>\r\n", html.Replace(Environment.NewLine, "\r\n"));
        }

        // The CSV file (UTF-8, ';' separated) has the 23 columns of the header for each flight;
        // a comment holding the separator or quotes is quoted.
        [Fact]
        public void CsvExportWritesOneLinePerFlight()
        {
            LogComment comment = new LogComment(second.guid, second.departure.timestamp, "Cold; \"icy\"");
            ProgramHost.Ui(() => Definitions.Instance.AddCommentToLogbook(comment));
            try
            {
                WithLogbook(book =>
                {
                    Select(book, first.guid, second.guid);
                    Export(book, 3, "flights.csv");
                });
            }
            finally
            {
                ProgramHost.Ui(() => Definitions.Instance.RemoveCommentFromLogbook(comment));
            }
            byte[] bytes = File.ReadAllBytes(Path.Combine(dir, "flights.csv"));
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, bytes.Take(3));
            string[] lines = File.ReadAllLines(Path.Combine(dir, "flights.csv"));
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("Aircraft;Origin;Departure;Comment;Destination;Arrival;Comment;Time away;", lines[0]);
            Assert.Equal(23, lines[0].Split(';').Length);
            string cub = lines.Single(l => l.StartsWith(LoggedFlights.Cub));
            Assert.StartsWith(LoggedFlights.Cub + ";KBFI;" + second.departure.timestamp.ToString("yyyy-MM-dd HH:mm") + ";\"Cold; \"\"icy\"\"\";KSEA;", cub);
            Assert.Equal(24, cub.Split(';').Length);
            Assert.Equal(23, lines.Single(l => l.StartsWith(LoggedFlights.Mooney)).Split(';').Length);
        }

        // A flight plan per selected flight: departure and arrival airports around the logged
        // route points, cruising at the highest one; the program reads it back as a plan.
        [Fact]
        public void FlightPlanExportWritesOnePlanPerFlight()
        {
            WithLogbook(book =>
            {
                Select(book, first.guid, second.guid);
                Export(book, 4, "trip.pln");
            });
            string[] plans = Directory.GetFiles(dir, "trip_*.pln");
            Assert.Equal(2, plans.Length);
            foreach (string plan in plans)
            {
                XDocument doc = XDocument.Load(plan);
                XElement fp = doc.Root.Element("FlightPlan.FlightPlan");
                LogEntry flight = fp.Element("DepartureID").Value == "KSEA" ? first : second;
                Assert.Equal(flight.arrival.location, fp.Element("DestinationID").Value);
                List<LogSet> points = new[] { flight.departure }.Concat(flight.route ?? new List<LogSet>()).Concat(new[] { flight.arrival }).ToList();
                Assert.Equal(new[] { flight.departure.location }.Concat((flight.route ?? new List<LogSet>()).Select((r, i) => "WP " + i)).Concat(new[] { flight.arrival.location }),
                    fp.Elements("ATCWaypoint").Select(w => w.Attribute("id").Value));
                Assert.Equal(((int)Math.Round(flight.GetMaxAltitude() / 1000) * 1000).ToString(), fp.Element("CruisingAlt").Value);
                AiFlightPlan read = ProgramHost.Ui(() => new AiFlightPlan(plan));
                Assert.Equal(points.Count, read.waypoints.Count);
                for (int i = 0; i < points.Count; i++)
                {
                    // The plan holds whole seconds of arc.
                    Assert.InRange(Math.Abs(points[i].latitude - read.waypoints[i].Latitude), 0, 1 / 3600.0);
                    Assert.InRange(Math.Abs(points[i].longitude - read.waypoints[i].Longitude), 0, 1 / 3600.0);
                }
            }
        }

        // The scrapbook shows each flight with a table of its comments; the screenshot is copied
        // beside the page, linked, and shown with its position and comment.
        [Fact]
        public void ScrapbookExportShowsTheScreenshotsWithTheirComments()
        {
            ScreenShot shot = first.screenshots[0];
            LogComment comment = new LogComment(first.guid, shot.timeStamp, "Over the Sound");
            ProgramHost.Ui(() => Definitions.Instance.AddCommentToLogbook(comment));
            try
            {
                WithLogbook(book =>
                {
                    Select(book, first.guid, second.guid);
                    Export(book, 5, "book.html");
                });
            }
            finally
            {
                ProgramHost.Ui(() => Definitions.Instance.RemoveCommentFromLogbook(comment));
            }
            string html = File.ReadAllText(Path.Combine(dir, "book.html"));
            string[] copied = Directory.GetFiles(Path.Combine(dir, "book.html_Screenshots"));
            Assert.Single(copied);
            Assert.Equal(File.ReadAllBytes(shot.fileName), File.ReadAllBytes(copied[0]));
            string link = "book.html_Screenshots" + Path.DirectorySeparatorChar + Path.GetFileName(copied[0]);
            Assert.Contains("<IMG SRC=\"" + link + "\"", html);
            Assert.Contains("<B>Flight with " + LoggedFlights.Mooney + "<br/></B>", html);
            Assert.Contains("<B>  from KBFI to KSEA<br/></B>", html);
            Assert.Contains("Latitude: " + shot.latitude.ToString("F10", CultureInfo.InvariantCulture) + "<br/>", html);
            Assert.Contains("Over the Sound", html.Substring(html.IndexOf("Photo taken at")));
        }
    }
}
