/*
 * A borderless, single-instance editor window for the aircraft-position database, scenes and their
 * static objects, and an airport gate database. The Instance property creates the form, and
 * Initialize(guid) must then run to fill its lists and preselect a position. A tree of simulator
 * objects, filled by a scan, feeds the position and object tabs: a double-click either assigns a
 * replacement model to the selected position or adds or replaces a scene object. Edits go to the
 * shared Definitions profile and are announced to MainDialog.Instance so it can drop or rebuild
 * what it shows. The handlers share selection fields (selectedScene, lastSceneSelected,
 * lastAircraftSelected, selectedObjectGuid), and the reload methods rebuild combos and grids from
 * them. A BackgroundWorker reads scenery configurations and BGL airport records into the gate
 * database in committed batches, and its completion handler matches every stored position to its
 * nearest gate and airport.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using WhereAreMyAircraft.Database;
using WhereAreMyAircraft.Helpers;
using WhereAreMyAircraft.Bgl;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Only the Instance property can create the form, because the constructor is private. There is
    /// no system title bar, so dragging is done by the mouse handlers on the top panel and its
    /// labels.
    /// </summary>
    public class DatabaseEditor : Form
    {
        /// <summary>
        /// Backing field for Instance. Close and Cancel set it to null, and so does FormClosing, so
        /// the next access to Instance builds a fresh form instead of returning a disposed one.
        /// </summary>
        private static DatabaseEditor instance = null;
        /// <summary>
        /// The profile is read once and kept for the form's lifetime. Every database read and write
        /// in this form goes through it, and so do the gate lookups.
        /// </summary>
        private Definitions profile = Definitions.Instance;

        /// <summary>
        /// Fills treeView1 and drives progressBar1 while it scans. Its liveryData list feeds
        /// CheckForLiveries, and the same finder is passed to SceneExporter.
        /// </summary>
        private SimObjectFinder soFinder;
        /// <summary>
        /// Titles of every livery found in the same aircraft folder as the selected position.
        /// CheckForLiveries rebuilds the list, and the Switch livery button cycles through it.
        /// </summary>
        private List<string> alternateModels = new List<string>();
        /// <summary>
        /// Index in alternateModels of the livery that the next Switch livery click will apply. It
        /// is always reset to 0 once it reaches the list's count.
        /// </summary>
        private int modelIndex;

        /// <summary>
        /// Guid that ReloadPositionCombobox selects again after it rebuilds both position combos.
        /// Null makes the rebuild select the first position.
        /// </summary>
        private string lastAircraftSelected;
        /// <summary>
        /// Guid that ReloadSceneCombobox selects again after it rebuilds the scene combo, with the
        /// same null rule as lastAircraftSelected.
        /// </summary>
        public string lastSceneSelected = null;
        /// <summary>
        /// Position chosen on the gates tab for relocation. bTransferNow_Click does nothing while
        /// it is null.
        /// </summary>
        private string aircraftSelectedForTransfer = null;

        /// <summary>
        /// Guid of the scene object last right-clicked or edited. Every action in the object
        /// context menu applies to this guid.
        /// </summary>
        private string selectedObjectGuid;
        /// <summary>
        /// Guid of the scene under the last right-click in the scenes grid. The scene context
        /// menu's Delete and Export items act on it.
        /// </summary>
        private string selectedSceneGuid;
        /// <summary>
        /// Scene whose objects fill dgvSceneObjects. Many object handlers return at once while it
        /// is null.
        /// </summary>
        public Scene selectedScene;

        /// <summary>
        /// Row index under the pointer at the last right-click in the scenes grid, or -1 when the
        /// click hit no row.
        /// </summary>
        private int currentMouseOverRowScenes;
        /// <summary>
        /// Row index under the pointer at the last right-click in the objects grid. A left click on
        /// any other row updates it and releases a grabbed object.
        /// </summary>
        private int currentMouseOverRowObjects;

        /// <summary>
        /// Gives the two red X labels on the gates tab their hover text.
        /// </summary>
        private ToolTip myToolTip;

        /// <summary>
        /// Non-null only while a scenery handler dialog opened by Get Gates or Get Airports is
        /// alive. Both buttons refuse to open a second one, and the data callbacks close the dialog
        /// and clear this field.
        /// </summary>
        private MsfsSceneryHandler scenHandler;

        /// <summary>
        /// Point inside the grabbed control where the drag began, in that control's client
        /// coordinates.
        /// </summary>
        private Point _Offset;
        /// <summary>
        /// True between mouse-down and mouse-up on the title area. MouseMove only moves the form
        /// while it is set.
        /// </summary>
        private bool _Moving = false;

        /// <summary>
        /// Owns the two context menus, which are created with this container, and Dispose releases
        /// it.
        /// </summary>
        private IContainer components = null;

        private GroupBox groupBox2;
        private TreeView treeView1;
        private ResizeIconButton buttonCancel;
        private GroupBox groupBox3;
        private ProgressBar progressBar1;
        private ResizeIconButton buttonScan;
        private ResizeIconButton buttonApplyFilter;
        private Label label1;
        private TextBox tbFilter;
        private GroupBox groupBox4;
        private ResizeIconButton buttonRemoveModel;
        private ComboBox comboBoxPlaneModels;
        private ResizeIconButton buttonDeleteModel;
        private TextBox textBoxAiModel;
        private ResizeIconButton buttonImport;
        private Panel pnlTop;
        private Label lblClose;
        private Label lblTop;
        private PictureBox pictureBox1;
        private Panel panel1;
        private TextBox tbDescription;
        private ResizeIconButton buttonSaveDescript;
        private Label label4;
        private ResizeIconButton buttonSwitchLivery;
        private ResizeIconButton buttonWarpMe;
        private GroupBox groupBox5;
        private TextBox tbDefaultVehicle;
        private ResizeIconButton bSetDefault;
        private CheckBox cbFreeze;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private DataGridView dgvSceneObjects;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem lockToolStripMenuItem;
        private ToolStripMenuItem releaseToolStripMenuItem;
        private ToolStripMenuItem warpToolStripMenuItem;
        private CheckBox cbAutoScan;
        private GroupBox groupBox6;
        private GroupBox groupBox7;
        private ToolStripMenuItem shiftToolStripMenuItem;
        private PictureBox pbReadOnly;
        private Label lbSetDb;
        private RadioButton rbReplace;
        private RadioButton rbAdd;
        private Label label2;
        private Label label3;
        private ComboBox comboBoxScenes;
        private TabPage tabPage3;
        private TextBox tbSceneTitle;
        private ResizeIconButton bCreateScene;
        private DataGridView dgvScenes;
        private Label label5;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ToolStripMenuItem changeSceneToolStripMenuItem;
        private ToolStripMenuItem exportToFileToolStripMenuItem;
        private ToolStripMenuItem importFromFileToolStripMenuItem;
        private SaveFileDialog saveFileDialog1;
        private OpenFileDialog openFileDialog1;
        private TabPage tabPage4;
        private ResizeIconButton bArrival;
        private ResizeIconButton bDeparture;
        private TextBox tbArrival;
        private Label label11;
        private TextBox tbDeparture;
        private Label label10;
        private Label label9;
        private Label label8;
        private ComboBox cbGate;
        private ComboBox cbIcao;
        private TextBox tbgateUpdate;
        private TextBox tbNumGates;
        private Label label7;
        private Label label6;
        private ResizeIconButton bImportMkrw;
        private GroupBox groupBox8;
        private ResizeIconButton bTransferNow;
        private ComboBox comboboxAircraftGate;
        private CheckBox cbUseGateDescr;
        private RadioButton rbFlythere;
        private RadioButton rbImmediately;
        private NumericUpDown nudFlightLevel;
        private Label lbDelArrival;
        private Label lbDelDeparture;
        private CheckBox cbuserUserDesc;
        private CheckBox cbInstaSwitch;
        private ToolStripMenuItem addRouteToolStripMenuItem;
        private ToolStripMenuItem deleteRouteToolStripMenuItem;
        private GroupBox groupBox1;
        private ResizeIconButton ibRemovePrefVehicle;
        private ResizeIconButton ibAddPrefVehicle;
        private ComboBox cbPrefVehicles;
        private BackgroundWorker bgWSceneryScanner;
        private ToolStripMenuItem exportAsSceneryToolStripMenuItem;
        private ResizeIconButton ibSceneFromTraffic;
        private ResizeIconButton ibSceneFromParked;
        /// <summary>
        /// Scenes grid columns by position: 0 hidden guid, 1 title, 2 active, 3 random, 4 static
        /// traffic, 5 description. The handlers index cells by these numbers, so the order of
        /// AddRange in InitializeComponent must stay the same.
        /// </summary>
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn Random;
        private DataGridViewTextBoxColumn StaticTraffic;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        /// <summary>
        /// Objects grid columns by position: 0 hidden guid, 1 model title, 2 freeze, 3 gate, 4
        /// description. The mouse and edit handlers read cells by these indices.
        /// </summary>
        private DataGridViewTextBoxColumn guid;
        private DataGridViewTextBoxColumn title;
        private DataGridViewTextBoxColumn freeze;
        private DataGridViewTextBoxColumn Gate;
        private DataGridViewTextBoxColumn description;
        private ResizeIconButton ibGetGates;
        private ResizeIconButton ibGetAirports;


        /// <summary>
        /// Builds the controls, wires the runtime event handlers, and mirrors profile settings into
        /// the checkboxes. Lists are only filled later by Initialize.
        /// </summary>
        private DatabaseEditor()
        {
            // This must come first, because every statement below uses controls that
            // InitializeComponent creates.
            InitializeComponent();
            // The finder writes its scan results straight into treeView1 and reports progress on
            // progressBar1, so the scan needs no wiring of its own.
            soFinder = new SimObjectFinder(treeView1, progressBar1);

            // Load and FormClosing are attached here rather than in InitializeComponent; Load
            // hides the features not offered on this form.
            this.Load += new System.EventHandler(DatabaseEditor_Load);
            this.FormClosing += new FormClosingEventHandler(DatabaseEditor_FormClosing);

            lblTop.Text = "Edit Database";
            myToolTip = new ToolTip();
            myToolTip.SetToolTip(lbDelDeparture, "Delete departure gate");
            myToolTip.SetToolTip(lbDelArrival, "Delete arrival gate");

            // These buttons get a one-pixel border instead of the two pixels set in
            // InitializeComponent, which runs before this.
            buttonApplyFilter.BorderWidth=1;
            buttonCancel.BorderWidth=1;
            buttonDeleteModel.BorderWidth=1;
            buttonImport.BorderWidth=1;
            buttonRemoveModel.BorderWidth=1;
            buttonScan.BorderWidth=1;
            buttonSaveDescript.BorderWidth=1;
            buttonSwitchLivery.BorderWidth=1;
            buttonWarpMe.BorderWidth=1;

            // These handlers add to the SelectionChanged and Leave handlers that
            // InitializeComponent attaches to the same grid.
            dgvSceneObjects.MouseDown += new MouseEventHandler(dgvSceneObjects_MouseDown);
            dgvSceneObjects.CellEndEdit += new DataGridViewCellEventHandler(dgvSceneObjects_CellEndEdit);
            contextMenuStrip1.ItemClicked += new ToolStripItemClickedEventHandler(contextMenuStrip1_Click);
            

            dgvScenes.MouseDown += new MouseEventHandler(dgvScenes_MouseDown);
            dgvScenes.CellEndEdit += new DataGridViewCellEventHandler(dgvScenes_CellEndEdit);
            contextMenuStrip2.ItemClicked += new ToolStripItemClickedEventHandler(contextMenuStrip2_Click);

            // Changing the tab releases any object still grabbed or shifted from the static
            // objects tab.
            tabControl1.SelectedIndexChanged += new System.EventHandler(tabControl1_SelectedIndexChanged);

            treeView1.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeview_nodeMouseDoubleClick);

            // The form has no border (FormBorderStyle.None), so the same three drag handlers sit
            // on the panel and on both labels over it. Without the label handlers, a press on the
            // caption text would not start a drag.
            pnlTop.MouseDown += new MouseEventHandler(MainDialog_MouseDown);
            pnlTop.MouseMove += new MouseEventHandler(MainDialog_MouseMove);
            pnlTop.MouseUp += new MouseEventHandler(MainDialog_MouseUp);
            lblTop.MouseDown += new MouseEventHandler(MainDialog_MouseDown);
            lblTop.MouseMove += new MouseEventHandler(MainDialog_MouseMove);
            lblTop.MouseUp += new MouseEventHandler(MainDialog_MouseUp);
            lbSetDb.MouseDown += new MouseEventHandler(MainDialog_MouseDown);
            lbSetDb.MouseMove += new MouseEventHandler(MainDialog_MouseMove);
            lbSetDb.MouseUp += new MouseEventHandler(MainDialog_MouseUp);

            // Mouse-down and mouse-up nudge the red X labels by one pixel to look pressed; Click
            // does the actual clearing.
            lbDelDeparture.MouseDown += new MouseEventHandler(lbDelDeparture_MouseDown);
            lbDelDeparture.MouseUp += new MouseEventHandler(lbDelDeparture_MouseUp);
            lbDelArrival.MouseDown += new MouseEventHandler(lbDelArrival_MouseDown);
            lbDelArrival.MouseUp += new MouseEventHandler(lbDelArrival_MouseUp);

            // Setting Checked can raise the CheckedChanged handlers wired in InitializeComponent,
            // and they write the same value back to the profile.
            cbAutoScan.Checked = profile.Autoscan;
            cbInstaSwitch.Checked = profile.InstaSwitch;
            cbInstaSwitch.Enabled = true;
            // The flight-level box is only enabled while "Fly there" is checked;
            // rbFlythere_CheckedChanged keeps it in step.
            nudFlightLevel.Enabled = false;

            // Red image and red caption mean the database is read-only; pbReadOnly_Click repeats
            // this same mapping whenever it toggles the flag.
            if (profile.DataBaseReadOnly)
            {
                pbReadOnly.Image = Properties.Resources.WAMA_on_red;
                lbSetDb.ForeColor = Color.Red;
            }
            else
            {
                pbReadOnly.Image = Properties.Resources.WAMA_off_green;
                lbSetDb.ForeColor = Color.Black;
            }

            comboBoxPlaneModels.MouseDown += new MouseEventHandler(comboBoxPlaneModels_MouseDown);
            comboboxAircraftGate.MouseDown += new MouseEventHandler(comboboxAircraftGate_MouseDown);

            // Fills the favourites combo, which does not depend on Initialize.
            ReloadFavourites();
        }

        /// <summary>
        /// Ctrl+Shift with an arrow key, Home or PageUp is swallowed by returning true, so neither
        /// the focused control nor the form reacts to it. Every other key goes through normal
        /// processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Control | Keys.Shift | Keys.Left:
                case Keys.Control | Keys.Shift | Keys.Right:
                case Keys.Control | Keys.Shift | Keys.Up:
                case Keys.Control | Keys.Shift | Keys.Down:
                case Keys.Control | Keys.Shift | Keys.Home:
                case Keys.Control | Keys.Shift | Keys.PageUp:
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Runs on every load, so the Export as Scenery menu item and the Get Gates and Get
        /// Airports buttons stay hidden even though their handlers remain wired.
        /// </summary>
        void DatabaseEditor_Load(object sender, EventArgs e)
        {
            exportAsSceneryToolStripMenuItem.Visible = false;
            ibGetGates.Visible = false;
            ibGetAirports.Visible = false;
        }

        /// <summary>
        /// Restores the designer position (412, 222). This must match the Location set in
        /// InitializeComponent, or the label drifts one pixel with each click.
        /// </summary>
        void lbDelArrival_MouseUp(object sender, MouseEventArgs e)
        {
            lbDelArrival.Location = new Point(412, 222);
        }

        /// <summary>
        /// One pixel right and down from (412, 222), which gives a pressed look until mouse-up.
        /// </summary>
        void lbDelArrival_MouseDown(object sender, MouseEventArgs e)
        {
            lbDelArrival.Location = new Point(413, 223);
        }

        /// <summary>
        /// Restores the designer position (204, 222) of the departure X label.
        /// </summary>
        void lbDelDeparture_MouseUp(object sender, MouseEventArgs e)
        {
            lbDelDeparture.Location = new Point(204, 222);
        }

        /// <summary>
        /// Pressed offset of the departure X label, one pixel from its designer position.
        /// </summary>
        void lbDelDeparture_MouseDown(object sender, MouseEventArgs e)
        {
            lbDelDeparture.Location = new Point(205, 223);
        }

        /// <summary>
        /// Runs after an edit in the scenes grid. Only the title (column 1) and the description
        /// (column 5) can be edited, and both are written together whichever one changed. An empty
        /// cell is stored as "". Edits start with F2 (EditMode.EditOnF2).
        /// </summary>
        void dgvScenes_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            int iRow = e.RowIndex;
            // The row index is checked against negative values before it is used as an index into
            // the grid rows.
            if (iRow >= 0)
            {
                String guid = dgvScenes.Rows[iRow].Cells[0].Value.ToString();
                object ot = dgvScenes[1, iRow].Value;
                object od = dgvScenes[5, iRow].Value;
                String newTitle = (ot == null) ? "" : ot.ToString();
                String newDescription = (od == null) ? "" : od.ToString();
                profile.UpdateSceneStringsInDataBase(guid, newTitle, newDescription);
            }
        }

        /// <summary>
        /// Actions are chosen by comparing the clicked item's Text with fixed strings, so these
        /// literals must match the Text values set in InitializeComponent exactly. Each action uses
        /// selectedSceneGuid from the last right-click.
        /// </summary>
        void contextMenuStrip2_Click(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Text.Equals("Delete"))
            {
                // MainDialog drops the scene before the database entry is deleted. All three
                // selection fields are then cleared, so nothing points at the removed scene. The
                // Delete item is disabled while the grid has a single row, so the last scene
                // cannot be deleted from this menu.
                MainDialog.Instance.RemoveOneScene(selectedSceneGuid);
                profile.DeleteSceneFromDataBase(selectedSceneGuid);
                selectedObjectGuid = null;
                selectedScene = null;
                selectedSceneGuid = null;
                // Rebuilds the grid and the combo. selectedScene is set again only if
                // lastSceneSelected still matches a scene or is null, or when the combo's
                // selection change picks one.
                ReloadSceneCombobox(true);
            }

            // Finds the right-clicked scene and offers "<title>.xml" in the documents folder. The
            // return after a successful save ends the handler, so the other branches are never
            // checked.
            if (e.ClickedItem.Text.Equals("Export to file"))
            {
                foreach (Scene sc in profile.database.scenes)
                {
                    if (sc.guid.Equals(selectedSceneGuid))
                    {
                        saveFileDialog1.FileName = sc.title + ".xml";
                        saveFileDialog1.Filter = "xml files (*.xml)|*.xml";
                        saveFileDialog1.FilterIndex = 2;
                        saveFileDialog1.RestoreDirectory = true;
                        saveFileDialog1.InitialDirectory = profile.wamaDocumentsPath;
                        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            // XmlSerializer writes the whole Scene object graph, including its
                            // scenery list, so whatever Scene exposes ends up in the file and is
                            // read back on import.
                            XmlSerializer writer = new XmlSerializer(typeof(Scene));

                            StreamWriter file = new StreamWriter(saveFileDialog1.FileName);
                            writer.Serialize(file, sc);
                            file.Close();
                            return;
                        }
                    }
                }
            }

            // Reads a Scene written by "Export to file". Deserialize throws
            // InvalidOperationException for XML that is not a serialized Scene; that case shows a
            // message and returns, and finally closes the reader on both paths. Other exceptions
            // are not caught here.
            if (e.ClickedItem.Text.Equals("Import from file"))
            {
                openFileDialog1.FileName = "*.*";
                openFileDialog1.Filter = "XML files (*.xml)|*.xml";
                openFileDialog1.FilterIndex = 2;
                openFileDialog1.InitialDirectory = profile.wamaDocumentsPath;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    XmlSerializer reader = new XmlSerializer(typeof(Scene));
                    StreamReader file = new StreamReader(openFileDialog1.FileName);
                    Scene sc;
                    try
                    {
                        sc = (Scene)reader.Deserialize(file);
                    }
                    catch (InvalidOperationException)
                    {
                        TimedMessage tm = new TimedMessage("This file holds no scene!", 2);
                        tm.StartPosition = FormStartPosition.CenterParent;
                        tm.ShowDialog(this);
                        return;
                    }
                    finally
                    {
                        file.Close();
                    }
                    // Each import gets fresh upper-case guids for the scene and its objects, so
                    // re-importing a scene, even one's own export, never collides with an
                    // existing one.
                    sc.guid = Guid.NewGuid().ToString().ToUpper();
                    foreach (ObjectPosition op in sc.scenery)
                        op.guid = Guid.NewGuid().ToString().ToUpper();
                    // The imported scene joins the in-memory list, and the grid and combo are
                    // rebuilt so that it appears.
                    profile.database.scenes.Add(sc);
                    ReloadSceneCombobox(true);
                }
            }

            // Opens the exporter modally for the matching scene and hands it the finder, so it can
            // use the scanned object data.
            if (e.ClickedItem.Text.Equals("Export as Scenery"))
            {
                foreach (Scene sc in profile.database.scenes)
                {
                    if (sc.guid.Equals(selectedSceneGuid))
                    {
                        SceneExporter se = new WhereAreMyAircraft.Database.SceneExporter(sc, soFinder);
                        se.StartPosition = FormStartPosition.CenterParent;
                        se.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after an edit in the objects grid. Only the description column (4) is written,
        /// because the title, freeze and gate columns are read-only. A null cell value leaves the
        /// stored description unchanged. The edited row also becomes selectedObjectGuid.
        /// </summary>
        void dgvSceneObjects_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {

            if (selectedScene == null) return;
            int iRow = e.RowIndex;
            if (iRow >= 0)
            {
                selectedObjectGuid = dgvSceneObjects.Rows[iRow].Cells[0].Value.ToString();
                
                object newDescript = dgvSceneObjects[4, iRow].Value;

                if (newDescript != null)
                    profile.UpdateSceneryDescriptionInDataBase(selectedScene.guid, selectedObjectGuid, newDescript.ToString());
            }
        }



        /// <summary>
        /// The grabbed object belongs to the static objects tab, so any tab change lets go of it.
        /// </summary>
        void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            MainDialog.Instance.ReleaseLockedObject();
        }

        /// <summary>
        /// Handles the object context menu by item Text, acting on selectedObjectGuid from the
        /// right-click. Grab and Shift both lock the object, with false and true for the second
        /// argument; Release unlocks it. dgvSceneObjects_MouseDown enables only the choices that
        /// fit the current lock state.
        /// </summary>
        void contextMenuStrip1_Click(object sender, ToolStripItemClickedEventArgs e)
        {
            if (selectedScene == null) return;
            if (e.ClickedItem.Text.Equals("Delete"))
            {

                // The database entry is removed first and then MainDialog's static object.
                // Clearing the guid keeps later menu actions from hitting the deleted object.
                profile.RemoveSceneryFromDataBase(selectedScene.guid, selectedObjectGuid);
                MainDialog.Instance.DeleteStaticObject(selectedObjectGuid);
                selectedObjectGuid = null;
                ReloadStaticObjectsList();
            }
            if (e.ClickedItem.Text.Equals("Grab"))
            {
                MainDialog.Instance.SetLockedObject(selectedObjectGuid, false);
            }
            if (e.ClickedItem.Text.Equals("Shift"))
            {
                MainDialog.Instance.SetLockedObject(selectedObjectGuid, true);
            }
            if (e.ClickedItem.Text.Equals("Warp"))
            {
                MainDialog.Instance.WarpToStaticObject(selectedObjectGuid);
            }
            if (e.ClickedItem.Text.Equals("Release"))
            {
                MainDialog.Instance.ReleaseLockedObject();
            }
            // Opens ChangeScene modally for the matching object. Its close handler rebuilds the
            // scene lists, so a moved object leaves this grid.
            if (e.ClickedItem.Text.Equals("Change scene"))
            {
                foreach (ObjectPosition op in selectedScene.scenery)
                {
                    if (op.guid.Equals(selectedObjectGuid))
                    {
                        ChangeScene dlg = new ChangeScene();
                        dlg.Initialize(selectedScene.guid, op);
                        dlg.FormClosed += new FormClosedEventHandler(dlg_FormClosed);
                        dlg.ShowDialog(this);
                        return;
                    }
                }
            }
            // Opens the route editor with the object's current route. Closing it rebuilds the
            // scene lists through dlg_FormClosed.
            if (e.ClickedItem.Text.Equals("Edit route"))
            {
                foreach (ObjectPosition op in selectedScene.scenery)
                {
                    if (op.guid.Equals(selectedObjectGuid))
                    {
                        RouteEditor dlg = new RouteEditor();
                        
                        dlg.Initialize(selectedScene.guid, selectedObjectGuid, op.route);
                        dlg.FormClosed += new FormClosedEventHandler(dlg_FormClosed);
                        dlg.ShowDialog(this);
                    }
                }
            }
            // Storing a null route removes it, and RemoveOneModel tells MainDialog to drop the
            // object.
            if (e.ClickedItem.Text.Equals("Delete route"))
            {
                profile.UpdateObjectRouteInDataBase(selectedScene.guid, selectedObjectGuid, null);
                MainDialog.Instance.RemoveOneModel(selectedObjectGuid);
            }
        }

        /// <summary>
        /// Shared close handler for ChangeScene and RouteEditor. The rebuild re-selects the scene
        /// in the combo, and that raises comboBoxScenes_SelectedIndexChanged, which reloads the
        /// objects grid.
        /// </summary>
        private void dlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            ReloadSceneCombobox(true);
        }

        /// <summary>
        /// A right-click on a row selects its title cell, remembers its guid, and shows the menu
        /// with Grab (1) and Shift (2) enabled only when nothing is locked, and Release (3) only
        /// when something is. A left click toggles the freeze column (2) or gate column (3), where
        /// "X" means true. A click elsewhere on a different row releases the lock.
        /// </summary>
        void dgvSceneObjects_MouseDown(object sender, MouseEventArgs e)
        {
            if (selectedScene == null) return;
            if (e.Button == MouseButtons.Right)
            {
                // Detaching the menu first means a right-click outside any row shows nothing; the
                // grid would otherwise open its attached menu there too.
                dgvSceneObjects.ContextMenuStrip = null;
                currentMouseOverRowObjects = dgvSceneObjects.HitTest(e.X, e.Y).RowIndex;
                int currentMouseOverCol = dgvSceneObjects.HitTest(e.X, e.Y).ColumnIndex;

                if (currentMouseOverRowObjects >= 0)
                {
                    dgvSceneObjects.ClearSelection();
                    dgvSceneObjects.Rows[currentMouseOverRowObjects].Cells[1].Selected = true;
                    selectedObjectGuid = dgvSceneObjects.Rows[currentMouseOverRowObjects].Cells[0].Value.ToString();
                    if (MainDialog.Instance.lockedObject == null)
                    {
                        contextMenuStrip1.Items[1].Enabled = true;
                        contextMenuStrip1.Items[2].Enabled = true;
                        contextMenuStrip1.Items[3].Enabled = false;
                    }
                    else
                    {
                        contextMenuStrip1.Items[1].Enabled = false;
                        contextMenuStrip1.Items[2].Enabled = false;
                        contextMenuStrip1.Items[3].Enabled = true;
                    }
                    dgvSceneObjects.ContextMenuStrip = contextMenuStrip1;
                    contextMenuStrip1.Show(dgvSceneObjects, new Point(e.X, e.Y));
                }
                else
                {
                    dgvSceneObjects.ClearSelection();

                }
            }
            if (e.Button == MouseButtons.Left)
            {
                int currentMouseOverCol = dgvSceneObjects.HitTest(e.X, e.Y).ColumnIndex;
                int currentMouseOverRow = dgvSceneObjects.HitTest(e.X, e.Y).RowIndex;
                if (currentMouseOverRow >= 0)
                {
                    if (currentMouseOverCol == 2)
                    {
                        dgvSceneObjects.ClearSelection();
                        dgvSceneObjects.Rows[currentMouseOverRow].Cells[currentMouseOverCol].Selected = true;
                        String guid = dgvSceneObjects.Rows[currentMouseOverRow].Cells[0].Value.ToString();
                        DataGridViewCell cell = dgvSceneObjects.Rows[currentMouseOverRow].Cells[2];
                        bool state = false;
                        // Toggle: "X" becomes "" (false) and anything else becomes "X" (true). The
                        // database gets the new state, and MainDialog drops the model so it can
                        // pick the change up.
                        if (cell.Value.Equals("X"))
                        {
                            cell.Value = "";
                        }
                        else
                        {
                            cell.Value = "X";
                            state = true;
                        }
                        profile.UpdateSceneryFreezeInDataBase(selectedScene.guid, guid, state);
                        MainDialog.Instance.RemoveOneModel(guid);
                    }
                    else if (currentMouseOverCol == 3)
                    {
                        dgvSceneObjects.ClearSelection();
                        dgvSceneObjects.Rows[currentMouseOverRow].Cells[currentMouseOverCol].Selected = true;
                        String guid = dgvSceneObjects.Rows[currentMouseOverRow].Cells[0].Value.ToString();
                        DataGridViewCell cell = dgvSceneObjects.Rows[currentMouseOverRow].Cells[3];
                        bool state = false;
                        if (cell.Value.Equals("X"))
                        {
                            cell.Value = "";
                        }
                        else
                        {
                            cell.Value = "X";
                            state = true;
                        }
                        profile.UpdateSceneryGateInDataBase(selectedScene.guid, guid, state);
                        MainDialog.Instance.RemoveOneModel(guid);
                    }
                    else
                    {
                        // A plain click on another row moves the remembered row and releases a
                        // grabbed object, so the lock cannot carry over to the new row.
                        if (currentMouseOverRow != currentMouseOverRowObjects)
                        {

                            currentMouseOverRowObjects = currentMouseOverRow;
                            MainDialog.Instance.ReleaseLockedObject();
                        }
                    }
                }
                else
                {
                    dgvSceneObjects.ClearSelection();
                }
            }
        }

        /// <summary>
        /// A right-click opens the scene menu for the row under the pointer. With exactly one row,
        /// Delete (item 0) is disabled so the last scene cannot be deleted. A left click on Active
        /// (2), Random (3) or Static Traffic (4) flips that flag, stores it, and makes the scene
        /// the current one.
        /// </summary>
        void dgvScenes_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (dgvScenes.Rows.Count == 1)
                {
                    contextMenuStrip2.Items[0].Enabled = false;
                }
                else
                {
                    contextMenuStrip2.Items[0].Enabled = true;
                }
                dgvScenes.ContextMenuStrip = null;
                currentMouseOverRowScenes = dgvScenes.HitTest(e.X, e.Y).RowIndex;
                int currentMouseOverCol = dgvScenes.HitTest(e.X, e.Y).ColumnIndex;

                if (currentMouseOverRowScenes >= 0)
                {
                    dgvScenes.ClearSelection();
                    dgvScenes.Rows[currentMouseOverRowScenes].Cells[1].Selected = true;
                    selectedSceneGuid = dgvScenes.Rows[currentMouseOverRowScenes].Cells[0].Value.ToString();
                    dgvScenes.ContextMenuStrip = contextMenuStrip2;
                    contextMenuStrip2.Show(dgvScenes, new Point(e.X, e.Y));
                }
                else
                {
                    dgvScenes.ClearSelection();
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                int currentMouseOverCol = dgvScenes.HitTest(e.X, e.Y).ColumnIndex;
                int currentMouseOverRow = dgvScenes.HitTest(e.X, e.Y).RowIndex;
                if (currentMouseOverRow >= 0)
                {
                    // Example: a left click on the Active cell of scene A that shows "" sets it to
                    // "X", calls UpdateSceneActiveInDataBase(A, true), asks MainDialog to drop A,
                    // and then selects A on the static objects tab.
                    if (currentMouseOverCol == 2 ||
                        currentMouseOverCol == 3 ||
                        currentMouseOverCol == 4)
                    {
                        dgvScenes.ClearSelection();
                        dgvScenes.Rows[currentMouseOverRow].Cells[currentMouseOverCol].Selected = true;
                        String guid = dgvScenes.Rows[currentMouseOverRow].Cells[0].Value.ToString();
                        DataGridViewCell cell = dgvScenes.Rows[currentMouseOverRow].Cells[currentMouseOverCol];
                        bool state = false;
                        if (cell.Value.Equals("X"))
                        {
                            cell.Value = "";
                        }
                        else
                        {
                            cell.Value = "X";
                            state = true;
                        }
                        if(currentMouseOverCol == 2) profile.UpdateSceneActiveInDataBase(guid, state);
                        if (currentMouseOverCol == 3) profile.UpdateSceneRandomizedInDataBase(guid, state);
                        if (currentMouseOverCol == 4) profile.UpdateSceneStaticTrafficInDataBase(guid, state);
                        MainDialog.Instance.RemoveOneScene(guid);
                        // The grid is not rebuilt, because the clicked cell already shows the new
                        // value. The second reload runs after lastSceneSelected is set, so the
                        // combo moves to the clicked scene.
                        ReloadSceneCombobox(false);
                        foreach(Scene sc in profile.database.scenes)
                        {
                            if (sc.guid.Equals(guid))
                            {
                                selectedScene = sc;
                                lastSceneSelected = sc.guid;
                                ReloadSceneCombobox(false);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    dgvScenes.ClearSelection();
                }
            }
        }


        /// <summary>
        /// Fills the form for display and preselects the position with the given guid. A scan runs
        /// first when autoscan is on, passing a null sender so its livery check is skipped, and
        /// CheckForLiveries runs once at the end instead. Any exception silently stops the
        /// remaining steps, and the cursor is reset on both paths.
        /// </summary>
        public void Initialize(string guid)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                InitializeGateInfo();

                cbIcao.AutoCompleteMode = AutoCompleteMode.Suggest;
                cbIcao.AutoCompleteSource = AutoCompleteSource.ListItems;

                // Setting these checkboxes can raise their CheckedChanged handlers, which write
                // the profile and reload the position list before lastAircraftSelected is set
                // below.
                cbUseGateDescr.Checked = profile.UseGateDescriptions;
                cbuserUserDesc.Checked = profile.UseUserDescriptions;




                if (profile.Autoscan)
                    buttonScan_Click(null, null);
                // Must be set before ReloadPositionCombobox, which uses it to pick the preselected
                // entry.
                lastAircraftSelected = guid;
                ReloadPositionCombobox();
                ReloadSceneCombobox(true);
                ReloadStaticObjectsList();
                if (profile.database.defaultVehicle != null)
                    tbDefaultVehicle.Text = profile.database.defaultVehicle.title;

                CheckForLiveries();
            }
            catch { }
            this.Cursor = Cursors.Default;

        }

        /// <summary>
        /// Creates the form on first access and returns the same form until one of the close paths
        /// sets instance back to null.
        /// </summary>
        public static DatabaseEditor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DatabaseEditor();
                }
                return instance;
            }
        }

        /// <summary>
        /// Clears the singleton before closing, so Instance never returns the closing form;
        /// FormClosing clears it again.
        /// </summary>
        void buttonClose_Click(object sender, EventArgs e)
        {
            instance = null;
            this.Close();
        }

        /// <summary>
        /// Runs on every close path. It releases any grabbed object, forgets the singleton, and
        /// brings the form registered as "MainDialog" in Application.OpenForms to the front.
        /// </summary>
        void DatabaseEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            MainDialog.Instance.ReleaseLockedObject();
            DatabaseEditor.instance = null;
            Application.OpenForms["MainDialog"].Activate();
        }

        /// <summary>
        /// Rescans simulator objects into the tree and expands its root. A null sender means
        /// Initialize made the call and will check liveries itself afterwards.
        /// </summary>
        void buttonScan_Click(object sender, EventArgs e)
        {
            soFinder.Scan();
            if (treeView1.Nodes.Count > 0)
            {
                treeView1.Nodes[0].Expand();
            }
            if(sender != null)CheckForLiveries();
        }

        /// <summary>
        /// Same behaviour as the close label: the singleton is cleared and the form closes.
        /// </summary>
        void buttonCancel_Click(object sender, EventArgs e)
        {
            instance = null;
            this.Close();
        }
        /// <summary>
        /// Tree node texts have the form "title || extra", and the text before the separator is
        /// taken as the model title. Nodes without the separator, or starting with it (index 0),
        /// are ignored. On tab 0 the title becomes the selected position's replacement model; on
        /// tab 2 (static objects) it replaces the selected object's model or adds a new object.
        /// </summary>
        void treeview_nodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (treeView1.SelectedNode != null && treeView1.SelectedNode.Text != null)
            {
                // Example: for "Jet Liner || folder" IndexOf returns 10, so Substring(0, 10) gives
                // "Jet Liner".
                int index = treeView1.SelectedNode.Text.IndexOf(" || ");
                if (index > 0)
                {
                    if (tabControl1.SelectedIndex == 0)
                    {
                        foreach (AircraftPosition pos in profile.database.positions)
                        {
                            if (pos.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid))
                            {
                                // MainDialog drops the position's model before aiModel changes,
                                // and the database is written right after, so the new replacement
                                // is stored.
                                MainDialog.Instance.RemoveOneModel(pos.guid);
                                textBoxAiModel.Text = treeView1.SelectedNode.Text.Substring(0, index);
                                pos.aiModel = textBoxAiModel.Text;
                                ReloadPositionCombobox();
                                profile.WritePositionDatabase(false);
                                break;
                            }
                        }
                    }
                    else if(tabControl1.SelectedIndex == 2)
                    {
                        if (selectedScene == null) return;
                        MainDialog.Instance.ReleaseLockedObject();
                        // Replace mode needs a selected cell. Without one the code falls through
                        // to adding, and rbAdd is checked so the mode shown matches what happened.
                        if (rbReplace.Checked && dgvSceneObjects.SelectedCells != null && dgvSceneObjects.SelectedCells.Count > 0)
                        {
                            int iRow = dgvSceneObjects.SelectedCells[0].RowIndex;
                            if(iRow >= 0)
                            {
                                String guid = dgvSceneObjects.Rows[iRow].Cells[0].Value.ToString();
                                String title = treeView1.SelectedNode.Text.Substring(0, index);
                                dgvSceneObjects.Rows[iRow].Cells[1].Value = title;
                                profile.UpdateSceneryObjectInDataBase(selectedScene.guid, guid, title);
                                MainDialog.Instance.RemoveOneModel(guid);
                            }
                        }
                        else
                        {
                            rbAdd.Checked = true;
                            // Places the new object 20 feet ahead of the user along their heading.
                            // Dividing feet by NmInFeet gives nautical miles, as the distance
                            // checks in the scene-creation handlers do. The heading is converted
                            // from radians for the lookup, and the object keeps the user's heading
                            // with pitch and bank zeroed.
                            GeoLocation pos = GeoCalc.FindPointAtDistanceFrom(MainDialog.Instance.userPosition,
                                                            GeoCalc.RadiansToDegrees(MainDialog.Instance.userPosition.Heading), 20 / Definitions.NmInFeet);
                            pos.Title = treeView1.SelectedNode.Text.Substring(0, index);
                            pos.Pitch = 0;
                            pos.Bank = 0;
                            pos.Heading = MainDialog.Instance.userPosition.Heading;

                            // A null result means the profile could not add the object to that
                            // scene; otherwise the object gets a row with cleared freeze and gate
                            // marks.
                            ObjectPosition posx = profile.AddSceneryToDataBase(selectedScene.guid, pos);
                            if (posx == null)
                            {
                                MessageBox.Show("Unable to add object to database: " + selectedScene.guid);
                            }
                            else
                            {
                                DataGridViewRow row0 = new DataGridViewRow();
                                row0.CreateCells(dgvSceneObjects);
                                row0.Cells[0].Value = posx.guid;
                                row0.Cells[1].Value = posx.title;
                                row0.Cells[2].Value = "";
                                row0.Cells[3].Value = "";
                                dgvSceneObjects.Rows.Add(row0);
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Empty node has been clicked!");
            }
        }

        /// <summary>
        /// Rebuilds both position combos from the sorted list, in the same order, so one index
        /// selects the same position in each. With lastAircraftSelected null the first entry is
        /// chosen; otherwise its match is. If nothing matches, index 0 is selected but pos0 stays
        /// null, so the model box and the transfer guid keep their old values.
        /// </summary>
        void ReloadPositionCombobox()
        {
            comboBoxPlaneModels.Items.Clear();
            comboboxAircraftGate.Items.Clear();
            // Sorts the shared list in place, so every loop over positions elsewhere also sees
            // this order.
            profile.database.positions.Sort();
            AircraftPosition pos0 = null;
            int index = 0;
            int i = 0;
            foreach (AircraftPosition pos in profile.database.positions)
            {
                comboBoxPlaneModels.Items.Add(new ComboItem(pos.guid, pos.DisplayStr));
                comboboxAircraftGate.Items.Add(new ComboItem(pos.guid, pos.DisplayStr));
                if (lastAircraftSelected == null)
                {
                    if (pos0 == null)
                        pos0 = pos;
                }
                else
                {
                    if (pos.guid.Equals(lastAircraftSelected))
                    {
                        pos0 = pos;
                        index = i;
                    }
                }
                i++;
            }
            if (comboBoxPlaneModels.Items.Count > 0)
            {
                // Setting SelectedItem raises comboBoxPlaneModels_SelectedIndexChanged, which
                // refreshes the description, freeze and livery controls for the chosen entry.
                comboBoxPlaneModels.SelectedItem = comboBoxPlaneModels.Items[index];
                comboboxAircraftGate.SelectedItem = comboboxAircraftGate.Items[index];
            }

            if (pos0 != null)
            {
                textBoxAiModel.Text = (pos0.aiModel != null) ? pos0.aiModel : "";
                aircraftSelectedForTransfer = pos0.guid;
            }
        }


        /// <summary>
        /// Rebuilds the scene combo and, when updateDgv is true, the scenes grid, with flags shown
        /// as "X" or "". Passing false keeps the grid as it is, for callers that already changed
        /// the cell. Clearing the combo resets its selection, so selecting again raises
        /// comboBoxScenes_SelectedIndexChanged, which reloads the objects grid.
        /// </summary>
        void ReloadSceneCombobox(bool updateDgv)
        {
            comboBoxScenes.Items.Clear();
            if(updateDgv) dgvScenes.Rows.Clear();
            profile.database.scenes.Sort();

            Scene scene0 = null;
            int index = 0;
            int i = 0;
            foreach (Scene scene in profile.database.scenes)
            {
                if (updateDgv)
                {
                    DataGridViewRow row0 = new DataGridViewRow();
                    row0.CreateCells(dgvScenes);
                    row0.Cells[0].Value = scene.guid;
                    row0.Cells[1].Value = scene.title;

                    if (scene.active)
                    {
                        row0.Cells[2].Value = "X";
                    }
                    else
                    {
                        row0.Cells[2].Value = "";
                    }


                    if (scene.randomized)
                    {
                        row0.Cells[3].Value = "X";
                    }
                    else
                    {
                        row0.Cells[3].Value = "";
                    }

                    if (scene.staticTraffic)
                    {
                        row0.Cells[4].Value = "X";
                    }
                    else
                    {
                        row0.Cells[4].Value = "";
                    }


                    row0.Cells[5].Value = scene.description;

                    dgvScenes.Rows.Add(row0);
                }
                comboBoxScenes.Items.Add(new ComboItem(scene.guid, scene.title));

                // Selection follows the same rule as positions: with no remembered guid the first
                // scene is chosen; otherwise only its match sets scene0, and the combo falls back
                // to index 0 when nothing matches.
                if (lastSceneSelected == null)
                {
                    if (scene0 == null)
                        scene0 = scene;
                }
                else
                {
                    if (scene.guid.Equals(lastSceneSelected))
                    {
                        scene0 = scene;
                        index = i;
                    }
                }
                i++;
            }
            if (comboBoxScenes.Items.Count > 0)
                comboBoxScenes.SelectedItem = comboBoxScenes.Items[index];

            if (scene0 != null)
            {
                selectedScene = scene0;
            }
        }

        /// <summary>
        /// Refills the objects grid with one row per object of selectedScene, with freeze and gate
        /// shown as "X" or "". It does nothing while no scene is selected, so the grid then keeps
        /// its old rows.
        /// </summary>
        void ReloadStaticObjectsList()
        {
            if (selectedScene == null) return;
            dgvSceneObjects.Rows.Clear();

            foreach (ObjectPosition pos in selectedScene.scenery)
            {
                DataGridViewRow row0 = new DataGridViewRow();
                row0.CreateCells(dgvSceneObjects);
                row0.Cells[0].Value = pos.guid;
                row0.Cells[1].Value = pos.title;
                if (pos.freeze)
                {
                    row0.Cells[2].Value = "X";
                }
                else
                {
                    row0.Cells[2].Value = "";
                }
                if (pos.atGate)
                {
                    row0.Cells[3].Value = "X";
                }
                else
                {
                    row0.Cells[3].Value = "";
                }
                row0.Cells[4].Value = pos.description;



                dgvSceneObjects.Rows.Add(row0);
            }
        }

        /// <summary>
        /// The filter text is lower-cased before it goes to the finder; the root node is expanded
        /// again because the tree is refilled.
        /// </summary>
        void buttonApplyFilter_Click(object sender, EventArgs e)
        {
            string filtertxt = tbFilter.Text.ToLower();

            soFinder.ApplyFilter(filtertxt);
            if (treeView1.Nodes.Count > 0)
            {
                treeView1.Nodes[0].Expand();
            }
        }

        /// <summary>
        /// Deletes the position's saved-flight file, ignoring any error such as a missing file.
        /// MainDialog then drops the model, and the position is removed and the list written.
        /// Clearing lastAircraftSelected makes the reload pick the first entry.
        /// </summary>
        void buttonRemoveModel_Click(object sender, EventArgs e)
        {
            foreach (AircraftPosition pos in profile.database.positions)
            {
                if (pos.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid))
                {
                    try
                    {
                        File.Delete(pos.flightFile);
                    }
                    catch { }
                    MainDialog.Instance.RemoveOneModel(pos.guid);
                    profile.database.positions.Remove(pos);
                    profile.WritePositionDatabase(false);
                    lastAircraftSelected = null;
                    // Required: the list was just changed, and going on with the foreach would
                    // throw on its next step.
                    break;
                }
            }
            ReloadPositionCombobox();
        }

        /// <summary>
        /// Clears only the replacement model; the position itself stays.
        /// </summary>
        void buttonDeleteModel_Click(object sender, EventArgs e)
        {
            foreach (AircraftPosition pos in profile.database.positions)
            {
                if (pos.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid))
                {
                    pos.aiModel = null;
                    MainDialog.Instance.RemoveOneModel(pos.guid);
                    profile.WritePositionDatabase(false);
                    break;
                }
            }
            ReloadPositionCombobox();
        }

        /// <summary>
        /// The import count is shown for two seconds. Both this form's combos and MainDialog's are
        /// rebuilt so they list the new positions.
        /// </summary>
        void buttonImport_Click(object sender, EventArgs e)
        {
            int count = profile.ImportSavedFlightsIntoDatabase();
            TimedMessage tm = new TimedMessage(count.ToString() + " flights imported", 2);
            tm.StartPosition = FormStartPosition.CenterParent;
            tm.ShowDialog(this);
            ReloadPositionCombobox();
            MainDialog.Instance.ReloadPositionCombobox();
        }

        /// <summary>
        /// Stores the grab point in the sender's own coordinates. Those coordinates move with the
        /// form, so each MouseMove gives the offset from the original grab point.
        /// </summary>
        void MainDialog_MouseDown(object sender, MouseEventArgs e)
        {
            _Moving = true;
            _Offset = new Point(e.X, e.Y);
        }

        /// <summary>
        /// Example: grabbed at (10, 5), the pointer reports (14, 7), so the form moves 4 right and
        /// 2 down. The control moves with it, so the next event is measured from the same grab
        /// point.
        /// </summary>
        void MainDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                Point newlocation = this.Location;
                newlocation.X += e.X - _Offset.X;
                newlocation.Y += e.Y - _Offset.Y;
                this.Location = newlocation;
            }
        }

        void MainDialog_MouseUp(object sender, MouseEventArgs e)
        {
            if (_Moving)
            {
                _Moving = false;
            }
        }

        /// <summary>
        /// Copies the chosen position's replacement model, description and freeze flag into the
        /// controls, remembers its guid, and recomputes which liveries can be switched to.
        /// </summary>
        void comboBoxPlaneModels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxPlaneModels.SelectedItem == null) return;
            foreach (AircraftPosition pos in profile.database.positions)
            {
                if (pos.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid))
                {
                    lastAircraftSelected = pos.guid;
                    textBoxAiModel.Text = pos.aiModel;
                    tbDescription.Text = pos.description;
                    cbFreeze.Checked = pos.freeze;
                    CheckForLiveries();
                    break;
                }
            }
        }

        /// <summary>
        /// Fills alternateModels with every livery that shares an aircraft folder with the selected
        /// position, and points modelIndex at the livery after the position's own. The button is
        /// enabled whenever livery data exists, even if nothing matches; the click handler then
        /// reports that the livery was not found.
        /// </summary>
        void CheckForLiveries()
        {
            alternateModels.Clear();
            if (comboBoxPlaneModels.SelectedItem == null || soFinder.liveryData == null || soFinder.liveryData.Count == 0)
            {
                buttonSwitchLivery.Enabled = false;
            }
            else
            {
                buttonSwitchLivery.Enabled = true;
                string dirname = null;
                // The combo may show the description, so the position's own title is matched.
                AircraftPosition selected = profile.database.positions.Find(p => p.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid));
                string title = selected == null ? "" : selected.title;
                foreach (Livery lvr in soFinder.liveryData)
                {
                    // Matching is by prefix: the title must start with the livery title, and the
                    // first match picks the folder.
                    if (title.StartsWith(lvr.title))
                    {
                        dirname = lvr.aircraftdir.Name;
                        break;
                    }
                }
                if (dirname != null)
                {
                    foreach (Livery lvr in soFinder.liveryData)
                    {
                        if (lvr.aircraftdir.Name.Equals(dirname))
                        {
                            alternateModels.Add(lvr.title);
                        }
                    }
                }
                // IndexOf returns -1 when the title is not in the list, so the first switch uses
                // livery 0. Example: with [A, B, C] and B current, IndexOf is 1 and modelIndex
                // becomes 2, so C is next.
                modelIndex = alternateModels.IndexOf(title) + 1;
            }
        }

        /// <summary>
        /// Saves the description (null becomes "") and the freeze flag for the selected position,
        /// writes the database, and tells MainDialog to drop the model.
        /// </summary>
        void bSaveDescript_Click(object sender, EventArgs e)
        {
            if (comboBoxPlaneModels.SelectedItem == null) return;
            foreach (AircraftPosition pos in profile.database.positions)
            {
                if (pos.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid))
                {
                    pos.description = (tbDescription.Text != null) ? tbDescription.Text : "";
                    pos.freeze = cbFreeze.Checked;
                    profile.WritePositionDatabase(false);
                    ReloadPositionCombobox();
                    MainDialog.Instance.RemoveOneModel(pos.guid);
                    break;
                }
            }
        }

        /// <summary>
        /// Shows a message when no liveries are known. Otherwise the selected position's title
        /// becomes the next livery, and its saved-flight file is updated with the new model: text
        /// handling for .flt files, XML handling for anything else.
        /// </summary>
        void bSwitchLivery_Click(object sender, EventArgs e)
        {
            if (comboBoxPlaneModels.SelectedItem == null) return;
            if (alternateModels == null || alternateModels.Count == 0)
            {
                TimedMessage tm = new TimedMessage("Livery can not be found on the SimObjects path!", 2);
                tm.StartPosition = FormStartPosition.CenterParent;
                tm.ShowDialog(this);
            }
            else
            {
                foreach (AircraftPosition pos in profile.database.positions)
                {
                    if (pos.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid))
                    {
                        MainDialog.Instance.RemoveOneModel(pos.guid);
                        // modelIndex points at the livery after the current one. It is read and
                        // then advanced, and wraps: with 3 liveries and the first one current,
                        // successive clicks use 1, 2, 0.
                        pos.title = alternateModels[modelIndex++ % alternateModels.Count];
                        FileInfo fi = new FileInfo(pos.flightFile);
                        if (fi.Exists)
                        {
                            if (fi.Extension.ToLower().Equals(".flt"))
                            {
                                SavedSimText ss = new SavedSimText(fi.FullName);
                                ss.SetNewModel(pos.title);
                            }
                            else
                            {
                                SavedSimXml ss = new SavedSimXml(fi.FullName);
                                ss.SetNewModel(pos.title);
                            }
                        }
                        // After the increment above, this reset keeps modelIndex below the count.
                        // Example: with 3 liveries, index 2 is used, rises to 3, and becomes 0.
                        if (modelIndex >= alternateModels.Count)
                            modelIndex = 0;
                        ReloadPositionCombobox();
                        profile.WritePositionDatabase(false);
                        // The title changed, so the menu built from positions is created again in
                        // MainDialog.
                        MainDialog.Instance.CreateSimMenu();
                        return;
                    }
                }
                // Reached only when no position matches the combo's selected guid.
                TimedMessage tm = new TimedMessage("Livery can not be found on the SimObjects path!", 2);
                tm.StartPosition = FormStartPosition.CenterParent;
                tm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Asks MainDialog to move the user to the position that matches the combo's guid.
        /// </summary>
        void buttonWarpMe_Click(object sender, EventArgs e)
        {
            if (comboBoxPlaneModels.SelectedItem == null) return;
            foreach (AircraftPosition pos in profile.database.positions)
            {
                if (pos.guid.Equals(((ComboItem)comboBoxPlaneModels.SelectedItem).guid))
                {
                    MainDialog.Instance.WarpMeThere(pos.guid);
                }
            }
        }

        /// <summary>
        /// MainDialog stores the default vehicle, and the form then reads it back for display and
        /// refreshes favourites.
        /// </summary>
        void bSetDefault_Click(object sender, EventArgs e)
        {
            MainDialog.Instance.SetDefault();
            if (profile.database.defaultVehicle != null)
                tbDefaultVehicle.Text = profile.database.defaultVehicle.title;
            ReloadFavourites();
        }

        /// <summary>
        /// Passes null arguments, which buttonClose_Click does not read.
        /// </summary>
        private void lblClose_Click(object sender, EventArgs e)
        {
            buttonClose_Click(null, null);
        }

        /// <summary>
        /// Stored in the profile; Initialize reads it the next time the form is filled.
        /// </summary>
        private void cbAutoScan_CheckedChanged(object sender, EventArgs e)
        {
            profile.Autoscan = cbAutoScan.Checked;
        }

        /// <summary>
        /// Marking every key as an input key lets arrow and tab keys reach KeyDown instead of
        /// moving focus.
        /// </summary>
        public void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            e.IsInputKey = true;
        }

        /// <summary>
        /// A key release ends movement: MainDialog's movement timer stops, the in-progress flag is
        /// cleared, and the step size goes back to 1.0.
        /// </summary>
        public void PositionKeyUp(object sender, KeyEventArgs e)
        {
            MainDialog.Instance.movementTimer.Stop();
            MainDialog.Instance.movementInProgress = false;
            MainDialog.Instance.stepSize = 1.0;
        }

        /// <summary>
        /// Suppressing the key stops the KeyPress event and the control's own handling of that key.
        /// </summary>
        public void PositionKeyPress(object sender, KeyEventArgs e)
        {
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Flips the read-only flag and updates the indicator. Only a switch to writable opens the
        /// save dialog, and its close handler reloads every list, since the database may have
        /// changed.
        /// </summary>
        private void pbReadOnly_Click(object sender, EventArgs e)
        {
            profile.DataBaseReadOnly = !profile.DataBaseReadOnly;
            if (profile.DataBaseReadOnly)
            {
                pbReadOnly.Image = Properties.Resources.WAMA_on_red;
                lbSetDb.ForeColor = Color.Red;
            }
            else
            {
                pbReadOnly.Image = Properties.Resources.WAMA_off_green;
                lbSetDb.ForeColor = Color.Black;
                
                SaveDialog qdlg = new SaveDialog();
                qdlg.StartPosition = FormStartPosition.CenterParent;
                qdlg.FormClosed += new System.Windows.Forms.FormClosedEventHandler(qdlg_FormClosed);
                qdlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Reloads scenes, objects and positions, in that order, after the save dialog closes.
        /// </summary>
        private void qdlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            ReloadSceneCombobox(true);
            ReloadStaticObjectsList();
            ReloadPositionCombobox();
        }

        /// <summary>
        /// Makes the chosen scene current, remembers it for later rebuilds, and fills the objects
        /// grid with its objects.
        /// </summary>
        private void comboBoxScenes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxScenes.SelectedItem == null) return;
            foreach (Scene sc in profile.database.scenes)
            {
                if (sc.guid.Equals(((ComboItem)comboBoxScenes.SelectedItem).guid))
                {
                    lastSceneSelected = sc.guid;
                    selectedScene = sc;
                    ReloadStaticObjectsList();
                    break;
                }
            }
        }

        /// <summary>
        /// An empty title creates nothing. The new scene becomes current before the rebuild, so the
        /// combo selects it.
        /// </summary>
        private void bCreateScene_Click(object sender, EventArgs e)
        {
            if (tbSceneTitle.Text != null && tbSceneTitle.Text.Length > 0)
            {
                Scene scene =  profile.AddSceneToDataBase(tbSceneTitle.Text);
                lastSceneSelected = scene.guid;
                selectedScene = scene;
                ReloadSceneCombobox(true);
            }
        }

        /// <summary>
        /// The button text doubles as the scan state: text starting with "Scan" means idle. Both
        /// branches, and RunWorkerCompleted, must keep the texts in step. A stopped scan that has
        /// not ended yet is stopped again rather than started twice.
        /// </summary>
        private void bImportMkrw_Click(object sender, EventArgs e)
        {
            if (bImportMkrw.Text.StartsWith("Scan") && !bgWSceneryScanner.IsBusy)
            {
                this.Cursor = Cursors.WaitCursor;
                bImportMkrw.Text = "Stop scanning";
                bgWSceneryScanner.RunWorkerAsync();
            }
            else
            {
                // CancelAsync only sets CancellationPending. DoWork checks it before each BGL
                // file, and RunWorkerCompleted still runs afterwards and sets the idle text again.
                this.Cursor = Cursors.Default;
                bgWSceneryScanner.CancelAsync();
                bImportMkrw.Text = "Scan scenery library for gate information";
            }


        }

        /// <summary>
        /// Rebuilds the gate database from scratch on a worker thread. It clears the tables, then
        /// walks every active scenery entry's BGL files and stores helipads, parkings, runways and
        /// one airport row per ICAO. Writes are grouped into transactions committed every few
        /// hundred rows, and finally commits the last batch even after cancellation or an error.
        /// </summary>
        private void bgWSceneryScanner_DoWork(object sender, DoWorkEventArgs e)
        {
            // Clearing comes first, so a cancelled or failed scan leaves only the rows committed
            // up to that point.
            profile.gateinfo.ClearGateDatabase();

            SceneryFinder finder = new SceneryFinder();

            finder.ReadSceneryCfgs();
            // The list is reversed in place, and the first airport stored for an ICAO wins, so
            // this order decides which scenery supplies each airport.
            finder.sections.Reverse();

            profile.gateinfo.BeginTransaction();

            int cntr = 0;

            Dictionary<string, AirportSubSection> allIcaos = new Dictionary<string, AirportSubSection>();
            int icaoCount = 0;
            try
            {
                foreach (SceneryElement se in finder.sections)
                {
                    // Entries that are inactive or have no Local path are skipped.
                    if (se.Active && se.Local != null)
                    {
                        List<FileInfo> bglFiles = new List<FileInfo>();

                        string relpath = se.Local;
                        // A relative path is resolved against its package folder for add-on
                        // entries, and against the simulator folder for everything else.
                        if (!Path.IsPathRooted(relpath))
                        {
                            if (se.parent == PARENT.ADDONXML)
                            {
                                relpath = Path.Combine(se.packageRef.Path, relpath);
                            }
                            else
                            {
                                relpath = Path.Combine(finder.PathToSimulator, relpath);
                            }
                        }

                        // Example: "Addons\\Field" becomes "Addons\\Field\\scenery", while a path
                        // already ending in "scenery" (any case) is used as it is.
                        if (!relpath.ToLower().EndsWith("scenery"))
                            relpath = Path.Combine(relpath, "scenery");

                        DirectoryInfo scenerydir = new DirectoryInfo(relpath);
                        // GetFiles with a pattern searches only the top folder, so BGL files in
                        // subfolders are not read here.
                        if (scenerydir.Exists)
                            bglFiles.AddRange(scenerydir.GetFiles("*.bgl"));

                        foreach (FileInfo fi in bglFiles)
                        {
                            // Returning here still runs the finally block, so rows added before
                            // cancellation are committed.
                            if (bgWSceneryScanner.CancellationPending)
                            {
                                return;
                            }
                            // Empty files are skipped before any header is read.
                            if (fi.Length > 0)
                            {
                                using (FileStream fiStream = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read))
                                {
                                    {
                                        Header bglHeader = new Header(fiStream);

                                        // Process subsections within AIRPORT sections
                                        foreach (Section hSection in bglHeader.sections)
                                        {
                                            // Type 3
                                            if (hSection.type == 3)
                                            {
                                                foreach (SubSection hSubSection in hSection.subSections)
                                                {
                                                    foreach (AirportSubSection aps in hSubSection.subSectionData)
                                                    {
                                                        // Airport records without runways are skipped
                                                        // entirely.
                                                        if (aps.numRunways > 0)
                                                        {
                                                            AirportSubSection oldAps;
                                                            if (allIcaos.TryGetValue(aps.icao, out oldAps))
                                                            {
                                                                if (oldAps.numRunways == 0 && aps.numRunways > 0)
                                                                {
                                                                    allIcaos.Remove(aps.icao);
                                                                    profile.gateinfo.DeleteAirport(aps.icao);
                                                                }
                                                            }
                                                            icaoCount++;
                                                            // Only the first record per ICAO is stored; later
                                                            // duplicates only increase icaoCount.
                                                            if (!allIcaos.ContainsKey(aps.icao))
                                                            {
                                                                allIcaos.Add(aps.icao, aps);
                                                                // Helipads are numbered per airport from 1, as
                                                                // "Helipad 1", "Helipad 2", and their headings are
                                                                // stored in radians.
                                                                int hCount = 1;
                                                                foreach (HelipadSubSection helps in aps.helipads)
                                                                {
                                                                    GateInformation gate = new GateInformation();
                                                                    gate.guid = Guid.NewGuid().ToString().ToUpper();
                                                                    gate.latitude = helps.location.Latitude;
                                                                    gate.longitude = helps.location.Longitude;
                                                                    gate.heading = GeoCalc.DegreesToRadians(helps.heading);
                                                                    gate.airport = aps.icao;
                                                                    gate.name = "Helipad " + (hCount++).ToString();
                                                                    profile.gateinfo.AddGate(gate);
                                                                    cntr++;
                                                                }
                                                                // Every parking spot of every parking subsection
                                                                // becomes a gate named by GateName, with its heading
                                                                // converted to radians.
                                                                foreach (ParkingSubSection pss in aps.parkings)
                                                                {
                                                                    foreach (TaxiwayParking gate in pss.parkings)
                                                                    {
                                                                        GateInformation gi = new GateInformation();
                                                                        gi.guid = Guid.NewGuid().ToString().ToUpper();
                                                                        gi.latitude = gate.latitude;
                                                                        gi.longitude = gate.longitude;
                                                                        gi.heading = GeoCalc.DegreesToRadians(gate.heading);
                                                                        gi.airport = aps.icao;
                                                                        gi.name = gate.GateName;
                                                                        profile.gateinfo.AddGate(gi);
                                                                        cntr++;
                                                                    }
                                                                }
                                                                foreach (RunwaySubSection rss in aps.runways)
                                                                {
                                                                    // Closed runways, and runways with length under 500,
                                                                    // are left out. The heading is the bearing from
                                                                    // start point to end point, and length and width are
                                                                    // rounded.
                                                                    if (rss.closed || rss.length < 500) continue;
                                                                    RunwayInformation rwi = new RunwayInformation();
                                                                    rwi.icao = aps.icao;
                                                                    rwi.rwnum = rss.rwnum;
                                                                    rwi.rwid = rss.rwid;
                                                                    rwi.latitude = rss.startPoint.Latitude;
                                                                    rwi.longitude = rss.startPoint.Longitude;
                                                                    rwi.altitude = rss.startPoint.Altitude;
                                                                    rwi.heading = GeoCalc.degreeBearing(rss.startPoint, rss.endPoint);
                                                                    rwi.length = Math.Round(rss.length);
                                                                    rwi.width = Math.Round(rss.width);
                                                                    profile.gateinfo.AddRunway(rwi);
                                                                    cntr++;
                                                                }

                                                                AirportInformation ap = new AirportInformation();
                                                                ap.latitude = aps.latitude;
                                                                ap.longitude = aps.longitude;
                                                                ap.icao = aps.icao;
                                                                profile.gateinfo.AddAirport(ap);
                                                                cntr++;

                                                                // Every helipad, gate, runway and airport row adds
                                                                // one to cntr. At 498 or more the batch is
                                                                // committed, a progress report refreshes the gate
                                                                // count on the UI thread, and a new transaction
                                                                // starts.
                                                                if (cntr >= 498)
                                                                {
                                                                    cntr = 0;
                                                                    profile.gateinfo.CommitTransaction();
                                                                    bgWSceneryScanner.ReportProgress(0);
                                                                    profile.gateinfo.BeginTransaction();
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                profile.logIt("Scan failed: " + ex.Message);
                profile.logIt("Scan failed: " + ex.StackTrace);
            }
            finally
            {
                profile.gateinfo.CommitTransaction();
            }

        }

        /// <summary>
        /// Collects BGL files depth-first, subfolders before the folder's own files. Any path
        /// containing "AIRAC" is skipped, and the Contains check is case-sensitive.
        /// </summary>
        void ScanForBGLsRecursively(DirectoryInfo dinf, List<FileInfo> bgls)
        {
            foreach (DirectoryInfo subdir in dinf.GetDirectories())
                ScanForBGLsRecursively(subdir, bgls);

            foreach (FileInfo file in dinf.GetFiles("*.bgl"))
            {
                if(!file.FullName.Contains("AIRAC"))
                    bgls.Add(file);
            }
        }


        /// <summary>
        /// Looks up the gate by the guid of the chosen gate item and stores it on the database as
        /// the departure gate, shown as "ICAO name". A gate that cannot be found leaves the old
        /// one.
        /// </summary>
        void bDeparture_Click(object sender, EventArgs e)
        {
            if (cbGate.SelectedItem == null) return;
            GateInformation gate = profile.gateinfo.GetGate(((ComboItem)cbGate.SelectedItem).guid);
            if (gate != null)
            {
                profile.database.departureGate = gate;
                tbDeparture.Text = profile.database.departureGate.airport + " " + profile.database.departureGate.name;
            }
        }

        /// <summary>
        /// Same as the departure button, but sets the arrival gate used by the transfer.
        /// </summary>
        void bArrival_Click(object sender, EventArgs e)
        {
            if (cbGate.SelectedItem == null) return;
            GateInformation gate = profile.gateinfo.GetGate(((ComboItem)cbGate.SelectedItem).guid);
            if (gate != null)
            {
                profile.database.arrivalGate = gate;
                tbArrival.Text = profile.database.arrivalGate.airport + " " + profile.database.arrivalGate.name;
            }
        }

        /// <summary>
        /// Refreshes the gates tab from the gate database: gate count, last update time, the ICAO
        /// list, and the stored departure and arrival gates. It does nothing when no gate database
        /// is loaded.
        /// </summary>
        private void InitializeGateInfo()
        {
            if (profile.gateinfo == null) return;
            tbNumGates.Text = profile.gateinfo.GetGateCount().ToString() ?? "";
            DateTime upd = profile.gateinfo.GetLastUpdate();

            tbgateUpdate.Text = upd.ToString();

            cbIcao.Items.Clear();
            cbIcao.Items.AddRange(profile.gateinfo.GetAllAirportsWithGates().ToArray());

            if (profile.database.departureGate != null)
            {
                tbDeparture.Text = profile.database.departureGate.airport + " " + profile.database.departureGate.name;
            }

            if (profile.database.arrivalGate != null)
            {
                tbArrival.Text = profile.database.arrivalGate.airport + " " + profile.database.arrivalGate.name;
            }

        }

        /// <summary>
        /// Lists the gates of the typed or chosen airport, with the ICAO text upper-cased for the
        /// lookup. The gate combo is cleared first, so an empty ICAO leaves it empty.
        /// </summary>
        private void cbIcao_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbGate.Items.Clear();
            if (cbIcao.Text != null && cbIcao.Text.Length > 0)
            {
                GateInformation gi0 = null;
                foreach (GateInformation gate in profile.gateinfo.GetGatesForAirport(cbIcao.Text.ToUpper()))
                {
                    if (gi0 == null) gi0 = gate;
                    cbGate.Items.Add(new ComboItem(gate.guid, gate.name));
                }
                if (gi0 != null)
                {
                    cbGate.SelectedItem = gi0;
                    cbGate.Text = gi0.name;
                }
            }
        }

        /// <summary>
        /// Keeps aircraftSelectedForTransfer in step with the gates-tab combo; it becomes null when
        /// nothing is selected.
        /// </summary>
        private void cbAircraftGate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(comboboxAircraftGate.SelectedItem == null)
            {
                aircraftSelectedForTransfer = null;
            }
            else
            {
                foreach (AircraftPosition pos in profile.database.positions)
                {
                    if (pos.guid.Equals(((ComboItem)comboboxAircraftGate.SelectedItem).guid))
                    {
                        aircraftSelectedForTransfer = pos.guid;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the chosen position to the arrival gate. It refuses when the aircraft is in
        /// transit, or when any other position lies within 30 feet of the gate. Flying needs an
        /// origin: the position's own gate, else the departure gate, and without either a
        /// flight-plan dialog opens and nothing moves. The arrival gate is then cleared, so each
        /// transfer needs a new choice.
        /// </summary>
        private void bTransferNow_Click(object sender, EventArgs e)
        {
            if (aircraftSelectedForTransfer == null) return;
            if (profile.database.arrivalGate == null) return;
            if (comboboxAircraftGate.SelectedItem == null) return;
            if(MainDialog.Instance.IsAiInTransit(((ComboItem)comboboxAircraftGate.SelectedItem).guid))
            {
                TimedMessage tm = new TimedMessage("Aircraft is in transit!", 1);
                tm.StartPosition = FormStartPosition.CenterParent;
                tm.ShowDialog(this);
                return;
            }
            AircraftPosition selectedPos = null;
            foreach (AircraftPosition pos in profile.database.positions)
            {
                if (pos.guid.Equals(((ComboItem)comboboxAircraftGate.SelectedItem).guid))
                {
                    selectedPos = pos;
                    // The moving position is skipped in the proximity check, so its own old spot
                    // never blocks the transfer.
                    continue;
                }
                else
                {
                    double dist = GeoCalc.distanceFeet(pos.GetLoc(), profile.database.arrivalGate.MyLocation);
                    if (dist < 30)
                    {
                        DuplicatePosition dupli = new DuplicatePosition();
                        dupli.StartPosition = FormStartPosition.CenterParent;
                        dupli.ShowDialog(this);
                        return;
                    }
                }
            }
            if (selectedPos != null)
            {
                GateInformation oldGate = null;
                if (oldGate == null) oldGate = selectedPos.gate;
                if (oldGate == null && profile.database.departureGate != null)
                {
                    oldGate = profile.database.departureGate;
                }
                if (rbFlythere.Checked && oldGate == null)
                {
                    FlightPlanDialog fdp = new FlightPlanDialog();
                    fdp.StartPosition = FormStartPosition.CenterParent;
                    fdp.ShowDialog(this);
                    return;
                }

                
                // The record gets the arrival gate's coordinates, heading and airport, with
                // altitude 0, and keeps its own copy of the gate. The saved-flight file gets the
                // same location with altitude, pitch and bank zeroed.
                selectedPos.latitude = profile.database.arrivalGate.latitude;
                selectedPos.longitude = profile.database.arrivalGate.longitude;
                selectedPos.altitude = 0;
                selectedPos.heading = profile.database.arrivalGate.heading;
                selectedPos.airport = profile.gateinfo.GetAirport(profile.database.arrivalGate.airport);
                selectedPos.gate = profile.database.arrivalGate.Clone();

                FileInfo fi = new FileInfo(selectedPos.flightFile);
                GeoLocation newLoc = selectedPos.GetLoc();
                newLoc.Altitude = 0;
                newLoc.Pitch = 0;
                newLoc.Bank = 0;
                if (fi.Exists)
                {
                    if (fi.Extension.ToLower().Equals(".flt"))
                    {
                        SavedSimText ss = new SavedSimText(fi.FullName);
                        ss.SetNewPosition(newLoc);
                    }
                    else
                    {
                        SavedSimXml ss = new SavedSimXml(fi.FullName);
                        ss.SetNewPosition(newLoc);
                    }
                }
                if (rbFlythere.Checked)
                {
                    // The flight level is in hundreds of feet: a value of 210 gives 21000. The box
                    // allows 30 to 1000 in steps of 10. Heading is taken after it was set to the
                    // arrival gate's heading above.
                    AiFlightPlan fp = new AiFlightPlan(selectedPos.guid,
                        (selectedPos.aiModel != null && selectedPos.aiModel.Length > 0) ? selectedPos.aiModel : selectedPos.title,
                            oldGate.airport, oldGate.latitude, oldGate.longitude,
                            profile.database.arrivalGate.airport, profile.database.arrivalGate.latitude, profile.database.arrivalGate.longitude,
                            Convert.ToInt32(nudFlightLevel.Value) * 100, selectedPos.pitch, selectedPos.bank, selectedPos.heading,
                            profile.aiFlightplanFile);

                    MainDialog.Instance.RemoveStaticAircraft(selectedPos.guid);
                    MainDialog.Instance.CreateAiWithFlightplan(fp);
                }
                else
                {
                    // Without flying, the static aircraft is only removed, and MainDialog can show
                    // it at its new stored position.
                    MainDialog.Instance.RemoveStaticAircraft(selectedPos.guid);
                }
                tbArrival.Text = "";
                profile.database.arrivalGate = null;
                profile.WritePositionDatabase(false);

                ReloadPositionCombobox();
            }

        }

        /// <summary>
        /// The stored flag changes what the position lists show, so both combos are rebuilt.
        /// </summary>
        private void cbUseGateDescr_CheckedChanged(object sender, System.EventArgs e)
        {
            profile.UseGateDescriptions = cbUseGateDescr.Checked;
            ReloadPositionCombobox();
        }

        private void rbFlythere_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbFlythere.Checked)
            {
                nudFlightLevel.Enabled = true;
            }
            else
            {
                nudFlightLevel.Enabled = false;
            }
        }

        /// <summary>
        /// Clears the stored departure gate. Afterwards a fly-there transfer needs the position's
        /// own gate as origin.
        /// </summary>
        private void lbDelDeparture_Click(object sender, EventArgs e)
        {
            profile.database.departureGate = null;
            tbDeparture.Text = "";
        }

        private void lbDelArrival_Click(object sender, EventArgs e)
        {
            profile.database.arrivalGate = null;
            tbArrival.Text = "";
        }

        private void cbuserUserDesc_CheckedChanged(object sender, System.EventArgs e)
        {
            profile.UseUserDescriptions = cbuserUserDesc.Checked;
            ReloadPositionCombobox();
        }

        /// <summary>
        /// Selects the position with the given guid in the first-tab combo, which raises its change
        /// handler. An unknown guid leaves the selection as it was.
        /// </summary>
        public void SelectAircraftPageOne(string guid)
        {
            foreach (ComboItem item in comboBoxPlaneModels.Items)
            {
                if (item.guid.Equals(guid))
                {
                    comboBoxPlaneModels.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// A right-click opens the shared position picker without blocking; it is told which combo
        /// it serves through ORIGIN.DbePageOne.
        /// </summary>
        private void comboBoxPlaneModels_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                SelectPosition selpos = SelectPosition.Instance;
                selpos.Initialize(SelectPosition.ORIGIN.DbePageOne);
                selpos.StartPosition = FormStartPosition.CenterParent;
                selpos.Show();
            }
        }

        private void comboboxAircraftGate_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                SelectPosition selpos = SelectPosition.Instance;
                selpos.Initialize(SelectPosition.ORIGIN.DbePageFour);
                selpos.StartPosition = FormStartPosition.CenterParent;
                selpos.Show();
            }
        }

        /// <summary>
        /// Counterpart of SelectAircraftPageOne for the gates-tab combo, whose change handler sets
        /// the transfer guid.
        /// </summary>
        public void SelectAircraftPageFour(string guid)
        {
            foreach (ComboItem item in comboboxAircraftGate.Items)
            {
                if (item.guid.Equals(guid))
                {
                    comboboxAircraftGate.SelectedItem = item;
                    break;
                }
            }
        }

        private void cbInstaSwitch_CheckedChanged(object sender, EventArgs e)
        {
            profile.InstaSwitch = cbInstaSwitch.Checked;
        }

        /// <summary>
        /// Adds the user's current vehicle as a favourite, then refreshes the list.
        /// </summary>
        private void ibAddPrefVehicle_Click(object sender, EventArgs e)
        {
            profile.AddFavouriteToDatabase(MainDialog.Instance.userPosition);
            ReloadFavourites();
        }

        /// <summary>
        /// The combo holds plain titles, so the favourite is removed by its title.
        /// </summary>
        private void ibRemovePrefVehicle_Click(object sender, EventArgs e)
        {
            if(cbPrefVehicles.SelectedItem != null) profile.RemoveFavouriteFromDatabase((String)cbPrefVehicles.SelectedItem);
            ReloadFavourites();
        }

        /// <summary>
        /// Lists favourite titles and selects the first one, if there is any.
        /// </summary>
        void ReloadFavourites()
        {
            cbPrefVehicles.Items.Clear();
            foreach (AircraftPosition fav in profile.GetFavourites())
                cbPrefVehicles.Items.Add(fav.title);
            if (cbPrefVehicles.Items.Count > 0)
                cbPrefVehicles.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs on the UI thread after each batch commit, so the gate count grows while the scan
        /// runs.
        /// </summary>
        private void bgWSceneryScanner_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            tbNumGates.Text = profile.gateinfo.GetGateCount().ToString() ?? "";
        }

        /// <summary>
        /// Runs after the worker ends, whether it finished, was cancelled or failed. Each position
        /// gets the nearest gate within 100 and the nearest airport within 3.0, in the units the
        /// lookups use. Then positions are written, the update time is stamped, and the gates tab
        /// and button text return to idle.
        /// </summary>
        private void bgWSceneryScanner_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
            cbGate.Items.Clear();
            cbIcao.Items.Clear();
            foreach (AircraftPosition pos in profile.database.positions)
            {
                pos.gate = profile.gateinfo.GetClosestGate(pos.GetLoc(), 100);
                pos.airport = profile.gateinfo.GetClosestAirport(pos.GetLoc(), 3.0);
            }
            profile.WritePositionDatabase(false);
            ReloadPositionCombobox();
            profile.gateinfo.SetLastUpdate(DateTime.Now);
            InitializeGateInfo();
            this.Cursor = Cursors.Default;
            bImportMkrw.Text = "Scan scenery library for gate information";
            TimedMessage tm = new TimedMessage("Completed!", 1);
            tm.StartPosition = FormStartPosition.CenterParent;
            tm.ShowDialog(this);
            this.Cursor = Cursors.Default;
            tbNumGates.Text = profile.gateinfo.GetGateCount().ToString() ?? "";
        }

        /// <summary>
        /// Needs a title. Every AI aircraft within 10 nautical miles of the user whose state is
        /// "sleep" becomes a frozen object, with its model and name as the description. The new
        /// scene then becomes current.
        /// </summary>
        private void ibSceneFromTraffic_Click(object sender, EventArgs e)
        {
            if (tbSceneTitle.Text != null && tbSceneTitle.Text.Length > 0)
            {
                Scene scene = profile.AddSceneToDataBase(tbSceneTitle.Text);

                foreach (AiAircraft ac in MainDialog.Instance.realAi)
                {
                    // distanceFeet divided by NmInFeet gives nautical miles, so 10 here is 10
                    // nautical miles.
                    double dist = GeoCalc.distanceFeet(MainDialog.Instance.userPosition, ac.CurrentLoc) / Definitions.NmInFeet;
                    if (dist < 10 && ac.aiTrafficState.Equals("sleep"))
                    {
                        ObjectPosition op = new ObjectPosition();
                        op.guid = Guid.NewGuid().ToString().ToUpper();
                        op.title = ac.title;
                        op.latitude = ac.CurrentLoc.Latitude;
                        op.longitude = ac.CurrentLoc.Longitude;
                        op.altitude = ac.CurrentLoc.Altitude;
                        op.pitch = ac.CurrentLoc.Pitch;
                        op.bank = ac.CurrentLoc.Bank;
                        op.heading = ac.CurrentLoc.Heading;
                        op.description = ac.planeModel + " " + ac.nameId;
                        op.freeze = true;
                        scene.scenery.Add(op);
                    }
                }
                profile.WritePositionDatabase(false);
                lastSceneSelected = scene.guid;
                selectedScene = scene;
                ReloadSceneCombobox(true);
            }
        }

        /// <summary>
        /// Like the traffic version, but uses stored aircraft positions within 10 nautical miles,
        /// described by their display string.
        /// </summary>
        private void ibSceneFromParked_Click(object sender, EventArgs e)
        {
            if (tbSceneTitle.Text != null && tbSceneTitle.Text.Length > 0)
            {
                Scene scene = profile.AddSceneToDataBase(tbSceneTitle.Text);

                foreach (AircraftPosition pos in profile.database.positions)
                {
                    GeoLocation loc = pos.GetLoc();
                    double dist = GeoCalc.distanceFeet(MainDialog.Instance.userPosition, loc) / Definitions.NmInFeet;
                    if (dist < 10)
                    {
                        ObjectPosition op = new ObjectPosition();
                        op.guid = Guid.NewGuid().ToString().ToUpper();
                        op.title = pos.title;
                        op.latitude = loc.Latitude;
                        op.longitude = loc.Longitude;
                        op.altitude = loc.Altitude;
                        op.pitch = loc.Pitch;
                        op.bank = loc.Bank;
                        op.heading = loc.Heading;
                        op.description = pos.DisplayStr;
                        op.freeze = true;
                        scene.scenery.Add(op);
                    }
                }
                profile.WritePositionDatabase(false);
                lastSceneSelected = scene.guid;
                selectedScene = scene;
                ReloadSceneCombobox(true);
            }
        }

        /// <summary>
        /// Leaving the grid stops the jumping marker on the selected object.
        /// </summary>
        private void dgvSceneObjects_Leave(object sender, EventArgs e)
        {
            MainDialog.Instance.StopJumpingObject();
        }

        /// <summary>
        /// Each new selection stops the marker on the old object and starts it on the object that
        /// belongs to the selected row, looked up in selectedScene. An empty selection only stops
        /// it.
        /// </summary>
        private void dgvSceneObjects_SelectionChanged(object sender, EventArgs e)
        {
            if(dgvSceneObjects.SelectedCells != null && dgvSceneObjects.SelectedCells.Count > 0)
            {
                MainDialog.Instance.StopJumpingObject();
                String objGuid = dgvSceneObjects.Rows[dgvSceneObjects.SelectedCells[0].RowIndex].Cells[0].Value.ToString();
                ObjectPosition pos = profile.GetSceneryObject(selectedScene.guid, objGuid);
                if(pos != null)
                {
                    MainDialog.Instance.StartJumpingObject(pos);
                }
            }
            else
            {
                MainDialog.Instance.StopJumpingObject();
            }
        }

        /// <summary>
        /// Needs an ICAO. Opens the scenery handler modally; once it starts, the airport's data is
        /// sent to it, and when it reports a scanned ICAO the gate list for that ICAO is refilled.
        /// </summary>
        private void ibGetGates_Click(object sender, EventArgs e)
        {
            if(scenHandler == null)
            {
                if (cbIcao.Text == null || cbIcao.Text.Length == 0) return;
                scenHandler = new MsfsSceneryHandler();
                scenHandler.StartupComplete += new EventHandler(GetGates_StartupComplete);
                scenHandler.SceneryScanned += new MsfsSceneryHandler.ItemSceneryScanned(GetGates_DataCollected);
                scenHandler.ShowDialog();
            }
        }

        /// <summary>
        /// Closes and forgets the handler first, so the Get buttons work again, then lists the
        /// ICAO's gates and refreshes the gate count.
        /// </summary>
        private void GetGates_DataCollected(string _icao)
        {
            scenHandler.Close();
            scenHandler = null;


            cbGate.Items.Clear();
            GateInformation gi0 = null;
            foreach (GateInformation gate in profile.gateinfo.GetGatesForAirport(_icao))
            {
                if (gi0 == null) gi0 = gate;
                cbGate.Items.Add(new ComboItem(gate.guid, gate.name));
            }
            if (gi0 != null)
            {
                cbGate.SelectedItem = gi0;
                cbGate.Text = gi0.name;
            }
            tbNumGates.Text = profile.gateinfo.GetGateCount().ToString() ?? "";
        }

        /// <summary>
        /// The airport looked up by the upper-cased ICAO text goes to the handler once it has
        /// started.
        /// </summary>
        private void GetGates_StartupComplete(object sender, EventArgs e)
        {
            AirportInformation ai = profile.gateinfo.GetAirport(cbIcao.Text.ToUpper());
            scenHandler.UpdateAirportData(ai);
        }

        /// <summary>
        /// Opens the scenery handler to fetch all airports; its scanned callback closes it and
        /// refreshes the gates tab.
        /// </summary>
        private void ibGetAirports_Click(object sender, EventArgs e)
        {
            if (scenHandler == null)
            {
                scenHandler = new MsfsSceneryHandler();
                scenHandler.StartupComplete += new EventHandler(GetAirports_StartupComplete);
                scenHandler.SceneryScanned += new MsfsSceneryHandler.ItemSceneryScanned(GetAirports_DataCollected);
                scenHandler.ShowDialog();
            }
        }

        private void GetAirports_DataCollected(string _icao)
        {
            scenHandler.Close();
            scenHandler = null;
            InitializeGateInfo();
        }

        private void GetAirports_StartupComplete(object sender, EventArgs e)
        {

            scenHandler.GetAllAirports();
        }

        /// <summary>
        /// Disposes the container that owns the context menus, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, with layout, texts and event wiring. Handlers elsewhere reach grid
        /// columns and menu items by position and compare menu item Text values, so the order of
        /// AddRange and those Text strings must stay as they are.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DatabaseEditor));
            this.groupBox2 = new GroupBox();
            this.buttonApplyFilter = new ResizeIconButton();
            this.label1 = new Label();
            this.tbFilter = new TextBox();
            this.treeView1 = new TreeView();
            this.groupBox3 = new GroupBox();
            this.cbAutoScan = new CheckBox();
            this.progressBar1 = new ProgressBar();
            this.buttonScan = new ResizeIconButton();
            this.groupBox4 = new GroupBox();
            this.cbuserUserDesc = new CheckBox();
            this.groupBox7 = new GroupBox();
            this.textBoxAiModel = new TextBox();
            this.buttonDeleteModel = new ResizeIconButton();
            this.groupBox6 = new GroupBox();
            this.cbFreeze = new CheckBox();
            this.buttonSaveDescript = new ResizeIconButton();
            this.label4 = new Label();
            this.tbDescription = new TextBox();
            this.buttonWarpMe = new ResizeIconButton();
            this.buttonRemoveModel = new ResizeIconButton();
            this.buttonSwitchLivery = new ResizeIconButton();
            this.comboBoxPlaneModels = new ComboBox();
            this.pnlTop = new Panel();
            this.pbReadOnly = new PictureBox();
            this.lbSetDb = new Label();
            this.lblClose = new Label();
            this.lblTop = new Label();
            this.pictureBox1 = new PictureBox();
            this.panel1 = new Panel();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.groupBox1 = new GroupBox();
            this.ibRemovePrefVehicle = new ResizeIconButton();
            this.ibAddPrefVehicle = new ResizeIconButton();
            this.cbPrefVehicles = new ComboBox();
            this.groupBox5 = new GroupBox();
            this.cbInstaSwitch = new CheckBox();
            this.bSetDefault = new ResizeIconButton();
            this.tbDefaultVehicle = new TextBox();
            this.tabPage3 = new TabPage();
            this.ibSceneFromParked = new ResizeIconButton();
            this.ibSceneFromTraffic = new ResizeIconButton();
            this.label5 = new Label();
            this.tbSceneTitle = new TextBox();
            this.dgvScenes = new DataGridView();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.Random = new DataGridViewTextBoxColumn();
            this.StaticTraffic = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.bCreateScene = new ResizeIconButton();
            this.tabPage2 = new TabPage();
            this.label3 = new Label();
            this.comboBoxScenes = new ComboBox();
            this.label2 = new Label();
            this.rbReplace = new RadioButton();
            this.rbAdd = new RadioButton();
            this.dgvSceneObjects = new DataGridView();
            this.guid = new DataGridViewTextBoxColumn();
            this.title = new DataGridViewTextBoxColumn();
            this.freeze = new DataGridViewTextBoxColumn();
            this.Gate = new DataGridViewTextBoxColumn();
            this.description = new DataGridViewTextBoxColumn();
            this.tabPage4 = new TabPage();
            this.lbDelArrival = new Label();
            this.lbDelDeparture = new Label();
            this.cbUseGateDescr = new CheckBox();
            this.groupBox8 = new GroupBox();
            this.nudFlightLevel = new NumericUpDown();
            this.rbFlythere = new RadioButton();
            this.rbImmediately = new RadioButton();
            this.bTransferNow = new ResizeIconButton();
            this.comboboxAircraftGate = new ComboBox();
            this.tbArrival = new TextBox();
            this.label11 = new Label();
            this.tbDeparture = new TextBox();
            this.label10 = new Label();
            this.label9 = new Label();
            this.label8 = new Label();
            this.cbGate = new ComboBox();
            this.cbIcao = new ComboBox();
            this.tbgateUpdate = new TextBox();
            this.tbNumGates = new TextBox();
            this.label7 = new Label();
            this.label6 = new Label();
            this.bArrival = new ResizeIconButton();
            this.bDeparture = new ResizeIconButton();
            this.bImportMkrw = new ResizeIconButton();
            this.buttonCancel = new ResizeIconButton();
            this.buttonImport = new ResizeIconButton();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.warpToolStripMenuItem = new ToolStripMenuItem();
            this.lockToolStripMenuItem = new ToolStripMenuItem();
            this.shiftToolStripMenuItem = new ToolStripMenuItem();
            this.releaseToolStripMenuItem = new ToolStripMenuItem();
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.changeSceneToolStripMenuItem = new ToolStripMenuItem();
            this.addRouteToolStripMenuItem = new ToolStripMenuItem();
            this.deleteRouteToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem1 = new ToolStripMenuItem();
            this.exportToFileToolStripMenuItem = new ToolStripMenuItem();
            this.importFromFileToolStripMenuItem = new ToolStripMenuItem();
            this.exportAsSceneryToolStripMenuItem = new ToolStripMenuItem();
            this.saveFileDialog1 = new SaveFileDialog();
            this.openFileDialog1 = new OpenFileDialog();
            this.bgWSceneryScanner = new BackgroundWorker();
            this.ibGetGates = new ResizeIconButton();
            this.ibGetAirports = new ResizeIconButton();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((ISupportInitialize)(this.pbReadOnly)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((ISupportInitialize)(this.dgvScenes)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((ISupportInitialize)(this.dgvSceneObjects)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.groupBox8.SuspendLayout();
            ((ISupportInitialize)(this.nudFlightLevel)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonApplyFilter);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.tbFilter);
            this.groupBox2.Controls.Add(this.treeView1);
            this.groupBox2.Location = new Point(475, 16);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(438, 472);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Choose Model - select with double click";
            // 
            // buttonApplyFilter
            // 
            this.buttonApplyFilter.BackColor = Color.Gainsboro;
            this.buttonApplyFilter.BorderWidth = 2;
            this.buttonApplyFilter.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonApplyFilter.FlatAppearance.BorderSize = 2;
            this.buttonApplyFilter.FlatStyle = FlatStyle.Flat;
            this.buttonApplyFilter.Location = new Point(255, 437);
            this.buttonApplyFilter.Name = "buttonApplyFilter";
            this.buttonApplyFilter.Size = new Size(75, 27);
            this.buttonApplyFilter.TabIndex = 3;
            this.buttonApplyFilter.Text = "Apply filter";
            this.buttonApplyFilter.UseVisualStyleBackColor = false;
            this.buttonApplyFilter.Click += new System.EventHandler(this.buttonApplyFilter_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 444);
            this.label1.Name = "label1";
            this.label1.Size = new Size(52, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Filter text:";
            // 
            // tbFilter
            // 
            this.tbFilter.Location = new Point(67, 441);
            this.tbFilter.Name = "tbFilter";
            this.tbFilter.Size = new Size(167, 20);
            this.tbFilter.TabIndex = 1;
            // 
            // treeView1
            // 
            this.treeView1.Location = new Point(13, 19);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new Size(414, 412);
            this.treeView1.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbAutoScan);
            this.groupBox3.Controls.Add(this.progressBar1);
            this.groupBox3.Controls.Add(this.buttonScan);
            this.groupBox3.Location = new Point(475, 494);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(438, 57);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Search for simulator objects";
            // 
            // cbAutoScan
            // 
            this.cbAutoScan.AutoSize = true;
            this.cbAutoScan.Location = new Point(373, 19);
            this.cbAutoScan.Name = "cbAutoScan";
            this.cbAutoScan.Size = new Size(51, 30);
            this.cbAutoScan.TabIndex = 2;
            this.cbAutoScan.Text = "Auto-\r\nscan";
            this.cbAutoScan.UseVisualStyleBackColor = true;
            this.cbAutoScan.CheckedChanged += new System.EventHandler(this.cbAutoScan_CheckedChanged);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(145, 19);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(209, 28);
            this.progressBar1.TabIndex = 1;
            // 
            // buttonScan
            // 
            this.buttonScan.BackColor = Color.Gainsboro;
            this.buttonScan.BorderWidth = 2;
            this.buttonScan.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonScan.FlatAppearance.BorderSize = 2;
            this.buttonScan.FlatStyle = FlatStyle.Flat;
            this.buttonScan.Location = new Point(16, 19);
            this.buttonScan.Name = "buttonScan";
            this.buttonScan.Size = new Size(108, 29);
            this.buttonScan.TabIndex = 0;
            this.buttonScan.Text = "Start Scan";
            this.buttonScan.UseVisualStyleBackColor = false;
            this.buttonScan.Click += new System.EventHandler(this.buttonScan_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbuserUserDesc);
            this.groupBox4.Controls.Add(this.groupBox7);
            this.groupBox4.Controls.Add(this.groupBox6);
            this.groupBox4.Controls.Add(this.buttonWarpMe);
            this.groupBox4.Controls.Add(this.buttonRemoveModel);
            this.groupBox4.Controls.Add(this.buttonSwitchLivery);
            this.groupBox4.Controls.Add(this.comboBoxPlaneModels);
            this.groupBox4.Location = new Point(6, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(437, 263);
            this.groupBox4.TabIndex = 13;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "List of model positions in database";
            // 
            // cbuserUserDesc
            // 
            this.cbuserUserDesc.AutoSize = true;
            this.cbuserUserDesc.Location = new Point(17, 58);
            this.cbuserUserDesc.Name = "cbuserUserDesc";
            this.cbuserUserDesc.Size = new Size(217, 17);
            this.cbuserUserDesc.TabIndex = 41;
            this.cbuserUserDesc.Text = "Display description instead of aircraft title";
            this.cbuserUserDesc.UseVisualStyleBackColor = true;
            this.cbuserUserDesc.CheckedChanged += new System.EventHandler(this.cbuserUserDesc_CheckedChanged);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.textBoxAiModel);
            this.groupBox7.Controls.Add(this.buttonDeleteModel);
            this.groupBox7.Location = new Point(6, 125);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new Size(425, 49);
            this.groupBox7.TabIndex = 41;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Replacement model";
            // 
            // textBoxAiModel
            // 
            this.textBoxAiModel.Location = new Point(12, 19);
            this.textBoxAiModel.Name = "textBoxAiModel";
            this.textBoxAiModel.ReadOnly = true;
            this.textBoxAiModel.Size = new Size(261, 20);
            this.textBoxAiModel.TabIndex = 32;
            // 
            // buttonDeleteModel
            // 
            this.buttonDeleteModel.BackColor = Color.Gainsboro;
            this.buttonDeleteModel.BorderWidth = 2;
            this.buttonDeleteModel.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonDeleteModel.FlatAppearance.BorderSize = 2;
            this.buttonDeleteModel.FlatStyle = FlatStyle.Flat;
            this.buttonDeleteModel.Location = new Point(286, 17);
            this.buttonDeleteModel.Name = "buttonDeleteModel";
            this.buttonDeleteModel.Size = new Size(124, 24);
            this.buttonDeleteModel.TabIndex = 34;
            this.buttonDeleteModel.Text = "Delete replacement";
            this.buttonDeleteModel.TextAlign = ContentAlignment.TopCenter;
            this.buttonDeleteModel.UseVisualStyleBackColor = false;
            this.buttonDeleteModel.Click += new System.EventHandler(this.buttonDeleteModel_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.cbFreeze);
            this.groupBox6.Controls.Add(this.buttonSaveDescript);
            this.groupBox6.Controls.Add(this.label4);
            this.groupBox6.Controls.Add(this.tbDescription);
            this.groupBox6.Location = new Point(6, 180);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new Size(425, 66);
            this.groupBox6.TabIndex = 40;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Position properties";
            // 
            // cbFreeze
            // 
            this.cbFreeze.AutoSize = true;
            this.cbFreeze.Location = new Point(11, 43);
            this.cbFreeze.Name = "cbFreeze";
            this.cbFreeze.Size = new Size(89, 17);
            this.cbFreeze.TabIndex = 40;
            this.cbFreeze.Text = "Freeze model";
            this.cbFreeze.UseVisualStyleBackColor = true;
            // 
            // buttonSaveDescript
            // 
            this.buttonSaveDescript.BackColor = Color.Gainsboro;
            this.buttonSaveDescript.BorderWidth = 2;
            this.buttonSaveDescript.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonSaveDescript.FlatAppearance.BorderSize = 2;
            this.buttonSaveDescript.FlatStyle = FlatStyle.Flat;
            this.buttonSaveDescript.Location = new Point(287, 21);
            this.buttonSaveDescript.Name = "buttonSaveDescript";
            this.buttonSaveDescript.Size = new Size(124, 29);
            this.buttonSaveDescript.TabIndex = 37;
            this.buttonSaveDescript.Text = "Save properties";
            this.buttonSaveDescript.UseVisualStyleBackColor = false;
            this.buttonSaveDescript.Click += new System.EventHandler(this.bSaveDescript_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(8, 20);
            this.label4.Name = "label4";
            this.label4.Size = new Size(63, 13);
            this.label4.TabIndex = 36;
            this.label4.Text = "Description:";
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new Point(77, 17);
            this.tbDescription.MaxLength = 256;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new Size(204, 20);
            this.tbDescription.TabIndex = 35;
            // 
            // buttonWarpMe
            // 
            this.buttonWarpMe.BackColor = Color.Gainsboro;
            this.buttonWarpMe.BorderWidth = 2;
            this.buttonWarpMe.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonWarpMe.FlatAppearance.BorderSize = 2;
            this.buttonWarpMe.FlatStyle = FlatStyle.Flat;
            this.buttonWarpMe.Location = new Point(155, 83);
            this.buttonWarpMe.Name = "buttonWarpMe";
            this.buttonWarpMe.Size = new Size(124, 29);
            this.buttonWarpMe.TabIndex = 39;
            this.buttonWarpMe.Text = "Warp me there";
            this.buttonWarpMe.UseVisualStyleBackColor = false;
            this.buttonWarpMe.Click += new System.EventHandler(this.buttonWarpMe_Click);
            // 
            // buttonRemoveModel
            // 
            this.buttonRemoveModel.BackColor = Color.Gainsboro;
            this.buttonRemoveModel.BorderWidth = 2;
            this.buttonRemoveModel.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonRemoveModel.FlatAppearance.BorderSize = 2;
            this.buttonRemoveModel.FlatStyle = FlatStyle.Flat;
            this.buttonRemoveModel.Location = new Point(293, 83);
            this.buttonRemoveModel.Name = "buttonRemoveModel";
            this.buttonRemoveModel.Size = new Size(124, 29);
            this.buttonRemoveModel.TabIndex = 31;
            this.buttonRemoveModel.Text = "Remove Position";
            this.buttonRemoveModel.UseVisualStyleBackColor = false;
            this.buttonRemoveModel.Click += new System.EventHandler(this.buttonRemoveModel_Click);
            // 
            // buttonSwitchLivery
            // 
            this.buttonSwitchLivery.BackColor = Color.Gainsboro;
            this.buttonSwitchLivery.BorderWidth = 2;
            this.buttonSwitchLivery.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonSwitchLivery.FlatAppearance.BorderSize = 2;
            this.buttonSwitchLivery.FlatStyle = FlatStyle.Flat;
            this.buttonSwitchLivery.Location = new Point(18, 83);
            this.buttonSwitchLivery.Name = "buttonSwitchLivery";
            this.buttonSwitchLivery.Size = new Size(124, 29);
            this.buttonSwitchLivery.TabIndex = 38;
            this.buttonSwitchLivery.Text = "Switch livery";
            this.buttonSwitchLivery.UseVisualStyleBackColor = false;
            this.buttonSwitchLivery.Click += new System.EventHandler(this.bSwitchLivery_Click);
            // 
            // comboBoxPlaneModels
            // 
            this.comboBoxPlaneModels.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxPlaneModels.FormattingEnabled = true;
            this.comboBoxPlaneModels.Location = new Point(18, 25);
            this.comboBoxPlaneModels.Name = "comboBoxPlaneModels";
            this.comboBoxPlaneModels.Size = new Size(399, 21);
            this.comboBoxPlaneModels.TabIndex = 27;
            this.comboBoxPlaneModels.SelectedIndexChanged += new System.EventHandler(this.comboBoxPlaneModels_SelectedIndexChanged);
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = Color.White;
            this.pnlTop.BorderStyle = BorderStyle.FixedSingle;
            this.pnlTop.Controls.Add(this.pbReadOnly);
            this.pnlTop.Controls.Add(this.lbSetDb);
            this.pnlTop.Controls.Add(this.lblClose);
            this.pnlTop.Controls.Add(this.lblTop);
            this.pnlTop.Controls.Add(this.pictureBox1);
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(926, 30);
            this.pnlTop.TabIndex = 25;
            // 
            // pbReadOnly
            // 
            this.pbReadOnly.BackgroundImageLayout = ImageLayout.None;
            this.pbReadOnly.Image = Properties.Resources.WAMA_off_green;
            this.pbReadOnly.Location = new Point(499, 3);
            this.pbReadOnly.Name = "pbReadOnly";
            this.pbReadOnly.Size = new Size(54, 25);
            this.pbReadOnly.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbReadOnly.TabIndex = 33;
            this.pbReadOnly.TabStop = false;
            this.pbReadOnly.Click += new System.EventHandler(this.pbReadOnly_Click);
            // 
            // lbSetDb
            // 
            this.lbSetDb.AutoSize = true;
            this.lbSetDb.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbSetDb.Location = new Point(324, 6);
            this.lbSetDb.Name = "lbSetDb";
            this.lbSetDb.Size = new Size(179, 16);
            this.lbSetDb.TabIndex = 3;
            this.lbSetDb.Text = "Set database read-only: ";
            // 
            // lblClose
            // 
            this.lblClose.AutoSize = true;
            this.lblClose.Font = new Font("Consolas", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblClose.ForeColor = Color.FromArgb(255, 90, 0);
            this.lblClose.Location = new Point(895, 3);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new Size(18, 19);
            this.lblClose.TabIndex = 2;
            this.lblClose.Text = "X";
            this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
            // 
            // lblTop
            // 
            this.lblTop.AutoSize = true;
            this.lblTop.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblTop.Location = new Point(43, 6);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new Size(45, 16);
            this.lblTop.TabIndex = 1;
            this.lblTop.Text = "label1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.wamaicon;
            this.pictureBox1.Location = new Point(5, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(27, 27);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonImport);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Location = new Point(0, 29);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(926, 567);
            this.panel1.TabIndex = 26;
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = TabAppearance.Buttons;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.ItemSize = new Size(111, 21);
            this.tabControl1.Location = new Point(11, 16);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(458, 472);
            this.tabControl1.SizeMode = TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 16;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = SystemColors.Control;
            this.tabPage1.BorderStyle = BorderStyle.FixedSingle;
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Location = new Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3, 3, 3, 3);
            this.tabPage1.Size = new Size(450, 443);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Aircraft positions";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ibRemovePrefVehicle);
            this.groupBox1.Controls.Add(this.ibAddPrefVehicle);
            this.groupBox1.Controls.Add(this.cbPrefVehicles);
            this.groupBox1.Location = new Point(7, 350);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(435, 87);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Default vehicles list (Prepar3D only!)";
            // 
            // ibRemovePrefVehicle
            // 
            this.ibRemovePrefVehicle.BackColor = Color.Gainsboro;
            this.ibRemovePrefVehicle.BorderWidth = 2;
            this.ibRemovePrefVehicle.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.ibRemovePrefVehicle.FlatAppearance.BorderSize = 2;
            this.ibRemovePrefVehicle.FlatStyle = FlatStyle.Flat;
            this.ibRemovePrefVehicle.Location = new Point(76, 54);
            this.ibRemovePrefVehicle.Name = "ibRemovePrefVehicle";
            this.ibRemovePrefVehicle.Size = new Size(165, 25);
            this.ibRemovePrefVehicle.TabIndex = 43;
            this.ibRemovePrefVehicle.Text = "Remove vehicle from the list";
            this.ibRemovePrefVehicle.UseVisualStyleBackColor = false;
            this.ibRemovePrefVehicle.Click += new System.EventHandler(this.ibRemovePrefVehicle_Click);
            // 
            // ibAddPrefVehicle
            // 
            this.ibAddPrefVehicle.BackColor = Color.Gainsboro;
            this.ibAddPrefVehicle.BorderWidth = 2;
            this.ibAddPrefVehicle.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.ibAddPrefVehicle.FlatAppearance.BorderSize = 2;
            this.ibAddPrefVehicle.FlatStyle = FlatStyle.Flat;
            this.ibAddPrefVehicle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ibAddPrefVehicle.ImageAlign = ContentAlignment.MiddleLeft;
            this.ibAddPrefVehicle.Location = new Point(292, 13);
            this.ibAddPrefVehicle.Name = "ibAddPrefVehicle";
            this.ibAddPrefVehicle.Size = new Size(124, 42);
            this.ibAddPrefVehicle.TabIndex = 42;
            this.ibAddPrefVehicle.Text = "Add my current vehicle to the list";
            this.ibAddPrefVehicle.UseVisualStyleBackColor = false;
            this.ibAddPrefVehicle.Click += new System.EventHandler(this.ibAddPrefVehicle_Click);
            // 
            // cbPrefVehicles
            // 
            this.cbPrefVehicles.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPrefVehicles.FormattingEnabled = true;
            this.cbPrefVehicles.Location = new Point(9, 23);
            this.cbPrefVehicles.Name = "cbPrefVehicles";
            this.cbPrefVehicles.Size = new Size(270, 21);
            this.cbPrefVehicles.TabIndex = 0;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.cbInstaSwitch);
            this.groupBox5.Controls.Add(this.bSetDefault);
            this.groupBox5.Controls.Add(this.tbDefaultVehicle);
            this.groupBox5.Location = new Point(7, 275);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(437, 69);
            this.groupBox5.TabIndex = 15;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Current default vehicle";
            // 
            // cbInstaSwitch
            // 
            this.cbInstaSwitch.AutoSize = true;
            this.cbInstaSwitch.Location = new Point(18, 43);
            this.cbInstaSwitch.Name = "cbInstaSwitch";
            this.cbInstaSwitch.Size = new Size(245, 17);
            this.cbInstaSwitch.TabIndex = 41;
            this.cbInstaSwitch.Text = "\"Enter\" and \"Leave\" instantly (Prepar3D only!)";
            this.cbInstaSwitch.UseVisualStyleBackColor = true;
            this.cbInstaSwitch.CheckedChanged += new System.EventHandler(this.cbInstaSwitch_CheckedChanged);
            // 
            // bSetDefault
            // 
            this.bSetDefault.BackColor = Color.Gainsboro;
            this.bSetDefault.BorderWidth = 2;
            this.bSetDefault.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.bSetDefault.FlatAppearance.BorderSize = 2;
            this.bSetDefault.FlatStyle = FlatStyle.Flat;
            this.bSetDefault.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bSetDefault.ImageAlign = ContentAlignment.MiddleLeft;
            this.bSetDefault.Location = new Point(292, 18);
            this.bSetDefault.Name = "bSetDefault";
            this.bSetDefault.Size = new Size(124, 42);
            this.bSetDefault.TabIndex = 37;
            this.bSetDefault.Text = "Set my current vehicle as default";
            this.bSetDefault.UseVisualStyleBackColor = false;
            this.bSetDefault.Click += new System.EventHandler(this.bSetDefault_Click);
            // 
            // tbDefaultVehicle
            // 
            this.tbDefaultVehicle.Location = new Point(18, 19);
            this.tbDefaultVehicle.Name = "tbDefaultVehicle";
            this.tbDefaultVehicle.ReadOnly = true;
            this.tbDefaultVehicle.Size = new Size(261, 20);
            this.tbDefaultVehicle.TabIndex = 33;
            // 
            // tabPage3
            // 
            this.tabPage3.BorderStyle = BorderStyle.FixedSingle;
            this.tabPage3.Controls.Add(this.ibSceneFromParked);
            this.tabPage3.Controls.Add(this.ibSceneFromTraffic);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.tbSceneTitle);
            this.tabPage3.Controls.Add(this.dgvScenes);
            this.tabPage3.Controls.Add(this.bCreateScene);
            this.tabPage3.Location = new Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3, 3, 3, 3);
            this.tabPage3.Size = new Size(450, 443);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Scenes";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // ibSceneFromParked
            // 
            this.ibSceneFromParked.BackColor = Color.Gainsboro;
            this.ibSceneFromParked.BorderWidth = 2;
            this.ibSceneFromParked.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.ibSceneFromParked.FlatAppearance.BorderSize = 2;
            this.ibSceneFromParked.FlatStyle = FlatStyle.Flat;
            this.ibSceneFromParked.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ibSceneFromParked.Location = new Point(163, 390);
            this.ibSceneFromParked.Name = "ibSceneFromParked";
            this.ibSceneFromParked.Size = new Size(120, 46);
            this.ibSceneFromParked.TabIndex = 27;
            this.ibSceneFromParked.Text = "Convert parked aircraft to scene";
            this.ibSceneFromParked.UseVisualStyleBackColor = false;
            this.ibSceneFromParked.Click += new System.EventHandler(this.ibSceneFromParked_Click);
            // 
            // ibSceneFromTraffic
            // 
            this.ibSceneFromTraffic.BackColor = Color.Gainsboro;
            this.ibSceneFromTraffic.BorderWidth = 2;
            this.ibSceneFromTraffic.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.ibSceneFromTraffic.FlatAppearance.BorderSize = 2;
            this.ibSceneFromTraffic.FlatStyle = FlatStyle.Flat;
            this.ibSceneFromTraffic.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ibSceneFromTraffic.Location = new Point(311, 390);
            this.ibSceneFromTraffic.Name = "ibSceneFromTraffic";
            this.ibSceneFromTraffic.Size = new Size(120, 46);
            this.ibSceneFromTraffic.TabIndex = 26;
            this.ibSceneFromTraffic.Text = "Create new scene\r\nfrom parked AI traffic";
            this.ibSceneFromTraffic.UseVisualStyleBackColor = false;
            this.ibSceneFromTraffic.Click += new System.EventHandler(this.ibSceneFromTraffic_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(24, 366);
            this.label5.Name = "label5";
            this.label5.Size = new Size(33, 13);
            this.label5.TabIndex = 25;
            this.label5.Text = "Title: ";
            // 
            // tbSceneTitle
            // 
            this.tbSceneTitle.Location = new Point(63, 363);
            this.tbSceneTitle.Name = "tbSceneTitle";
            this.tbSceneTitle.Size = new Size(368, 20);
            this.tbSceneTitle.TabIndex = 24;
            // 
            // dgvScenes
            // 
            this.dgvScenes.AllowUserToAddRows = false;
            this.dgvScenes.AllowUserToDeleteRows = false;
            this.dgvScenes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvScenes.Columns.AddRange(new DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.Random,
            this.StaticTraffic,
            this.dataGridViewTextBoxColumn4});
            this.dgvScenes.EditMode = DataGridViewEditMode.EditOnF2;
            this.dgvScenes.Location = new Point(7, 6);
            this.dgvScenes.MultiSelect = false;
            this.dgvScenes.Name = "dgvScenes";
            this.dgvScenes.RowHeadersVisible = false;
            this.dgvScenes.RowHeadersWidth = 62;
            this.dgvScenes.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvScenes.Size = new Size(437, 348);
            this.dgvScenes.TabIndex = 1;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Column1";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Visible = false;
            this.dataGridViewTextBoxColumn1.Width = 150;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Title";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 125;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn3.HeaderText = "Active";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 50;
            // 
            // Random
            // 
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Random.DefaultCellStyle = dataGridViewCellStyle2;
            this.Random.HeaderText = "Random";
            this.Random.MinimumWidth = 8;
            this.Random.Name = "Random";
            this.Random.ReadOnly = true;
            this.Random.Width = 50;
            // 
            // StaticTraffic
            // 
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.StaticTraffic.DefaultCellStyle = dataGridViewCellStyle3;
            this.StaticTraffic.HeaderText = "Static Traffic";
            this.StaticTraffic.MinimumWidth = 8;
            this.StaticTraffic.Name = "StaticTraffic";
            this.StaticTraffic.ReadOnly = true;
            this.StaticTraffic.Width = 50;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Description";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 217;
            // 
            // bCreateScene
            // 
            this.bCreateScene.BackColor = Color.Gainsboro;
            this.bCreateScene.BorderWidth = 2;
            this.bCreateScene.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.bCreateScene.FlatAppearance.BorderSize = 2;
            this.bCreateScene.FlatStyle = FlatStyle.Flat;
            this.bCreateScene.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bCreateScene.Location = new Point(13, 391);
            this.bCreateScene.Name = "bCreateScene";
            this.bCreateScene.Size = new Size(120, 45);
            this.bCreateScene.TabIndex = 22;
            this.bCreateScene.Text = "Create new empty\r\nscene";
            this.bCreateScene.UseVisualStyleBackColor = false;
            this.bCreateScene.Click += new System.EventHandler(this.bCreateScene_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = SystemColors.Control;
            this.tabPage2.BorderStyle = BorderStyle.FixedSingle;
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.comboBoxScenes);
            this.tabPage2.Controls.Add(this.label2);
            this.tabPage2.Controls.Add(this.rbReplace);
            this.tabPage2.Controls.Add(this.rbAdd);
            this.tabPage2.Controls.Add(this.dgvSceneObjects);
            this.tabPage2.Location = new Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3, 3, 3, 3);
            this.tabPage2.Size = new Size(450, 443);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Static objects";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(57, 17);
            this.label3.Name = "label3";
            this.label3.Size = new Size(89, 15);
            this.label3.TabIndex = 5;
            this.label3.Text = "Select scene";
            // 
            // comboBoxScenes
            // 
            this.comboBoxScenes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxScenes.FormattingEnabled = true;
            this.comboBoxScenes.Location = new Point(152, 14);
            this.comboBoxScenes.Name = "comboBoxScenes";
            this.comboBoxScenes.Size = new Size(236, 21);
            this.comboBoxScenes.TabIndex = 4;
            this.comboBoxScenes.SelectedIndexChanged += new System.EventHandler(this.comboBoxScenes_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 413);
            this.label2.Name = "label2";
            this.label2.Size = new Size(66, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Editor mode:";
            // 
            // rbReplace
            // 
            this.rbReplace.AutoSize = true;
            this.rbReplace.FlatStyle = FlatStyle.Flat;
            this.rbReplace.Location = new Point(224, 411);
            this.rbReplace.Name = "rbReplace";
            this.rbReplace.Size = new Size(139, 17);
            this.rbReplace.TabIndex = 2;
            this.rbReplace.Text = "Replace selected object";
            this.rbReplace.UseVisualStyleBackColor = true;
            // 
            // rbAdd
            // 
            this.rbAdd.AutoSize = true;
            this.rbAdd.Checked = true;
            this.rbAdd.FlatStyle = FlatStyle.Flat;
            this.rbAdd.Location = new Point(100, 411);
            this.rbAdd.Name = "rbAdd";
            this.rbAdd.Size = new Size(98, 17);
            this.rbAdd.TabIndex = 1;
            this.rbAdd.TabStop = true;
            this.rbAdd.Text = "Add new object";
            this.rbAdd.UseVisualStyleBackColor = true;
            // 
            // dgvSceneObjects
            // 
            this.dgvSceneObjects.AllowUserToAddRows = false;
            this.dgvSceneObjects.AllowUserToDeleteRows = false;
            this.dgvSceneObjects.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSceneObjects.Columns.AddRange(new DataGridViewColumn[] {
            this.guid,
            this.title,
            this.freeze,
            this.Gate,
            this.description});
            this.dgvSceneObjects.Location = new Point(7, 50);
            this.dgvSceneObjects.MultiSelect = false;
            this.dgvSceneObjects.Name = "dgvSceneObjects";
            this.dgvSceneObjects.RowHeadersVisible = false;
            this.dgvSceneObjects.RowHeadersWidth = 62;
            this.dgvSceneObjects.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvSceneObjects.Size = new Size(437, 355);
            this.dgvSceneObjects.TabIndex = 0;
            this.dgvSceneObjects.SelectionChanged += new System.EventHandler(this.dgvSceneObjects_SelectionChanged);
            this.dgvSceneObjects.Leave += new System.EventHandler(this.dgvSceneObjects_Leave);
            // 
            // guid
            // 
            this.guid.HeaderText = "Column1";
            this.guid.MinimumWidth = 8;
            this.guid.Name = "guid";
            this.guid.Visible = false;
            this.guid.Width = 150;
            // 
            // title
            // 
            this.title.HeaderText = "Model";
            this.title.MinimumWidth = 8;
            this.title.Name = "title";
            this.title.ReadOnly = true;
            this.title.Width = 170;
            // 
            // freeze
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.freeze.DefaultCellStyle = dataGridViewCellStyle4;
            this.freeze.HeaderText = "Frz";
            this.freeze.MinimumWidth = 8;
            this.freeze.Name = "freeze";
            this.freeze.ReadOnly = true;
            this.freeze.Width = 30;
            // 
            // Gate
            // 
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Gate.DefaultCellStyle = dataGridViewCellStyle5;
            this.Gate.HeaderText = "Gate";
            this.Gate.MinimumWidth = 8;
            this.Gate.Name = "Gate";
            this.Gate.ReadOnly = true;
            this.Gate.Width = 50;
            // 
            // description
            // 
            this.description.HeaderText = "Description";
            this.description.MinimumWidth = 8;
            this.description.Name = "description";
            this.description.Width = 232;
            // 
            // tabPage4
            // 
            this.tabPage4.BorderStyle = BorderStyle.FixedSingle;
            this.tabPage4.Controls.Add(this.ibGetAirports);
            this.tabPage4.Controls.Add(this.ibGetGates);
            this.tabPage4.Controls.Add(this.lbDelArrival);
            this.tabPage4.Controls.Add(this.lbDelDeparture);
            this.tabPage4.Controls.Add(this.cbUseGateDescr);
            this.tabPage4.Controls.Add(this.groupBox8);
            this.tabPage4.Controls.Add(this.tbArrival);
            this.tabPage4.Controls.Add(this.label11);
            this.tabPage4.Controls.Add(this.tbDeparture);
            this.tabPage4.Controls.Add(this.label10);
            this.tabPage4.Controls.Add(this.label9);
            this.tabPage4.Controls.Add(this.label8);
            this.tabPage4.Controls.Add(this.cbGate);
            this.tabPage4.Controls.Add(this.cbIcao);
            this.tabPage4.Controls.Add(this.tbgateUpdate);
            this.tabPage4.Controls.Add(this.tbNumGates);
            this.tabPage4.Controls.Add(this.label7);
            this.tabPage4.Controls.Add(this.label6);
            this.tabPage4.Controls.Add(this.bArrival);
            this.tabPage4.Controls.Add(this.bDeparture);
            this.tabPage4.Controls.Add(this.bImportMkrw);
            this.tabPage4.Location = new Point(4, 25);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new Padding(3, 3, 3, 3);
            this.tabPage4.Size = new Size(450, 443);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Gates";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // lbDelArrival
            // 
            this.lbDelArrival.AutoSize = true;
            this.lbDelArrival.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbDelArrival.ForeColor = Color.Red;
            this.lbDelArrival.Location = new Point(412, 222);
            this.lbDelArrival.Margin = new Padding(2, 0, 2, 0);
            this.lbDelArrival.Name = "lbDelArrival";
            this.lbDelArrival.Size = new Size(15, 13);
            this.lbDelArrival.TabIndex = 33;
            this.lbDelArrival.Text = "X";
            this.lbDelArrival.Click += new System.EventHandler(this.lbDelArrival_Click);
            // 
            // lbDelDeparture
            // 
            this.lbDelDeparture.AutoSize = true;
            this.lbDelDeparture.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbDelDeparture.ForeColor = Color.Red;
            this.lbDelDeparture.Location = new Point(204, 222);
            this.lbDelDeparture.Margin = new Padding(2, 0, 2, 0);
            this.lbDelDeparture.Name = "lbDelDeparture";
            this.lbDelDeparture.Size = new Size(15, 13);
            this.lbDelDeparture.TabIndex = 32;
            this.lbDelDeparture.Text = "X";
            this.lbDelDeparture.Click += new System.EventHandler(this.lbDelDeparture_Click);
            // 
            // cbUseGateDescr
            // 
            this.cbUseGateDescr.AutoSize = true;
            this.cbUseGateDescr.Location = new Point(273, 27);
            this.cbUseGateDescr.Name = "cbUseGateDescr";
            this.cbUseGateDescr.Size = new Size(151, 30);
            this.cbUseGateDescr.TabIndex = 31;
            this.cbUseGateDescr.Text = "Use gate information as\r\naircraft position description";
            this.cbUseGateDescr.UseVisualStyleBackColor = true;
            this.cbUseGateDescr.CheckedChanged += new System.EventHandler(this.cbUseGateDescr_CheckedChanged);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.nudFlightLevel);
            this.groupBox8.Controls.Add(this.rbFlythere);
            this.groupBox8.Controls.Add(this.rbImmediately);
            this.groupBox8.Controls.Add(this.bTransferNow);
            this.groupBox8.Controls.Add(this.comboboxAircraftGate);
            this.groupBox8.Location = new Point(13, 255);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new Size(422, 87);
            this.groupBox8.TabIndex = 30;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Relocate an aircraft to the arrival gate";
            // 
            // nudFlightLevel
            // 
            this.nudFlightLevel.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudFlightLevel.Location = new Point(209, 54);
            this.nudFlightLevel.Margin = new Padding(2, 2, 2, 2);
            this.nudFlightLevel.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudFlightLevel.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudFlightLevel.Name = "nudFlightLevel";
            this.nudFlightLevel.Size = new Size(40, 20);
            this.nudFlightLevel.TabIndex = 34;
            this.nudFlightLevel.Value = new decimal(new int[] { 210, 0, 0, 0 });
            // 
            // rbFlythere
            // 
            this.rbFlythere.AutoSize = true;
            this.rbFlythere.FlatStyle = FlatStyle.Flat;
            this.rbFlythere.Location = new Point(115, 54);
            this.rbFlythere.Name = "rbFlythere";
            this.rbFlythere.Size = new Size(91, 17);
            this.rbFlythere.TabIndex = 33;
            this.rbFlythere.Text = "Fly there at FL";
            this.rbFlythere.UseVisualStyleBackColor = true;
            this.rbFlythere.CheckedChanged += new System.EventHandler(this.rbFlythere_CheckedChanged);
            // 
            // rbImmediately
            // 
            this.rbImmediately.AutoSize = true;
            this.rbImmediately.Checked = true;
            this.rbImmediately.FlatStyle = FlatStyle.Flat;
            this.rbImmediately.Location = new Point(14, 54);
            this.rbImmediately.Name = "rbImmediately";
            this.rbImmediately.Size = new Size(79, 17);
            this.rbImmediately.TabIndex = 32;
            this.rbImmediately.TabStop = true;
            this.rbImmediately.Text = "Immediately";
            this.rbImmediately.UseVisualStyleBackColor = true;
            // 
            // bTransferNow
            // 
            this.bTransferNow.BackColor = Color.Gainsboro;
            this.bTransferNow.BorderWidth = 2;
            this.bTransferNow.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.bTransferNow.FlatAppearance.BorderSize = 2;
            this.bTransferNow.FlatStyle = FlatStyle.Flat;
            this.bTransferNow.Location = new Point(304, 49);
            this.bTransferNow.Name = "bTransferNow";
            this.bTransferNow.Size = new Size(106, 27);
            this.bTransferNow.TabIndex = 31;
            this.bTransferNow.Text = "Transfer now";
            this.bTransferNow.UseVisualStyleBackColor = false;
            this.bTransferNow.Click += new System.EventHandler(this.bTransferNow_Click);
            // 
            // comboboxAircraftGate
            // 
            this.comboboxAircraftGate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboboxAircraftGate.FormattingEnabled = true;
            this.comboboxAircraftGate.Location = new Point(12, 20);
            this.comboboxAircraftGate.Name = "comboboxAircraftGate";
            this.comboboxAircraftGate.Size = new Size(399, 21);
            this.comboboxAircraftGate.TabIndex = 28;
            this.comboboxAircraftGate.SelectedIndexChanged += new System.EventHandler(this.cbAircraftGate_SelectedIndexChanged);
            // 
            // tbArrival
            // 
            this.tbArrival.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.tbArrival.Location = new Point(291, 219);
            this.tbArrival.Name = "tbArrival";
            this.tbArrival.ReadOnly = true;
            this.tbArrival.Size = new Size(121, 20);
            this.tbArrival.TabIndex = 27;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new Point(234, 222);
            this.label11.Name = "label11";
            this.label11.Size = new Size(51, 13);
            this.label11.TabIndex = 26;
            this.label11.Text = "Arrival: ";
            // 
            // tbDeparture
            // 
            this.tbDeparture.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.tbDeparture.Location = new Point(83, 219);
            this.tbDeparture.Name = "tbDeparture";
            this.tbDeparture.ReadOnly = true;
            this.tbDeparture.Size = new Size(121, 20);
            this.tbDeparture.TabIndex = 25;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new Point(12, 222);
            this.label10.Name = "label10";
            this.label10.Size = new Size(71, 13);
            this.label10.TabIndex = 24;
            this.label10.Text = "Departure: ";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(108, 146);
            this.label9.Name = "label9";
            this.label9.Size = new Size(67, 13);
            this.label9.TabIndex = 23;
            this.label9.Text = "Select gate: ";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(35, 114);
            this.label8.Name = "label8";
            this.label8.Size = new Size(140, 13);
            this.label8.TabIndex = 22;
            this.label8.Text = "Type or select airport ICAO: ";
            // 
            // cbGate
            // 
            this.cbGate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbGate.FormattingEnabled = true;
            this.cbGate.Location = new Point(176, 143);
            this.cbGate.Name = "cbGate";
            this.cbGate.Size = new Size(154, 21);
            this.cbGate.TabIndex = 21;
            // 
            // cbIcao
            // 
            this.cbIcao.FormattingEnabled = true;
            this.cbIcao.Location = new Point(177, 111);
            this.cbIcao.Name = "cbIcao";
            this.cbIcao.Size = new Size(83, 21);
            this.cbIcao.TabIndex = 20;
            this.cbIcao.SelectedIndexChanged += new System.EventHandler(this.cbIcao_SelectedIndexChanged);
            // 
            // tbgateUpdate
            // 
            this.tbgateUpdate.Location = new Point(318, 78);
            this.tbgateUpdate.Name = "tbgateUpdate";
            this.tbgateUpdate.ReadOnly = true;
            this.tbgateUpdate.Size = new Size(117, 20);
            this.tbgateUpdate.TabIndex = 19;
            // 
            // tbNumGates
            // 
            this.tbNumGates.Location = new Point(167, 78);
            this.tbNumGates.Name = "tbNumGates";
            this.tbNumGates.ReadOnly = true;
            this.tbNumGates.Size = new Size(56, 20);
            this.tbNumGates.TabIndex = 18;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(243, 81);
            this.label7.Name = "label7";
            this.label7.Size = new Size(69, 13);
            this.label7.TabIndex = 17;
            this.label7.Text = "Last update: ";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(12, 81);
            this.label6.Name = "label6";
            this.label6.Size = new Size(149, 13);
            this.label6.TabIndex = 16;
            this.label6.Text = "Number of gates in database: ";
            // 
            // bArrival
            // 
            this.bArrival.BackColor = Color.Gainsboro;
            this.bArrival.BorderWidth = 2;
            this.bArrival.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.bArrival.FlatAppearance.BorderSize = 2;
            this.bArrival.FlatStyle = FlatStyle.Flat;
            this.bArrival.Location = new Point(237, 178);
            this.bArrival.Name = "bArrival";
            this.bArrival.Size = new Size(105, 27);
            this.bArrival.TabIndex = 29;
            this.bArrival.Text = "Set as arrival";
            this.bArrival.UseVisualStyleBackColor = false;
            this.bArrival.Click += new System.EventHandler(this.bArrival_Click);
            // 
            // bDeparture
            // 
            this.bDeparture.BackColor = Color.Gainsboro;
            this.bDeparture.BorderWidth = 2;
            this.bDeparture.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.bDeparture.FlatAppearance.BorderSize = 2;
            this.bDeparture.FlatStyle = FlatStyle.Flat;
            this.bDeparture.Location = new Point(98, 178);
            this.bDeparture.Name = "bDeparture";
            this.bDeparture.Size = new Size(106, 27);
            this.bDeparture.TabIndex = 28;
            this.bDeparture.Text = "Set as departure";
            this.bDeparture.UseVisualStyleBackColor = false;
            this.bDeparture.Click += new System.EventHandler(this.bDeparture_Click);
            // 
            // bImportMkrw
            // 
            this.bImportMkrw.BackColor = Color.Gainsboro;
            this.bImportMkrw.BorderWidth = 2;
            this.bImportMkrw.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.bImportMkrw.FlatAppearance.BorderSize = 2;
            this.bImportMkrw.FlatStyle = FlatStyle.Flat;
            this.bImportMkrw.Location = new Point(78, 17);
            this.bImportMkrw.Name = "bImportMkrw";
            this.bImportMkrw.Size = new Size(145, 48);
            this.bImportMkrw.TabIndex = 15;
            this.bImportMkrw.Text = "Scan scenery library for gate information";
            this.bImportMkrw.UseVisualStyleBackColor = false;
            this.bImportMkrw.Click += new System.EventHandler(this.bImportMkrw_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = Color.Gainsboro;
            this.buttonCancel.BorderWidth = 2;
            this.buttonCancel.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonCancel.FlatAppearance.BorderSize = 2;
            this.buttonCancel.FlatStyle = FlatStyle.Flat;
            this.buttonCancel.Location = new Point(15, 513);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(145, 31);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonImport
            // 
            this.buttonImport.BackColor = Color.Gainsboro;
            this.buttonImport.BorderWidth = 2;
            this.buttonImport.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.buttonImport.FlatAppearance.BorderSize = 2;
            this.buttonImport.FlatStyle = FlatStyle.Flat;
            this.buttonImport.Location = new Point(315, 513);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new Size(145, 31);
            this.buttonImport.TabIndex = 14;
            this.buttonImport.Text = "Import saved flights";
            this.buttonImport.UseVisualStyleBackColor = false;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.warpToolStripMenuItem,
            this.lockToolStripMenuItem,
            this.shiftToolStripMenuItem,
            this.releaseToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.changeSceneToolStripMenuItem,
            this.addRouteToolStripMenuItem,
            this.deleteRouteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(149, 180);
            // 
            // warpToolStripMenuItem
            // 
            this.warpToolStripMenuItem.Name = "warpToolStripMenuItem";
            this.warpToolStripMenuItem.Size = new Size(148, 22);
            this.warpToolStripMenuItem.Text = "Warp";
            // 
            // lockToolStripMenuItem
            // 
            this.lockToolStripMenuItem.Name = "lockToolStripMenuItem";
            this.lockToolStripMenuItem.Size = new Size(148, 22);
            this.lockToolStripMenuItem.Text = "Grab";
            // 
            // shiftToolStripMenuItem
            // 
            this.shiftToolStripMenuItem.Name = "shiftToolStripMenuItem";
            this.shiftToolStripMenuItem.Size = new Size(148, 22);
            this.shiftToolStripMenuItem.Text = "Shift";
            // 
            // releaseToolStripMenuItem
            // 
            this.releaseToolStripMenuItem.Name = "releaseToolStripMenuItem";
            this.releaseToolStripMenuItem.Size = new Size(148, 22);
            this.releaseToolStripMenuItem.Text = "Release";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new Size(148, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            // 
            // changeSceneToolStripMenuItem
            // 
            this.changeSceneToolStripMenuItem.Name = "changeSceneToolStripMenuItem";
            this.changeSceneToolStripMenuItem.Size = new Size(148, 22);
            this.changeSceneToolStripMenuItem.Text = "Change scene";
            // 
            // addRouteToolStripMenuItem
            // 
            this.addRouteToolStripMenuItem.Name = "addRouteToolStripMenuItem";
            this.addRouteToolStripMenuItem.Size = new Size(148, 22);
            this.addRouteToolStripMenuItem.Text = "Edit route";
            // 
            // deleteRouteToolStripMenuItem
            // 
            this.deleteRouteToolStripMenuItem.Name = "deleteRouteToolStripMenuItem";
            this.deleteRouteToolStripMenuItem.Size = new Size(148, 22);
            this.deleteRouteToolStripMenuItem.Text = "Delete route";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.ImageScalingSize = new Size(20, 20);
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[] {
            this.deleteToolStripMenuItem1,
            this.exportToFileToolStripMenuItem,
            this.importFromFileToolStripMenuItem,
            this.exportAsSceneryToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new Size(167, 92);
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            this.deleteToolStripMenuItem1.Size = new Size(166, 22);
            this.deleteToolStripMenuItem1.Text = "Delete";
            // 
            // exportToFileToolStripMenuItem
            // 
            this.exportToFileToolStripMenuItem.Name = "exportToFileToolStripMenuItem";
            this.exportToFileToolStripMenuItem.Size = new Size(166, 22);
            this.exportToFileToolStripMenuItem.Text = "Export to file";
            // 
            // importFromFileToolStripMenuItem
            // 
            this.importFromFileToolStripMenuItem.Name = "importFromFileToolStripMenuItem";
            this.importFromFileToolStripMenuItem.Size = new Size(166, 22);
            this.importFromFileToolStripMenuItem.Text = "Import from file";
            // 
            // exportAsSceneryToolStripMenuItem
            // 
            this.exportAsSceneryToolStripMenuItem.Name = "exportAsSceneryToolStripMenuItem";
            this.exportAsSceneryToolStripMenuItem.Size = new Size(166, 22);
            this.exportAsSceneryToolStripMenuItem.Text = "Export as Scenery";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // bgWSceneryScanner
            // 
            this.bgWSceneryScanner.WorkerReportsProgress = true;
            this.bgWSceneryScanner.WorkerSupportsCancellation = true;
            this.bgWSceneryScanner.DoWork += new DoWorkEventHandler(this.bgWSceneryScanner_DoWork);
            this.bgWSceneryScanner.ProgressChanged += new ProgressChangedEventHandler(this.bgWSceneryScanner_ProgressChanged);
            this.bgWSceneryScanner.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgWSceneryScanner_RunWorkerCompleted);
            // 
            // ibGetGates
            // 
            this.ibGetGates.BackColor = Color.Gainsboro;
            this.ibGetGates.BorderWidth = 2;
            this.ibGetGates.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.ibGetGates.FlatAppearance.BorderSize = 2;
            this.ibGetGates.FlatStyle = FlatStyle.Flat;
            this.ibGetGates.Location = new Point(338, 143);
            this.ibGetGates.Name = "ibGetGates";
            this.ibGetGates.Size = new Size(106, 23);
            this.ibGetGates.TabIndex = 34;
            this.ibGetGates.Text = "Get Gates";
            this.ibGetGates.UseVisualStyleBackColor = false;
            this.ibGetGates.Click += new System.EventHandler(this.ibGetGates_Click);
            // 
            // ibGetAirports
            // 
            this.ibGetAirports.BackColor = Color.Gainsboro;
            this.ibGetAirports.BorderWidth = 2;
            this.ibGetAirports.FlatAppearance.BorderColor = Color.FromArgb(255, 90, 0);
            this.ibGetAirports.FlatAppearance.BorderSize = 2;
            this.ibGetAirports.FlatStyle = FlatStyle.Flat;
            this.ibGetAirports.Location = new Point(273, 111);
            this.ibGetAirports.Name = "ibGetAirports";
            this.ibGetAirports.Size = new Size(106, 23);
            this.ibGetAirports.TabIndex = 35;
            this.ibGetAirports.Text = "Get Airports";
            this.ibGetAirports.UseVisualStyleBackColor = false;
            this.ibGetAirports.Click += new System.EventHandler(this.ibGetAirports_Click);
            // 
            // DatabaseEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(926, 596);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseEditor";
            this.Text = "Database Editor";
            this.TopMost = true;
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((ISupportInitialize)(this.pbReadOnly)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((ISupportInitialize)(this.dgvScenes)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((ISupportInitialize)(this.dgvSceneObjects)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            ((ISupportInitialize)(this.nudFlightLevel)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
