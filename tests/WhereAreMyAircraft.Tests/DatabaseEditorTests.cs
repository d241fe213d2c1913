/*
 * Builds a small fake simulator install and drives the database editor through it, acting as the
 * user in the simulator through StandIn and as the user of the program through ProgramHost.
 * SimulatorFolder writes the files and the registry value once for the whole class: an aircraft
 * folder with two liveries, a Prepar3D.cfg and add-ons.cfg in roaming AppData, and an add-on
 * package with a hand-built BGL airport. The helpers open the editor modally, import saved
 * flights, press controls, read private fields by name and run UI work on the program's thread.
 * Every test changes shared program state, such as the position database, scenes, gates and the
 * user's position, and puts it back in its finally block, so tests can run in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using Microsoft.Win32;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.Helpers;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    /// <summary>
    /// A small simulator install for the database editor: the registry value with its folder, a
    /// Prepar3D.cfg naming its SimObjects folder (one aircraft with two liveries) and an add-on
    /// package with a scenery component holding one airport (runway, two gates) in a BGL file.
    /// </summary>
    public class SimulatorFolder : IDisposable
    {
        /// <summary>
        /// The airport code packed into the BGL record and then looked up in the gate database and
        /// in the editor's ICAO list. The add-on component's folder name is a separate literal that
        /// happens to be equal.
        /// </summary>
        public const string Icao = "WTST";
        /// <summary>
        /// The airport and runway reference point in degrees; the gates are placed relative to it
        /// in Bgl, and the gate scan test compares the latitude that is read back with AirportLat
        /// to 4 decimals.
        /// </summary>
        public const double AirportLat = 47.47, AirportLon = -122.30;
        /// <summary>
        /// Root holds the install tree under the Personal folder and ConfigFolder holds the two cfg
        /// files; Dispose removes exactly these.
        /// </summary>
        public readonly string Root, ConfigFolder;

        public SimulatorFolder()
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Root = Path.Combine(home, "Test Sim");
            // fltsim.0 and fltsim.1 are numbered with no gap, so the SimObjects scan reads both
            // liveries in that order and leaves "Test Cub Red || Test Cub" first; static_cg_height
            // is written with a point so the invariant-culture parse gives 3.5.
            Write(Path.Combine(Root, "SimObjects", "Airplanes", "Test Cub", "aircraft.cfg"),
                "[fltsim.0]\ntitle=Test Cub Red\ntexture=red\n\n[fltsim.1]\ntitle=Test Cub Blue\ntexture=blue\n\n[contact_points]\nstatic_cg_height=3.5\n");
            // The add-on.xml names one Scenery component with the relative path WTST, so the gate
            // scan has to resolve it against the package folder to reach the scenery folder that
            // holds the BGL file.
            string addon = Path.Combine(Root, "Addons", "Test Airport");
            Write(Path.Combine(addon, "add-on.xml"), "<?xml version=\"1.0\"?>\n<SimBase.Document Type=\"AddOnXml\" version=\"4,0\" id=\"add-on\">\n"
                + "<AddOn.Name>Test Airport</AddOn.Name>\n<AddOn.Component><Category>Scenery</Category><Path>WTST</Path></AddOn.Component>\n</SimBase.Document>\n");
            Directory.CreateDirectory(Path.Combine(addon, "WTST", "scenery"));
            // An elevation of -3 m puts the airport below sea level, so both the gate scan test
            // and the reader test can check that a negative elevation survives as negative.
            File.WriteAllBytes(Path.Combine(addon, "WTST", "scenery", "WTST.bgl"), Bgl(-3.0));

            // Prepar3D reads its config and add-ons.cfg from roaming AppData, relative paths from
            // its install folder, which the registry names.
            ConfigFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lockheed Martin", "Prepar3D v5");
            // The path is relative; joined with the install folder named by the registry value it
            // becomes Root/SimObjects/Airplanes, whose only subfolder is "Test Cub".
            Write(Path.Combine(ConfigFolder, "Prepar3D.cfg"), "[Main]\nSimObjectPaths.0=SimObjects\\Airplanes\n");
            // The package path is absolute, so this line does not depend on the registry value;
            // Active=true makes the package count when add-ons are read.
            Write(Path.Combine(ConfigFolder, "add-ons.cfg"), "[Package.0]\nPath=" + addon + "\nActive=true\nRequired=false\n");
            // Mono keeps HKEY_LOCAL_MACHINE in files; this one lives in HOME.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(home, ".mono", "machine-registry"));
            // The value is the install folder with a trailing separator. Registry.SetValue takes
            // the full key name including the hive and creates the key when it is missing.
            Registry.SetValue(Definitions.APPREGPATH, Definitions.APPREGKEY, Root + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Undoes the constructor: the registry value, the two cfg files and the whole Root tree.
        /// ConfigFolder itself and anything else in it are left in place.
        /// </summary>
        public void Dispose()
        {
            // Registry.SetValue took the full name with the hive, but OpenSubKey works relative to
            // Registry.LocalMachine, so everything up to and including the first backslash is cut
            // off. The key is opened writable because a value is deleted from it.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Definitions.APPREGPATH.Substring(Definitions.APPREGPATH.IndexOf('\\') + 1), true))
            {
                // The key is null when it was never created. DeleteValue with false does not throw
                // when the value is already gone, so Dispose also works after a partly failed
                // constructor run.
                if (key != null)
                    key.DeleteValue(Definitions.APPREGKEY, false);
            }
            File.Delete(Path.Combine(ConfigFolder, "Prepar3D.cfg"));
            File.Delete(Path.Combine(ConfigFolder, "add-ons.cfg"));
            Directory.Delete(Root, true);
        }

        /// <summary>
        /// Creates any missing parent folders first, so a nested path such as the aircraft.cfg can
        /// be written in one call; an existing file is overwritten.
        /// </summary>
        private static void Write(string file, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        /// <summary>
        /// A BGL file with one airport section: airport record (elevation in metres), runway 16
        /// (1500 m) and a parking record with GATE 1 and GATE 2, 200 ft apart.
        /// </summary>
        public static byte[] Bgl(double elevation)
        {
            // Latitude becomes an integer count of fixed steps measured down from 90 degrees, so a
            // larger latitude gives a smaller number; 47.47 gives (90 - 47.47) / step, about
            // 1.2685e8.
            Func<double, int> lat = d => (int)Math.Round((90 - d) / 3.3527612686157227e-07);
            // Longitude is counted in steps up from -180 degrees; -122.30 gives 57.70 / step,
            // about 1.2907e8.
            Func<double, int> lon = d => (int)Math.Round((d + 180) / 4.470348358154297e-07);
            // The runway body is 2 + 1 + 1 + 10 + 12 + 16 + 4 = 46 bytes, so Record returns 52
            // bytes with its 6-byte header.
            byte[] runway = Record(0x04, w =>
            {
                w.Write((short)0); w.Write((byte)16); w.Write((byte)0); w.Write(new byte[10]);
                // The elevation is stored as a whole number of thousandths of a metre, so -3.0
                // becomes -3000; the cast truncates toward zero.
                w.Write(lon(AirportLon)); w.Write(lat(AirportLat)); w.Write((int)(elevation * 1000));
                w.Write(1500f); w.Write(45f); w.Write(160f); w.Write(0f); w.Write((short)0); w.Write((short)0);
            });
            // The parking body is a short count followed by one 36-byte entry per gate (4 + 4 + 4
            // + 16 + 4 + 4), so two gates give 2 + 72 = 74 bytes and an 80-byte record.
            byte[] parking = Record(0x3D, w =>
            {
                // The count has to match the number of loop passes below, or the reader would read
                // past the gates or stop short of them.
                w.Write((short)2);
                for (int n = 1; n <= 2; n++)
                {
                    // name GATE (10), type GATE_SMALL (8), number n
                    w.Write(10 | (8 << 8) | (n << 12)); w.Write(15f); w.Write(270f); w.Write(new byte[16]);
                    // Both gates lie 0.001 degree east and north of the airport point; gate n is
                    // moved a further 0.00055 degree north for each step of n - 1, so GATE 1 sits
                    // at latitude 47.471 and GATE 2 at 47.47155.
                    w.Write(lon(AirportLon + 0.001)); w.Write(lat(AirportLat + 0.001 + 0.00055 * (n - 1)));
                }
            });
            // Each letter of the code is folded in base 38 with an offset from 'A'. For WTST: W
            // gives 34, then 34*38+31 = 1323, 1323*38+30 = 50304 and 50304*38+31 = 1911583, and
            // this is shifted left by 5 bits when it is written.
            int icao = 0;
            foreach (char c in Icao)
                icao = icao * 38 + c - 'A' + 12;
            // The airport body has 50 bytes of its own fields followed by the runway and parking
            // records nested inside it (50 + 52 + 80 = 182), so the airport record comes to 188
            // bytes.
            byte[] airport = Record(0x3C, w =>
            {
                w.Write(new byte[] { 1, 0, 0, 0, 0, 0 });
                w.Write(lon(AirportLon)); w.Write(lat(AirportLat)); w.Write((int)(elevation * 1000));
                w.Write(lon(AirportLon)); w.Write(lat(AirportLat)); w.Write((int)(elevation * 1000));
                w.Write(0f); w.Write(icao << 5); w.Write(0); w.Write(0); w.Write(0);
                w.Write(runway); w.Write(parking);
            });
            // The file is laid out as a 56-byte header, one 20-byte section entry, one 16-byte
            // subsection entry and the airport record at offset 92.
            MemoryStream file = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(file);
            // These fields add up to 4 + 4 + 8 + 4 + 4 + 32 = 56 bytes, the same value as the
            // second field, so the section entry follows right after the header.
            bw.Write(0x19920201); bw.Write(56); bw.Write(0L); bw.Write(0x08051803); bw.Write(1); bw.Write(new byte[32]);
            // one airport section (type 3) with one subsection of one record
            bw.Write(3); bw.Write(0); bw.Write(1); bw.Write(56 + 20); bw.Write(16);
            // The subsection entry points at offset 56 + 20 + 16 = 92, where the airport record
            // starts, and gives its length (188 bytes).
            bw.Write(0); bw.Write(1); bw.Write(56 + 20 + 16); bw.Write(airport.Length);
            bw.Write(airport);
            return file.ToArray();
        }

        /// <summary>
        /// Writes the body into a separate stream first so its length is known before the header is
        /// written. The length field counts the 6 header bytes (short type plus int length) as
        /// well; for example a 46-byte runway body gives 52.
        /// </summary>
        private static byte[] Record(short type, Action<BinaryWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            body(new BinaryWriter(ms));
            MemoryStream rec = new MemoryStream();
            BinaryWriter w = new BinaryWriter(rec);
            w.Write(type); w.Write((int)ms.Length + 6); w.Write(ms.ToArray());
            return rec.ToArray();
        }
    }

    /// <summary>
    /// xUnit builds one SimulatorFolder before the first test of this class and disposes it after
    /// the last. The tests therefore share the install, and they also share the program's
    /// singletons (Definitions.Instance, MainDialog.Instance), so each test restores what it
    /// changes.
    /// </summary>
    public class DatabaseEditorTests : IClassFixture<SimulatorFolder>
    {
        /// <summary>
        /// Reaches protected and private instance members such as OnClick, OnItemClicked,
        /// OnMouseWheel and the editor's grid handlers, which the tests call directly instead of
        /// sending window messages.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private static Definitions Profile
        {
            get { return Definitions.Instance; }
        }

        /// <summary>
        /// Opens the editor as the main window's Edit Database button does (modal), after connecting,
        /// putting the user back on the ramp at KSEA if another test took it away, and waiting until
        /// the program has seen where the user is (it samples the user once a second; a test before
        /// may have moved the user or restarted the simulator's world just now).
        /// </summary>
        private static DatabaseEditor Open()
        {
            MainDialog main = ProgramHost.Connect();
            // The user is put back on the KSEA ramp only when they are more than one nautical mile
            // away, so a user who is still near the ramp is not moved.
            if (GeoCalc.distanceFeet(User, new GeoLocation(47.456422, -122.308194)) > Definitions.NmInFeet)
            {
                StandIn.SetVariable("PLANE LATITUDE", 47.456422);
                StandIn.SetVariable("PLANE LONGITUDE", -122.308194);
            }
            // The program samples the user's position on its own schedule, so the test waits until
            // the program's copy lies within 1 ft of the position the simulated world reports now.
            Assert.True(ProgramHost.WaitFor(() => GeoCalc.distanceFeet(main.userPosition, User) < 1));
            // The Edit Database button can be disabled at first, so the test waits for it to
            // become enabled before clicking.
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>(main, "buttonDatabase").Enabled));
            Assert.True(ProgramHost.Click(main, "buttonDatabase"));
            // The editor is shown modally by the click, so it is found among the open forms rather
            // than taken from the click's result.
            DatabaseEditor dbe = ProgramHost.OpenForm<DatabaseEditor>();
            Assert.NotNull(dbe);
            Assert.True(ProgramHost.WaitFor(() => dbe.Visible));
            return dbe;
        }

        /// <summary>
        /// Closes a window and any dialog still open over it (left by a failed step), and waits
        /// until the code that showed each has gone on (the import of a file that holds no scene
        /// keeps that file open until its message's loop ends).
        /// </summary>
        private static void Close(Form form)
        {
            // OpenForms lists forms in the order they were opened. SkipWhile keeps the given form
            // and every form opened after it, and Reverse closes the newest dialog first. If the
            // form is no longer open, the list is empty and nothing is closed.
            foreach (Form f in ProgramHost.Ui(() => Application.OpenForms.Cast<Form>().SkipWhile(o => o != form).Reverse().ToList()))
            {
                // Forms that are already disposed or hidden are not closed again, but the loop
                // still waits for each of them so their callers have moved on.
                if (ProgramHost.Ui(() => !f.IsDisposed && f.Visible))
                    ProgramHost.Ui(() => f.Close());
                ProgramHost.WaitClosed(f);
            }
        }

        private static T Field<T>(object owner, string name)
        {
            return ProgramHost.Get<T>(owner, name);
        }

        private static List<string> Leaves(TreeView tree)
        {
            // Flattens the tree by two levels: the SimObjects folder nodes, then their livery
            // leaves. This is the shape SimObjectFinder.ApplyFilter builds.
            return ProgramHost.Ui(() => tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Select(n => n.Text).ToList());
        }

        /// <summary>
        /// The text of the next TimedMessage, which is then closed.
        /// </summary>
        private static string Message()
        {
            // Waits for the next TimedMessage to open and fails the test if none appears.
            TimedMessage tm = ProgramHost.OpenForm<TimedMessage>(10);
            Assert.NotNull(tm);
            // The label is read on the UI thread before the form is closed, since Close disposes
            // it.
            string text = ProgramHost.Ui(() => Field<Label>(tm, "lblMessage").Text);
            Close(tm);
            return text;
        }

        /// <summary>
        /// Double-clicks the model of the given title in the editor's model tree.
        /// </summary>
        private static void PickModel(DatabaseEditor dbe, string title)
        {
            TreeView tree = Field<TreeView>(dbe, "treeView1");
            // Any count other than 2 means the tree has not been scanned yet or is still filtered.
            // A scan ends with an empty filter, which lists both liveries again.
            if (Leaves(tree).Count != 2)
            {
                ProgramHost.Click(dbe, "buttonScan");
                Assert.True(ProgramHost.WaitFor(() => Leaves(tree).Count == 2));
            }
            // Matching the title followed by " || " keeps a title from matching a longer one; for
            // example "Test Cub" would not pick "Test Cub Red || Test Cub". First throws when no
            // leaf matches.
            ProgramHost.Ui(() => tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Text.StartsWith(title + " || ")));
            // The handler is called with null sender and arguments, so it has to work from the
            // tree's SelectedNode alone, as it does for the assertions that follow.
            ProgramHost.Call(dbe, "treeview_nodeMouseDoubleClick", null, null);
        }

        /// <summary>
        /// A flight saved in the simulator's documents folder, imported with "Import saved flights"
        /// and selected on the first page; the saved flight itself is deleted again.
        /// </summary>
        private static AircraftPosition Import(DatabaseEditor dbe, string title, double lat, double lon)
        {
            Directory.CreateDirectory(Profile.simDocumentsPath);
            string flt = Path.Combine(Profile.simDocumentsPath, title + ".flt");
            // The coordinates are written with the invariant culture. The longitude is west and
            // negative, so it is negated: -122.3082 becomes "W122.3082". ZVelBodyAxis=0.00 marks
            // the aircraft as standing still, which the import needs.
            File.WriteAllText(flt, "[Sim.0]\nSim=" + title + "\n\n[SimVars.0]\nLatitude=N" + lat.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + "\nLongitude=W" + (-lon).ToString(System.Globalization.CultureInfo.InvariantCulture) + "\nAltitude=+000433.00\nHeading=90.00\nSimOnGround=True\nZVelBodyAxis=0.00\n");
            // The .flt is deleted even when the import's assertions fail, so a later import does
            // not pick up a leftover flight.
            try
            {
                Assert.True(ProgramHost.Click(dbe, "buttonImport"));
                // The message text ends with "flights imported"; the number in front of it is not
                // checked.
                Assert.EndsWith("flights imported", Message());
            }
            finally
            {
                File.Delete(flt);
            }
            // The editor lists the new position once the import's message has closed; selected
            // before that, the list it reloads then would choose the position selected before.
            AircraftPosition pos = null;
            ComboBox positions = Field<ComboBox>(dbe, "comboBoxPlaneModels");
            // The test waits both for the database entry and for its item in the position list,
            // because selecting before the list is reloaded would end with the old selection.
            Assert.True(ProgramHost.WaitFor(() => (pos = Profile.database.positions.FirstOrDefault(p => p.title == title)) != null
                && positions.Items.Cast<ComboItem>().Any(i => i.guid == pos.guid)));
            // Selects the imported position on the first page, so the buttons the caller clicks
            // next act on it.
            ProgramHost.Ui(() => dbe.SelectAircraftPageOne(pos.guid));
            return pos;
        }

        private static void Remove(AircraftPosition pos)
        {
            ProgramHost.Ui(() =>
            {
                // The database file is written only when the position was still in the list, so
                // removing a position that is already gone does not write the file.
                if (Profile.database.positions.Remove(pos))
                    Profile.WritePositionDatabase(false);
            });
            // The flight file that the import created is deleted too; File.Delete does not throw
            // when the file is already gone.
            File.Delete(pos.flightFile);
        }

        /// <summary>
        /// A click on a control that is no button (a picture box), without waiting.
        /// </summary>
        private static void Press(Control control)
        {
            // Post returns without waiting for the click, because a click such as the read-only
            // toggle can open a modal SaveDialog, and a synchronous call would block until that
            // dialog closes.
            ProgramHost.Post(() => typeof(Control).GetMethod("OnClick", Any).Invoke(control, new object[] { EventArgs.Empty }));
        }

        private static void ShowPage(DatabaseEditor dbe, int page)
        {
            // In these tests page 1 holds the scenes, page 2 the static objects and page 3 the
            // gates; other page numbers are not used.
            ProgramHost.Ui(() => Field<TabControl>(dbe, "tabControl1").SelectedIndex = page);
        }

        private static int Row(DataGridView grid, string guid)
        {
            // The guid is compared against column 0. Calling guid.Equals with the cell value also
            // copes with empty cells, whose Value is null. First throws when no row holds the
            // guid.
            return ProgramHost.Ui(() => grid.Rows.Cast<DataGridViewRow>().First(r => guid.Equals(r.Cells[0].Value)).Index);
        }

        /// <summary>
        /// A mouse press on a cell of a grid, through the editor's own MouseDown handler.
        /// </summary>
        private static void MouseDown(DatabaseEditor dbe, DataGridView grid, string handler, MouseButtons button, int column, int row)
        {
            ProgramHost.Ui(() =>
            {
                // GetCellDisplayRectangle returns an empty rectangle for a cell that is not
                // displayed, so the press would then land at the grid's top-left corner.
                System.Drawing.Rectangle r = grid.GetCellDisplayRectangle(column, row, false);
                // The handler gets the cell's centre point, which it uses to find the row and
                // column as if the mouse had been pressed there.
                dbe.GetType().GetMethod(handler, Any).Invoke(dbe, new object[] { grid, new MouseEventArgs(button, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
            });
        }

        /// <summary>
        /// Right-clicks a row of a grid and picks an item of the context menu this opens (without
        /// waiting, as it may open a dialog).
        /// </summary>
        private static void ContextMenu(DatabaseEditor dbe, string grid, string menu, string guid, string item)
        {
            DataGridView dgv = Field<DataGridView>(dbe, grid);
            // A right press on column 1 selects the row and opens the context menu for it, so the
            // menu item acts on that row.
            MouseDown(dbe, dgv, grid + "_MouseDown", MouseButtons.Right, 1, Row(dgv, guid));
            ContextMenuStrip strip = Field<ContextMenuStrip>(dbe, menu);
            ToolStripItem entry = ProgramHost.Ui(() => strip.Items.Cast<ToolStripItem>().First(i => i.Text == item));
            // A disabled entry would make the click do nothing, so this assertion catches that
            // case before the click is posted.
            Assert.True(ProgramHost.Ui(() => entry.Enabled));
            // Posted because items such as Export, Import, Change scene and Edit route open modal
            // dialogs. The strip is closed first, as a real click would do, before the item's
            // click is raised.
            ProgramHost.Post(() =>
            {
                strip.Close();
                typeof(ToolStrip).GetMethod("OnItemClicked", Any).Invoke(strip, new object[] { new ToolStripItemClickedEventArgs(entry) });
            });
        }

        private static void ObjectMenu(DatabaseEditor dbe, string guid, string item)
        {
            ContextMenu(dbe, "dgvSceneObjects", "contextMenuStrip1", guid, item);
        }

        private static void SceneMenu(DatabaseEditor dbe, string guid, string item)
        {
            ContextMenu(dbe, "dgvScenes", "contextMenuStrip2", guid, item);
        }

        /// <summary>
        /// Types a path into the open file dialog (the program's own dialog under Mono) and
        /// confirms it; the program uses the file once the dialog's modal loop has ended.
        /// </summary>
        private static void ChooseFile(FileDialog dialog, string path)
        {
            // The dialog's internal form only exists once the dialog is showing, so the test waits
            // until it is visible before typing.
            Form form = Field<Form>(dialog, "form");
            Assert.True(ProgramHost.WaitFor(() => form.Visible));
            ProgramHost.Ui(() => Field<ComboBox>(dialog, "fileNameComboBox").Text = path);
            Assert.True(ProgramHost.Click(dialog, "openSaveButton"));
            // Waiting until the dialog's form has closed means the modal loop has ended, after
            // which the program goes on to use the chosen file.
            Assert.True(ProgramHost.WaitClosed(form));
        }

        private static List<string> GridColumn(DataGridView grid, int column)
        {
            // Convert.ToString turns a null cell value into "", so empty cells compare as "" in
            // Contains and Count.
            return ProgramHost.Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToList());
        }

        /// <summary>
        /// A new scene, chosen on the Static objects page.
        /// </summary>
        private static Scene NewScene(DatabaseEditor dbe, string title)
        {
            // Scenes are created on page 1, then page 2 is shown, where the static objects of the
            // chosen scene are edited.
            ShowPage(dbe, 1);
            ProgramHost.Ui(() => Field<TextBox>(dbe, "tbSceneTitle").Text = title);
            Assert.True(ProgramHost.Click(dbe, "bCreateScene"));
            Scene scene = null;
            Assert.True(ProgramHost.WaitFor(() => (scene = Profile.GetSceneByTitle(title)) != null));
            ShowPage(dbe, 2);
            // Waits until the scene list on page 2 shows the new scene, which the objects added
            // next are placed into.
            Assert.True(ProgramHost.WaitFor(() => Field<ComboBox>(dbe, "comboBoxScenes").Text == title));
            return scene;
        }

        /// <summary>
        /// Adds a model as a static object of the chosen scene, 20 ft ahead of the user.
        /// </summary>
        private static ObjectPosition AddObject(DatabaseEditor dbe, Scene scene, string title)
        {
            // Add mode makes the double click in PickModel create a new object instead of
            // replacing the model of the selected one.
            ProgramHost.Ui(() => Field<RadioButton>(dbe, "rbAdd").Checked = true);
            int count = scene.scenery.Count;
            PickModel(dbe, title);
            // Exactly one object has to be added, which makes Last the new object.
            Assert.Equal(count + 1, scene.scenery.Count);
            ObjectPosition op = scene.scenery.Last();
            Assert.Contains(op.guid, GridColumn(Field<DataGridView>(dbe, "dgvSceneObjects"), 0));
            return op;
        }

        private static GeoLocation User
        {
            // Each StandIn.GetVariable call first advances the simulated world, so the two reads
            // here are two separate samples of it.
            get { return new GeoLocation((double)StandIn.GetVariable("PLANE LATITUDE"), (double)StandIn.GetVariable("PLANE LONGITUDE")); }
        }

        private static void Key(KeyboardMessages type, params Keys[] keys)
        {
            // Calls the hook's private static delegate directly, so key presses reach the program
            // without a system keyboard hook. Keys go in the order given, so the caller presses
            // the modifiers first and releases them last.
            Action<KeyArgs> hook = (Action<KeyArgs>)typeof(KeyboardHook).GetField("OnKeyAction", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (Keys k in keys)
                hook(new KeyArgs(type, (uint)k));
        }

        private static void DeleteScenes(params Scene[] scenes)
        {
            ProgramHost.Ui(() =>
            {
                // Skips null and scenes that are already deleted, so finally blocks can pass
                // scenes that were never created or were removed during the test.
                foreach (Scene scene in scenes.Where(s => s != null && Profile.database.scenes.Contains(s)))
                    Profile.DeleteSceneFromDataBase(scene.guid);
            });
        }

        /// <summary>
        /// Scans the scenery library for gates unless the test airport's gates are in the gate
        /// database already.
        /// </summary>
        private static void ScanGates(DatabaseEditor dbe, bool always = false)
        {
            ShowPage(dbe, 3);
            // Exactly two gates for the test airport means an earlier scan has already filled the
            // gate database; always forces a new scan anyway.
            if (!always && ProgramHost.Ui(() => Profile.gateinfo.GetGatesForAirport(SimulatorFolder.Icao).Count == 2))
                return;
            Assert.True(ProgramHost.Click(dbe, "bImportMkrw"));
            Assert.Equal("Completed!", Message());
            // The button's text starts with "Scan" again once the scan has ended, so the next step
            // does not start while it is still running.
            Assert.True(ProgramHost.WaitFor(() => Field<Button>(dbe, "bImportMkrw").Text.StartsWith("Scan")));
        }

        /// <summary>
        /// Chooses the test airport and one of its gates and sets it as departure or arrival.
        /// </summary>
        private static void ChooseGate(DatabaseEditor dbe, string gate, string button)
        {
            ComboBox icao = Field<ComboBox>(dbe, "cbIcao");
            ComboBox gates = Field<ComboBox>(dbe, "cbGate");
            ProgramHost.Ui(() => icao.SelectedItem = SimulatorFolder.Icao);
            // Choosing the airport fills the gate list asynchronously, so the test waits for both
            // gates before selecting one.
            Assert.True(ProgramHost.WaitFor(() => gates.Items.Count == 2));
            ProgramHost.Ui(() => gates.SelectedItem = gates.Items.Cast<ComboItem>().First(i => i.title == gate));
            Assert.True(ProgramHost.Click(dbe, button));
            string box = button == "bArrival" ? "tbArrival" : "tbDeparture";
            // The Departure or Arrival box shows the airport code and gate name, e.g. "WTST GATE
            // 1", once the button has taken the gate.
            Assert.True(ProgramHost.WaitFor(() => Field<TextBox>(dbe, box).Text == SimulatorFolder.Icao + " " + gate));
        }

        private static string SavedXml
        {
            // Read anew on each use, so assertions see what the program has written to the
            // database file so far.
            get { return File.ReadAllText(Path.Combine(Profile.wamaDocumentsPath, "WAMA_Position_DB.xml")); }
        }

        // Edit Database opens the editor; Start Scan finds the two liveries through Prepar3D.cfg
        // and the registry's install folder; the filter narrows the tree to matching titles.
        [Fact]
        public void EditorScansTheSimObjectsFoldersAndFiltersTheTree()
        {
            DatabaseEditor dbe = Open();
            try
            {
                TreeView tree = Field<TreeView>(dbe, "treeView1");
                Assert.True(ProgramHost.Click(dbe, "buttonScan"));
                Assert.True(ProgramHost.WaitFor(() => Leaves(tree).Count == 2));
                // The leaves come in fltsim order, Red before Blue, under the one node for the
                // Airplanes folder.
                Assert.Equal(new[] { "Test Cub Red || Test Cub", "Test Cub Blue || Test Cub" }, Leaves(tree));

                // The filter is typed in upper case, yet Blue is still found against the
                // lower-cased node text, as the assertion requires.
                ProgramHost.Ui(() => Field<TextBox>(dbe, "tbFilter").Text = "BLUE");
                Assert.True(ProgramHost.Click(dbe, "buttonApplyFilter"));
                Assert.True(ProgramHost.WaitFor(() => Leaves(tree).Count == 1));
                Assert.Equal("Test Cub Blue || Test Cub", Leaves(tree)[0]);
            }
            finally
            {
                Close(dbe);
            }
        }

        // Import saved flights copies the simulator's saved flight into a new position; Switch
        // livery moves on from its own livery through the liveries of its aircraft folder, in the
        // database and in its flight file, also while the list shows descriptions; Remove
        // Position deletes the position and its flight file.
        [Fact]
        public void ImportedFlightSwitchesLiveryAndIsRemoved()
        {
            DatabaseEditor dbe = Open();
            AircraftPosition pos = null;
            // The description setting is shared program state, so it is saved here and restored in
            // finally.
            bool descriptions = ProgramHost.Ui(() => Profile.UseUserDescriptions);
            try
            {
                pos = Import(dbe, "Test Cub Red", 47.4580, -122.3082);
                Assert.True(File.Exists(pos.flightFile));
                Assert.Equal("Test Cub Red", ProgramHost.Ui(() => Field<ComboBox>(dbe, "comboBoxPlaneModels").Text));
                ProgramHost.Ui(() => Field<TextBox>(dbe, "tbDescription").Text = "My Cub");
                Assert.True(ProgramHost.Click(dbe, "buttonSaveDescript"));
                ProgramHost.Ui(() => Field<CheckBox>(dbe, "cbuserUserDesc").Checked = true);
                // With user descriptions on, the position list shows the saved description instead
                // of the title.
                Assert.True(ProgramHost.WaitFor(() => Field<ComboBox>(dbe, "comboBoxPlaneModels").Text == "My Cub"));

                // Switching moves from Red to the next livery of the same aircraft folder, Blue,
                // and a second switch wraps back to Red. Both the flight file's Sim= line and the
                // database XML follow.
                Assert.True(ProgramHost.Click(dbe, "buttonSwitchLivery"));
                Assert.True(ProgramHost.WaitFor(() => pos.title == "Test Cub Blue"));
                Assert.Contains("Sim=Test Cub Blue", File.ReadAllText(pos.flightFile));
                Assert.Contains("<title>Test Cub Blue</title>", SavedXml);
                Assert.True(ProgramHost.Click(dbe, "buttonSwitchLivery"));
                Assert.True(ProgramHost.WaitFor(() => pos.title == "Test Cub Red"));

                string flightFile = pos.flightFile;
                Assert.True(ProgramHost.Click(dbe, "buttonRemoveModel"));
                Assert.True(ProgramHost.WaitFor(() => !Profile.database.positions.Contains(pos)));
                Assert.False(File.Exists(flightFile));
                // Removing deletes the position from the database file, the flight file and the
                // position list.
                Assert.DoesNotContain(pos.guid, SavedXml);
                Assert.DoesNotContain(ProgramHost.Ui(() => Field<ComboBox>(dbe, "comboBoxPlaneModels").Items.Cast<ComboItem>().ToList()), i => i.guid == pos.guid);
            }
            finally
            {
                ProgramHost.Ui(() => Profile.UseUserDescriptions = descriptions);
                Close(dbe);
                if (pos != null)
                    Remove(pos);
            }
        }

        // A position without a livery on the SimObjects path cannot switch: the editor says so.
        [Fact]
        public void LiveryNotFoundIsReported()
        {
            DatabaseEditor dbe = Open();
            AircraftPosition pos = null;
            try
            {
                // No fltsim entry has this title, so the editor reports it and leaves the title
                // unchanged.
                pos = Import(dbe, "Unknown Glider", 47.4580, -122.3082);
                Assert.True(ProgramHost.Click(dbe, "buttonSwitchLivery"));
                Assert.Equal("Livery can not be found on the SimObjects path!", Message());
                Assert.Equal("Unknown Glider", pos.title);
            }
            finally
            {
                Close(dbe);
                if (pos != null)
                    Remove(pos);
            }
        }

        // Saved flights of an aircraft in motion are not imported.
        [Fact]
        public void ImportSkipsFlightsInMotion()
        {
            DatabaseEditor dbe = Open();
            string flt = Path.Combine(Profile.simDocumentsPath, "moving.flt");
            try
            {
                Directory.CreateDirectory(Profile.simDocumentsPath);
                // A non-zero ZVelBodyAxis marks the aircraft as moving, so the file is counted in
                // the import but gives no position.
                File.WriteAllText(flt, "[Sim.0]\nSim=Moving Cub\n\n[SimVars.0]\nLatitude=N47.4580\nLongitude=W122.3082\nZVelBodyAxis=120.00\n");
                Assert.True(ProgramHost.Click(dbe, "buttonImport"));
                Assert.EndsWith("flights imported", Message());
                Assert.False(ProgramHost.Ui(() => Profile.database.positions.Any(p => p.title == "Moving Cub")));
            }
            finally
            {
                Close(dbe);
                File.Delete(flt);
            }
        }

        // A double click on a model sets the replacement model, Delete replacement clears it; Save
        // properties stores description and freeze; Warp me there slews the user next to it.
        [Fact]
        public void PositionGetsReplacementModelPropertiesAndWarp()
        {
            DatabaseEditor dbe = Open();
            AircraftPosition pos = null;
            try
            {
                pos = Import(dbe, "Test Cub Red", 47.4590, -122.3082);
                // On the first page a double-clicked model becomes the position's replacement
                // model, stored as aiModel and written to the XML.
                PickModel(dbe, "Test Cub Blue");
                Assert.Equal("Test Cub Blue", pos.aiModel);
                Assert.Equal("Test Cub Blue", ProgramHost.Ui(() => Field<TextBox>(dbe, "textBoxAiModel").Text));
                Assert.Contains("<aiModel>Test Cub Blue</aiModel>", SavedXml);
                Assert.True(ProgramHost.Click(dbe, "buttonDeleteModel"));
                Assert.True(ProgramHost.WaitFor(() => pos.aiModel == null && Field<TextBox>(dbe, "textBoxAiModel").Text == ""));

                ProgramHost.Ui(() =>
                {
                    Field<TextBox>(dbe, "tbDescription").Text = "Red cub at the fence";
                    Field<CheckBox>(dbe, "cbFreeze").Checked = true;
                });
                Assert.True(ProgramHost.Click(dbe, "buttonSaveDescript"));
                Assert.True(ProgramHost.WaitFor(() => pos.description == "Red cub at the fence" && pos.freeze));
                Assert.Contains("<description>Red cub at the fence</description>", SavedXml);

                Assert.True(ProgramHost.Click(dbe, "buttonWarpMe"));
                // Warp moves the user to within 100 ft of the position.
                Assert.True(ProgramHost.WaitFor(() => GeoCalc.distanceFeet(User, pos.GetLoc()) < 100));
            }
            finally
            {
                Close(dbe);
                if (pos != null)
                    Remove(pos);
            }
        }

        // A right click on the position list of the first page, or on the aircraft list of the
        // gates page, opens the list window; the aircraft chosen there is selected in that list.
        [Fact]
        public void PositionIsPickedFromTheListWindowOnBothPages()
        {
            DatabaseEditor dbe = Open();
            AircraftPosition red = null, blue = null;
            try
            {
                red = Import(dbe, "Test Cub Red", 47.4590, -122.3082);
                blue = Import(dbe, "Test Cub Blue", 47.4592, -122.3082);
                foreach (string name in new[] { "comboBoxPlaneModels", "comboboxAircraftGate" })
                {
                    ComboBox combo = Field<ComboBox>(dbe, name);
                    // Whichever of the two positions is not selected yet is picked, so a change of
                    // selection can be seen.
                    string pick = ProgramHost.Ui(() => ((ComboItem)combo.SelectedItem).guid) == red.guid ? blue.guid : red.guid;
                    // Posted because the right press opens the SelectPosition window modally.
                    // OnMouseDown is called directly with a point inside the combo box.
                    ProgramHost.Post(() => ProgramHost.Call(combo, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
                    SelectPosition list = ProgramHost.OpenForm<SelectPosition>();
                    Assert.NotNull(list);
                    ProgramHost.Ui(() =>
                    {
                        DataGridView grid = Field<DataGridView>(list, "dgvPositions");
                        grid.ClearSelection();
                        // Only the wanted row is selected, so the Select button can only take that
                        // position.
                        grid.Rows[Row(grid, pick)].Selected = true;
                    });
                    Assert.True(ProgramHost.Click(list, "buttonSelect"));
                    Assert.True(ProgramHost.WaitFor(() => list.IsDisposed && ((ComboItem)combo.SelectedItem).guid == pick));
                }
            }
            finally
            {
                Close(dbe);
                foreach (AircraftPosition pos in new[] { red, blue })
                    if (pos != null)
                        Remove(pos);
            }
        }

        // Set my current vehicle as default shows it and makes it a favourite that cannot be
        // removed; other favourites are added and removed with the two list buttons.
        [Fact]
        public void DefaultVehicleAndFavourites()
        {
            DatabaseEditor dbe = Open();
            AircraftPosition oldDefault = Profile.database.defaultVehicle;
            // The default vehicle and a copy of the favourites are kept so finally can restore
            // them and write them back.
            List<AircraftPosition> oldFavourites = new List<AircraftPosition>(Profile.database.favourites);
            try
            {
                ComboBox favourites = Field<ComboBox>(dbe, "cbPrefVehicles");
                ProgramHost.Ui(() =>
                {
                    Profile.database.defaultVehicle = null;
                    Profile.database.favourites.Clear();
                });
                Assert.True(ProgramHost.Click(dbe, "ibAddPrefVehicle"));
                // The favourite added is the user's current vehicle; the test expects its title to
                // be "Mooney Bravo".
                Assert.True(ProgramHost.WaitFor(() => favourites.Items.Contains("Mooney Bravo")));
                Assert.True(ProgramHost.Click(dbe, "ibRemovePrefVehicle"));
                Assert.True(ProgramHost.WaitFor(() => favourites.Items.Count == 0));

                Assert.True(ProgramHost.Click(dbe, "bSetDefault"));
                Assert.True(ProgramHost.WaitFor(() => Field<TextBox>(dbe, "tbDefaultVehicle").Text == "Mooney Bravo"));
                Assert.Equal("Mooney Bravo", Profile.database.defaultVehicle.title);
                Assert.Contains("<defaultVehicle>", SavedXml);
                Assert.True(ProgramHost.WaitFor(() => favourites.Items.Contains("Mooney Bravo")));
                Assert.True(ProgramHost.Click(dbe, "ibRemovePrefVehicle"));
                // A wait whose condition is never true serves as a fixed pause, giving the remove
                // click time to act before the assertion checks that the default vehicle is still
                // a favourite.
                ProgramHost.WaitFor(() => false, 1);
                Assert.True(ProgramHost.Ui(() => favourites.Items.Contains("Mooney Bravo")));
            }
            finally
            {
                Close(dbe);
                ProgramHost.Ui(() =>
                {
                    Profile.database.defaultVehicle = oldDefault;
                    Profile.database.favourites.Clear();
                    Profile.database.favourites.AddRange(oldFavourites);
                    Profile.WritePositionDatabase(false);
                });
            }
        }

        // In read-only mode changes stay out of the database file. Switching it off asks: Discard
        // reads the file back (the change is gone), Save writes the change.
        [Fact]
        public void ReadOnlyModeKeepsTheFileUntilSaved()
        {
            DatabaseEditor dbe = Open();
            Scene kept = null;
            try
            {
                ShowPage(dbe, 1);
                PictureBox readOnly = Field<PictureBox>(dbe, "pbReadOnly");
                // Discard is tried first and Save second. After the Discard pass kept is null,
                // after the Save pass it holds the saved scene for finally to delete.
                foreach (bool save in new[] { false, true })
                {
                    string title = save ? "Kept while read-only" : "Dropped while read-only";
                    Press(readOnly);
                    Assert.True(ProgramHost.WaitFor(() => Profile.DataBaseReadOnly));
                    ProgramHost.Ui(() => Field<TextBox>(dbe, "tbSceneTitle").Text = title);
                    Assert.True(ProgramHost.Click(dbe, "bCreateScene"));
                    Assert.True(ProgramHost.WaitFor(() => Profile.GetSceneByTitle(title) != null));
                    // While read-only, the scene exists in memory and in the grid but not in the
                    // database file.
                    Assert.DoesNotContain(title, SavedXml);

                    Press(readOnly);
                    SaveDialog ask = ProgramHost.OpenForm<SaveDialog>();
                    Assert.NotNull(ask);
                    // The flag is already off while the dialog is still asking, so the choice only
                    // decides whether the file is written or read back.
                    Assert.False(Profile.DataBaseReadOnly);
                    Assert.True(ProgramHost.Click(ask, save ? "buttonSave" : "buttonDiscard"));
                    Assert.True(ProgramHost.WaitFor(() => ask.IsDisposed || !ask.Visible));
                    Assert.Equal(save, SavedXml.Contains(title));
                    // Discard reloads the database from the file, so the scene disappears from
                    // memory and from the grid, not only from the file.
                    Assert.Equal(save, ProgramHost.Ui(() => Profile.GetSceneByTitle(title) != null));
                    Assert.True(ProgramHost.WaitFor(() => GridColumn(Field<DataGridView>(dbe, "dgvScenes"), 1).Contains(title) == save));
                    kept = Profile.GetSceneByTitle(title);
                }
            }
            finally
            {
                Close(dbe);
                ProgramHost.Ui(() =>
                {
                    Profile.DataBaseReadOnly = false;
                    if (kept != null)
                        Profile.DeleteSceneFromDataBase(kept.guid);
                });
            }
        }

        // A new scene is created, renamed, its Active flag toggled, exported to a file, imported
        // again as a new scene with objects of its own, and both are deleted through the context
        // menu, which takes their objects out of the simulator too.
        [Fact]
        public void SceneIsCreatedRenamedToggledExportedImportedAndDeleted()
        {
            DatabaseEditor dbe = Open();
            string file = Path.Combine(Profile.wamaDocumentsPath, "exported scene.xml");
            try
            {
                ShowPage(dbe, 1);
                DataGridView grid = Field<DataGridView>(dbe, "dgvScenes");
                ProgramHost.Ui(() => Field<TextBox>(dbe, "tbSceneTitle").Text = "Test scene");
                Assert.True(ProgramHost.Click(dbe, "bCreateScene"));
                Scene scene = null;
                Assert.True(ProgramHost.WaitFor(() => (scene = Profile.GetSceneByTitle("Test scene")) != null && GridColumn(grid, 1).Contains("Test scene")));
                ShowPage(dbe, 2);
                ObjectPosition op = AddObject(dbe, scene, "Test Cub Red");
                // Adding the object to an active scene also places it in the simulator, where it
                // shows up in staticObjects by guid.
                Assert.True(ProgramHost.WaitFor(() => MainDialog.Instance.staticObjects.ContainsKey(op.guid)));
                ShowPage(dbe, 1);

                ProgramHost.Ui(() =>
                {
                    // The title is edited in column 1 of the scenes grid; ending the edit stores
                    // the new title and writes the database.
                    grid.CurrentCell = grid[1, Row(grid, scene.guid)];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = "Renamed scene";
                    grid.EndEdit();
                });
                Assert.Equal("Renamed scene", scene.title);
                Assert.Contains("<title>Renamed scene</title>", SavedXml);

                Assert.True(scene.active);
                // A left press on column 2 toggles Active; an inactive scene shows an empty cell
                // there.
                MouseDown(dbe, grid, "dgvScenes_MouseDown", MouseButtons.Left, 2, Row(grid, scene.guid));
                Assert.False(scene.active);
                Assert.Equal("", ProgramHost.Ui(() => grid[2, Row(grid, scene.guid)].Value));
                MouseDown(dbe, grid, "dgvScenes_MouseDown", MouseButtons.Left, 2, Row(grid, scene.guid));
                Assert.True(scene.active);

                SceneMenu(dbe, scene.guid, "Export to file");
                ChooseFile(Field<SaveFileDialog>(dbe, "saveFileDialog1"), file);
                Assert.Contains("<title>Renamed scene</title>", File.ReadAllText(file));

                SceneMenu(dbe, scene.guid, "Import from file");
                ChooseFile(Field<OpenFileDialog>(dbe, "openFileDialog1"), file);
                Scene imported = null;
                // The import adds a second scene with the same title but a new guid; the original
                // scene is left out of the search.
                Assert.True(ProgramHost.WaitFor(() => (imported = Profile.database.scenes.FirstOrDefault(s => s.title == "Renamed scene" && s != scene)) != null));
                Assert.NotEqual(scene.guid, imported.guid);
                // its object is one of its own, placed in the simulator beside the original
                string copy = imported.scenery.Single().guid;
                Assert.NotEqual(op.guid, copy);
                Assert.True(ProgramHost.WaitFor(() => MainDialog.Instance.staticObjects.ContainsKey(copy)));
                Assert.Equal(2, GridColumn(grid, 1).Count(t => t == "Renamed scene"));

                // An XML file that holds no scene (here the position database) is refused.
                SceneMenu(dbe, scene.guid, "Import from file");
                ChooseFile(Field<OpenFileDialog>(dbe, "openFileDialog1"), Path.Combine(Profile.wamaDocumentsPath, "WAMA_Position_DB.xml"));
                Assert.Equal("This file holds no scene!", Message());
                Assert.Equal(2, GridColumn(grid, 1).Count(t => t == "Renamed scene"));

                // Before deleting, the test checks that the original object is still in the
                // simulator next to the copy, so the delete below is what removes it.
                Assert.True(ProgramHost.WaitFor(() => MainDialog.Instance.staticObjects.ContainsKey(op.guid)));
                foreach (Scene s in new[] { imported, scene })
                {
                    SceneMenu(dbe, s.guid, "Delete");
                    Assert.True(ProgramHost.WaitFor(() => !Profile.database.scenes.Contains(s) && !GridColumn(grid, 0).Contains(s.guid)));
                }
                Assert.DoesNotContain("Renamed scene", SavedXml);
                // the deleted scenes' objects leave the simulator
                Assert.True(ProgramHost.WaitFor(() => !MainDialog.Instance.staticObjects.ContainsKey(op.guid) && !MainDialog.Instance.staticObjects.ContainsKey(copy)));
            }
            finally
            {
                Close(dbe);
                File.Delete(file);
            }
        }

        // Convert parked aircraft to scene makes a scene of frozen objects from the saved
        // positions within 10 nm; the AI traffic variant takes the sleeping AI aircraft nearby.
        [Fact]
        public void ScenesFromSavedAircraftAndFromParkedTraffic()
        {
            DatabaseEditor dbe = Open();
            AircraftPosition pos = null;
            // AI traffic in the "sleep" state near the ramp, the kind of aircraft the traffic
            // variant turns into a scene.
            SimObject traffic = StandIn.AddTraffic("Airbus A321", 47.4570, -122.3070, "sleep");
            List<Scene> made = new List<Scene>();
            try
            {
                pos = Import(dbe, "Test Cub Red", 47.4590, -122.3082);
                ShowPage(dbe, 1);
                foreach (string button in new[] { "ibSceneFromParked", "ibSceneFromTraffic" })
                {
                    ProgramHost.Ui(() => Field<TextBox>(dbe, "tbSceneTitle").Text = button);
                    // The program must have seen the traffic aircraft in its AI list before the
                    // traffic button can use it.
                    Assert.True(ProgramHost.WaitFor(() => MainDialog.Instance.realAi.Any(ai => ai.title == "Airbus A321")));
                    Assert.True(ProgramHost.Click(dbe, button));
                    Scene scene = null;
                    Assert.True(ProgramHost.WaitFor(() => (scene = Profile.GetSceneByTitle(button)) != null));
                    made.Add(scene);
                    Assert.All(scene.scenery, o => Assert.True(o.freeze));
                    // The new scene also becomes the editor's selected scene.
                    Assert.Equal(ProgramHost.Ui(() => scene.guid), Field<Scene>(dbe, "selectedScene").guid);
                }
                ObjectPosition cub = made[0].scenery.Single(o => o.title == "Test Cub Red");
                // Each object made from a saved position takes the position's display string as
                // its description.
                Assert.Equal(pos.DisplayStr, cub.description);
                Assert.Equal(pos.latitude, cub.latitude, 6);
                Assert.DoesNotContain(made[0].scenery, o => o.title == "Airbus A321");
                // Single: the traffic scene holds only the sleeping airliner, not the saved cub.
                ObjectPosition airbus = made[1].scenery.Single();
                Assert.Equal("Airbus A321", airbus.title);
                Assert.Equal(47.4570, airbus.latitude, 4);
            }
            finally
            {
                Close(dbe);
                StandIn.RemoveTraffic(traffic);
                if (pos != null)
                    Remove(pos);
                ProgramHost.Ui(() => made.ForEach(s => Profile.DeleteSceneFromDataBase(s.guid)));
            }
        }

        // On the Static objects page a double click adds the model 20 ft ahead of the user, or
        // replaces the selected object's model; the description is edited in the grid, Frz
        // toggles freezing; Warp slews the user next to it and Delete removes it everywhere.
        [Fact]
        public void StaticObjectIsAddedReplacedDescribedWarpedToAndDeleted()
        {
            DatabaseEditor dbe = Open();
            Scene scene = null;
            try
            {
                scene = NewScene(dbe, "Objects test");
                DataGridView grid = Field<DataGridView>(dbe, "dgvSceneObjects");
                ObjectPosition op = AddObject(dbe, scene, "Test Cub Red");
                Assert.Equal("Test Cub Red", op.title);
                // The new object lies 15 to 25 ft from the user, which allows for the 20 ft
                // offset.
                Assert.InRange(GeoCalc.distanceFeet(User, op.GetLoc()), 15, 25);
                Assert.True(ProgramHost.WaitFor(() => MainDialog.Instance.staticObjects.ContainsKey(op.guid)));

                ProgramHost.Ui(() =>
                {
                    // In replace mode the double click changes the model of the object in the
                    // current row instead of adding an object.
                    Field<RadioButton>(dbe, "rbReplace").Checked = true;
                    grid.CurrentCell = grid[1, Row(grid, op.guid)];
                });
                PickModel(dbe, "Test Cub Blue");
                Assert.Equal("Test Cub Blue", op.title);
                Assert.Equal("Test Cub Blue", ProgramHost.Ui(() => grid[1, Row(grid, op.guid)].Value));
                Assert.Single(scene.scenery);

                ProgramHost.Ui(() =>
                {
                    // Column 4 holds the description; ending the edit stores it on the object and
                    // writes the database.
                    grid.CurrentCell = grid[4, Row(grid, op.guid)];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = "Blue cub by the hangar";
                    grid.EndEdit();
                });
                Assert.Equal("Blue cub by the hangar", op.description);
                Assert.Contains("<description>Blue cub by the hangar</description>", SavedXml);

                // A left press on column 2 turns freezing on, and the cell shows "X".
                MouseDown(dbe, grid, "dgvSceneObjects_MouseDown", MouseButtons.Left, 2, Row(grid, op.guid));
                Assert.True(op.freeze);
                Assert.Equal("X", ProgramHost.Ui(() => grid[2, Row(grid, op.guid)].Value));

                // Moving the user north to 47.46 puts them well over 1000 ft from the object, so
                // the warp has a visible effect.
                StandIn.SetVariable("PLANE LATITUDE", 47.4600);
                Assert.True(ProgramHost.WaitFor(() => GeoCalc.distanceFeet(User, op.GetLoc()) > 1000));
                ObjectMenu(dbe, op.guid, "Warp");
                Assert.True(ProgramHost.WaitFor(() => GeoCalc.distanceFeet(User, op.GetLoc()) < 30));

                ObjectMenu(dbe, op.guid, "Delete");
                Assert.True(ProgramHost.WaitFor(() => scene.scenery.Count == 0 && grid.Rows.Count == 0));
                Assert.True(ProgramHost.WaitFor(() => !MainDialog.Instance.staticObjects.ContainsKey(op.guid)));
                Assert.DoesNotContain(op.guid, SavedXml);
            }
            finally
            {
                Close(dbe);
                DeleteScenes(scene);
            }
        }

        // Grab keeps the object 20 ft ahead of the moving user, Shift lets the movement keys move
        // it, Release stores where it stands; Change scene moves it to another scene; the route
        // editor saves the user's position as a waypoint and Delete route drops the route.
        [Fact]
        public void StaticObjectIsMovedChangesSceneAndGetsARoute()
        {
            DatabaseEditor dbe = Open();
            Scene scene = null, other = null;
            MainDialog main = MainDialog.Instance;
            try
            {
                other = NewScene(dbe, "Objects target");
                scene = NewScene(dbe, "Objects source");
                ObjectPosition op = AddObject(dbe, scene, "Test Cub Red");
                Assert.True(ProgramHost.WaitFor(() => main.staticObjects.ContainsKey(op.guid)));

                ObjectMenu(dbe, op.guid, "Grab");
                // Grab locks the object with shift off, so it is carried ahead of the user instead
                // of being moved with the keys.
                Assert.True(ProgramHost.WaitFor(() => main.lockedObject != null && main.lockedObject.guid == op.guid && !main.lockedObject.shift));
                double lat = op.latitude + 0.001;
                StandIn.SetVariable("PLANE LATITUDE", User.Latitude + 0.001);
                // The user moves 0.001 degree north; the locked object's latitude has to follow to
                // within 0.0002 degree of the old latitude plus 0.001.
                Assert.True(ProgramHost.WaitFor(() => main.lockedObject.location.Latitude > lat - 0.0002));
                ObjectMenu(dbe, op.guid, "Release");
                Assert.True(ProgramHost.WaitFor(() => main.lockedObject == null));
                // Release stores the position the object was carried to, which is still about 20
                // ft ahead of the user.
                Assert.Equal(lat, op.latitude, 3);
                Assert.InRange(GeoCalc.distanceFeet(User, op.GetLoc()), 15, 25);

                ObjectMenu(dbe, op.guid, "Shift");
                Assert.True(ProgramHost.WaitFor(() => main.lockedObject != null && main.lockedObject.shift));
                double before = ProgramHost.Ui(() => main.lockedObject.location.Longitude);
                // Ctrl+Shift+Up pressed through the hook moves the shifted object; the test
                // expects its longitude to grow. The keys are released in reverse order
                // afterwards.
                Key(KeyboardMessages.WM_KEYDOWN, Keys.LControlKey, Keys.LShiftKey, Keys.Up);
                Assert.True(ProgramHost.WaitFor(() => main.lockedObject.location.Longitude > before + 0.00001));
                Key(KeyboardMessages.WM_KEYUP, Keys.Up, Keys.LShiftKey, Keys.LControlKey);
                ObjectMenu(dbe, op.guid, "Release");
                Assert.True(ProgramHost.WaitFor(() => main.lockedObject == null));
                Assert.True(op.longitude > before + 0.00001);

                ObjectMenu(dbe, op.guid, "Change scene");
                ChangeScene change = ProgramHost.OpenForm<ChangeScene>();
                Assert.NotNull(change);
                ProgramHost.Ui(() =>
                {
                    ComboBox target = Field<ComboBox>(change, "cbScenes");
                    // The target scene is chosen by guid, because several scenes can share a
                    // title.
                    target.SelectedItem = target.Items.Cast<ComboItem>().First(i => i.guid == other.guid);
                });
                Assert.True(ProgramHost.Click(change, "buttonMove"));
                Assert.True(ProgramHost.WaitFor(() => change.IsDisposed || !change.Visible));
                Assert.Empty(scene.scenery);
                Assert.Contains(op, other.scenery);

                ProgramHost.Ui(() =>
                {
                    ComboBox scenes = Field<ComboBox>(dbe, "comboBoxScenes");
                    // The object now belongs to the other scene, so that scene is shown to give
                    // the object a row in the grid for the next menu.
                    scenes.SelectedItem = scenes.Items.Cast<ComboItem>().First(i => i.guid == other.guid);
                });
                ObjectMenu(dbe, op.guid, "Edit route");
                RouteEditor route = ProgramHost.OpenForm<RouteEditor>();
                Assert.NotNull(route);
                Assert.True(ProgramHost.Click(route, "buttonAddPosition"));
                // Counted without the grid's placeholder new row: one waypoint, taken from the
                // user's position.
                Assert.True(ProgramHost.WaitFor(() => Field<DataGridView>(route, "dgvRoute").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) == 1));
                Assert.True(ProgramHost.Click(route, "buttonSave"));
                Assert.True(ProgramHost.WaitFor(() => route.IsDisposed || !route.Visible));
                Assert.Single(op.route);
                Assert.InRange(GeoCalc.distanceFeet(User, new GeoLocation(op.route[0].latitude, op.route[0].longitude)), 0, 50);
                Assert.Contains("<ObjectWaypoint>", SavedXml);

                ObjectMenu(dbe, op.guid, "Delete route");
                Assert.True(ProgramHost.WaitFor(() => op.route == null));
            }
            finally
            {
                Close(dbe);
                DeleteScenes(scene, other);
            }
        }

        // Scan scenery library reads the airport of the add-on package into the gate database
        // (again: gates shown before the scan are not kept); a gate of it is set as departure and
        // another as arrival, and the x clears them.
        [Fact]
        public void GateScanFindsTheAirportAndGatesAreChosen()
        {
            DatabaseEditor dbe = Open();
            try
            {
                ScanGates(dbe);
                ChooseGate(dbe, "GATE 1", "bDeparture");
                Press(Field<Label>(dbe, "lbDelDeparture"));
                Assert.True(ProgramHost.WaitFor(() => Profile.database.departureGate == null));

                // The cached lists follow the tables: an added gate is listed with its airport, and
                // a cleared database lists no gate or airport.
                ProgramHost.Ui(() =>
                {
                    // The gate lists are cached, so the assertions below check that added and
                    // cleared gates show up in them.
                    Profile.gateinfo.AddGate(new GateInformation { airport = SimulatorFolder.Icao, name = "GATE 3" });
                    Profile.gateinfo.AddGate(new GateInformation { airport = "WTSU", name = "GATE 1" });
                });
                Assert.Equal(3, ProgramHost.Ui(() => Profile.gateinfo.GetGatesForAirport(SimulatorFolder.Icao).Count));
                Assert.Contains("WTSU", ProgramHost.Ui(() => Profile.gateinfo.GetAllAirportsWithGates().ToList()));
                ProgramHost.Ui(() => Profile.gateinfo.ClearGateDatabase());
                Assert.Empty(ProgramHost.Ui(() => Profile.gateinfo.GetGatesForAirport(SimulatorFolder.Icao)));
                Assert.DoesNotContain(SimulatorFolder.Icao, ProgramHost.Ui(() => Profile.gateinfo.GetAllAirports().ToList()));

                // Scan clicked again right after Stop, before the stopped scan has ended, starts no
                // second scan.
                Button scan = Field<Button>(dbe, "bImportMkrw");
                ProgramHost.Ui(() =>
                {
                    // The first click starts a scan and the second stops it. The third comes
                    // before the stopped scan has ended and must not start another one, so only
                    // one "Completed!" message follows.
                    scan.PerformClick();
                    scan.PerformClick();
                    scan.PerformClick();
                });
                Assert.Equal("Completed!", Message());
                Assert.True(ProgramHost.WaitFor(() => scan.Text.StartsWith("Scan")));
                // A forced rescan refills the cleared database with exactly the two gates from the
                // BGL file; GATE 3 is not among them.
                ScanGates(dbe, true);
                Assert.True(ProgramHost.WaitFor(() => Field<TextBox>(dbe, "tbNumGates").Text == "2"));
                Assert.Contains(SimulatorFolder.Icao, ProgramHost.Ui(() => Field<ComboBox>(dbe, "cbIcao").Items.Cast<string>().ToList()));
                AirportInformation ap = ProgramHost.Ui(() => Profile.gateinfo.GetAirport(SimulatorFolder.Icao));
                Assert.Equal(SimulatorFolder.AirportLat, ap.latitude, 4);
                // The runways are loaded into the airport object on request; the runway's altitude
                // stays negative because the airport lies below sea level.
                ProgramHost.Ui(() => Profile.gateinfo.GetRunways(ap));
                Assert.Equal("16", ap.runways.Single().rwid);
                Assert.True(ap.runways[0].altitude < 0);

                ChooseGate(dbe, "GATE 1", "bDeparture");
                ChooseGate(dbe, "GATE 2", "bArrival");
                Assert.Equal("GATE 1", Profile.database.departureGate.name);
                Assert.Equal("GATE 2", Profile.database.arrivalGate.name);
                Press(Field<Label>(dbe, "lbDelDeparture"));
                Press(Field<Label>(dbe, "lbDelArrival"));
                Assert.True(ProgramHost.WaitFor(() => Profile.database.departureGate == null && Profile.database.arrivalGate == null));
                Assert.Equal("", ProgramHost.Ui(() => Field<TextBox>(dbe, "tbArrival").Text));
            }
            finally
            {
                Close(dbe);
                ProgramHost.Ui(() => Profile.database.departureGate = Profile.database.arrivalGate = null);
            }
        }

        // Transfer now moves a saved aircraft to the arrival gate (database and flight file); a
        // second one for the same gate is refused (DuplicatePosition); flying there needs a
        // departure gate (FlightPlanDialog), and with one it queues an AI flight, after which the
        // aircraft is in transit.
        [Fact]
        public void AircraftIsTransferredNowAndAsAiFlight()
        {
            DatabaseEditor dbe = Open();
            AircraftPosition first = null, second = null;
            MainDialog main = MainDialog.Instance;
            try
            {
                ScanGates(dbe);
                first = Import(dbe, "Test Cub Red", 47.4590, -122.3082);
                second = Import(dbe, "Test Cub Blue", 47.4580, -122.3082);
                ShowPage(dbe, 3);

                ChooseGate(dbe, "GATE 1", "bArrival");
                GateInformation gate1 = Profile.database.arrivalGate;
                ProgramHost.Ui(() => dbe.SelectAircraftPageFour(first.guid));
                Assert.True(ProgramHost.Click(dbe, "bTransferNow"));
                // A completed transfer clears the arrival gate, and the position takes the gate's
                // coordinates, gate and airport.
                Assert.True(ProgramHost.WaitFor(() => Profile.database.arrivalGate == null));
                Assert.Equal(gate1.latitude, first.latitude, 6);
                Assert.Equal("GATE 1", first.gate.name);
                Assert.Equal(SimulatorFolder.Icao, first.airport.icao);
                // The flight file's latitude is compared with fewer decimals than the database
                // value.
                Assert.Equal(gate1.latitude, new SavedSimText(first.flightFile).latitude, 4);
                Assert.Equal("", ProgramHost.Ui(() => Field<TextBox>(dbe, "tbArrival").Text));

                ChooseGate(dbe, "GATE 1", "bArrival");
                ProgramHost.Ui(() => dbe.SelectAircraftPageFour(second.guid));
                Assert.True(ProgramHost.Click(dbe, "bTransferNow"));
                // A second aircraft sent to the occupied GATE 1 gets the DuplicatePosition dialog
                // instead, and its position stays unchanged.
                DuplicatePosition duplicate = ProgramHost.OpenForm<DuplicatePosition>();
                Assert.NotNull(duplicate);
                Assert.True(ProgramHost.Click(duplicate, "buttonOk"));
                Assert.True(ProgramHost.WaitFor(() => duplicate.IsDisposed || !duplicate.Visible));
                Assert.Equal(47.4580, second.latitude, 6);

                ChooseGate(dbe, "GATE 2", "bArrival");
                ProgramHost.Ui(() =>
                {
                    dbe.SelectAircraftPageFour(second.guid);
                    Field<RadioButton>(dbe, "rbFlythere").Checked = true;
                });
                Assert.True(ProgramHost.Ui(() => Field<NumericUpDown>(dbe, "nudFlightLevel").Enabled));
                Assert.True(ProgramHost.Click(dbe, "bTransferNow"));
                // Fly-there without a departure gate opens FlightPlanDialog and does not move the
                // aircraft.
                FlightPlanDialog noGate = ProgramHost.OpenForm<FlightPlanDialog>();
                Assert.NotNull(noGate);
                Assert.True(ProgramHost.Click(noGate, "buttonOk"));
                Assert.True(ProgramHost.WaitFor(() => noGate.IsDisposed || !noGate.Visible));
                Assert.Equal(47.4580, second.latitude, 6);

                ChooseGate(dbe, "GATE 1", "bDeparture");
                ProgramHost.Ui(() => dbe.SelectAircraftPageFour(second.guid));
                Assert.True(ProgramHost.Click(dbe, "bTransferNow"));
                Assert.True(ProgramHost.WaitFor(() => Profile.database.arrivalGate == null));
                Assert.Equal("GATE 2", second.gate.name);
                // With a departure gate, the AI flight is queued, the position already names GATE
                // 2, and the aircraft counts as in transit.
                Assert.True(ProgramHost.Ui(() => main.IsAiInTransit(second.guid)));

                ChooseGate(dbe, "GATE 2", "bArrival");
                ProgramHost.Ui(() => dbe.SelectAircraftPageFour(second.guid));
                Assert.True(ProgramHost.Click(dbe, "bTransferNow"));
                // A transfer of an aircraft that is in transit is refused with a message.
                Assert.Equal("Aircraft is in transit!", Message());
            }
            finally
            {
                Close(dbe);
                ProgramHost.Ui(() =>
                {
                    Profile.database.departureGate = Profile.database.arrivalGate = null;
                    foreach (string list in new[] { "aiTransList", "initTransferList" })
                        ProgramHost.Get<List<AiInTransfer>>(main, list).RemoveAll(t => second != null && t.guid == second.guid);
                });
                foreach (AircraftPosition pos in new[] { first, second }.Where(p => p != null))
                    Remove(pos);
            }
        }

        // An object placed next to the aircraft is offered as cargo: loaded on a payload station
        // it adds its weight to the station in the simulator, the mouse wheel changes its weight,
        // and unloading puts it back into a scene beside the aircraft.
        [Fact]
        public void CargoIsLoadedWeighedAndUnloaded()
        {
            MainDialog main = ProgramHost.Connect();
            DatabaseEditor dbe = Open();
            Scene scene = null;
            ObjectPosition op;
            try
            {
                scene = NewScene(dbe, "Cargo test");
                op = AddObject(dbe, scene, "Test Cub Red");
            }
            finally
            {
                // The editor is closed before the main window's Cargo button is used.
                Close(dbe);
            }
            InventoryEditor cargo = null;
            try
            {
                // The program offers the new object as cargo once it has seen it next to the
                // aircraft.
                Assert.True(ProgramHost.WaitFor(() => main.cargoToLoad.ContainsKey(op.guid)));
                Assert.True(ProgramHost.Click(main, "ibCargo"));
                cargo = ProgramHost.OpenForm<InventoryEditor>();
                Assert.NotNull(cargo);
                ListBox loadable = Field<ListBox>(cargo, "lbLoadableObjects");
                TreeView stations = Field<TreeView>(cargo, "tvPayloadStations");
                // The inventory editor lists four payload stations; node index 3 is the station
                // the simulator calls PAYLOAD STATION WEIGHT:4.
                Assert.True(ProgramHost.WaitFor(() => loadable.Items.Cast<ObjectPosition>().Any(o => o.guid == op.guid) && stations.Nodes.Count == 4));
                double baggage = (double)StandIn.GetVariable("PAYLOAD STATION WEIGHT:4");
                double weight = ProgramHost.Ui(() => Profile.GetSimoWeight(op.title));

                ProgramHost.Ui(() =>
                {
                    loadable.SelectedItem = loadable.Items.Cast<ObjectPosition>().First(o => o.guid == op.guid);
                    stations.SelectedNode = stations.Nodes[3];
                });
                Assert.True(ProgramHost.Click(cargo, "ibAddObject"));
                Assert.True(ProgramHost.WaitFor(() => stations.Nodes[3].Nodes.Count == 1));
                Assert.StartsWith("Test Cub Red", ProgramHost.Ui(() => stations.Nodes[3].Nodes[0].Text));
                // The station node shows the station's weight plus the cargo weight, rounded to
                // whole pounds, e.g. "Baggage (N lb)".
                Assert.Equal("Baggage (" + Math.Round(baggage + weight) + "lb)", ProgramHost.Ui(() => stations.Nodes[3].Text));
                Assert.True(ProgramHost.WaitFor(() => (double)StandIn.GetVariable("PAYLOAD STATION WEIGHT:4") == baggage + weight));
                // A loaded object leaves its scene and the database file.
                Assert.DoesNotContain(op, scene.scenery);
                Assert.DoesNotContain(op.guid, SavedXml);

                ProgramHost.Ui(() =>
                {
                    stations.SelectedNode = stations.Nodes[3].Nodes[0];
                    // One notch of the wheel upward (delta 120) on the cargo node adds 1000 lb,
                    // both in the node text and in the station weight.
                    typeof(Control).GetMethod("OnMouseWheel", Any).Invoke(stations, new object[] { new MouseEventArgs(MouseButtons.None, 0, 1, 1, 120) });
                });
                Assert.Equal("Baggage (" + Math.Round(baggage + weight + 1000) + "lb)", ProgramHost.Ui(() => stations.Nodes[3].Text));
                Assert.True(ProgramHost.WaitFor(() => (double)StandIn.GetVariable("PAYLOAD STATION WEIGHT:4") == baggage + weight + 1000));

                Assert.True(ProgramHost.Click(cargo, "ibRemoveObject"));
                Assert.True(ProgramHost.WaitFor(() => stations.Nodes[3].Nodes.Count == 0));
                Assert.True(ProgramHost.WaitFor(() => (double)StandIn.GetVariable("PAYLOAD STATION WEIGHT:4") == baggage));
                // The unloaded object's guid is read from the main window, which puts the object
                // back into a scene 40 to 60 ft from the user.
                string unloaded = ProgramHost.Get<string>(main, "unloadedItemGuid");
                ObjectPosition back = ProgramHost.Ui(() => Profile.GetSceneryObject(unloaded));
                Assert.Equal("Test Cub Red", back.title);
                Assert.InRange(GeoCalc.distanceFeet(User, back.GetLoc()), 40, 60);

                // Close stops the editor's update timer and starts the auto-minimize countdown again.
                Timer update = Field<Timer>(cargo, "updateTimer");
                Assert.True(ProgramHost.Click(cargo, "buttonClose"));
                Assert.True(ProgramHost.WaitFor(() => !cargo.Visible));
                Assert.False(ProgramHost.Ui(() => update.Enabled));
                // Closing the inventory editor stops its update timer and starts the main window's
                // minimize countdown again.
                Assert.True(Field<Timer>(main, "minimizeTimer").Enabled);
            }
            finally
            {
                if (cargo != null)
                    Close(cargo);
                ProgramHost.Ui(() =>
                {
                    // If an object was unloaded, the scene that holds it drops it and the object
                    // is taken out of the simulator.
                    ObjectPosition back = Profile.GetSceneryObject(ProgramHost.Get<string>(main, "unloadedItemGuid") ?? "");
                    Scene holder = back == null ? null : Profile.database.scenes.First(s => s.scenery.Contains(back));
                    if (holder != null)
                        Profile.RemoveSceneryFromDataBase(holder.guid, back.guid);
                    main.RemoveOneModel(back == null ? "" : back.guid);
                });
                DeleteScenes(scene);
            }
        }

        // The airport lies below sea level: its elevation is read signed; the runway and both
        // gates of the parking record are read.
        [Fact]
        public void BglReaderReadsAirportRunwayAndGates()
        {
            // A fresh file name in the temp folder for each run, so the file cannot clash with
            // other files.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bgl");
            File.WriteAllBytes(file, SimulatorFolder.Bgl(-3.0));
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    // The file has one section with one subsection holding one record, so index 0
                    // at each level reaches the airport.
                    Bgl.AirportSubSection apt = (Bgl.AirportSubSection)new Bgl.Header(fs).sections[0].subSections[0].subSectionData[0];
                    Assert.Equal(SimulatorFolder.Icao, apt.icao);
                    // The -3 m elevation is read signed and converted with
                    // Definitions.FeetInMeters; the runway length of 1500 m is compared in feet.
                    Assert.Equal(-3.0 / Definitions.FeetInMeters, apt.altitude, 3);
                    Assert.Equal("16", apt.runways[0].rwid);
                    Assert.Equal(1500 * Definitions.MetersInFeet, apt.runways[0].length, 1);
                    Assert.Equal(new[] { "GATE 1", "GATE 2" }, apt.parkings[0].parkings.Select(p => p.GateName));
                    Assert.Equal(270, apt.parkings[0].parkings[0].heading);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
