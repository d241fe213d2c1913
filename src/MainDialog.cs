/*
 * Runs the application's main window as a lazily created singleton form that connects to the
 * simulator through SimConnect, retrying once per second, and then takes simulator messages
 * through the window procedure. Global keystrokes from a keyboard hook are queued, drained on the
 * UI thread by a timer and turned into relative moves of the user aircraft or a locked object,
 * which a separate movement timer writes back to the simulator. Several countdown timers share the
 * form: one minimizes the window after inactivity, one ends the session after a fixed runtime, and
 * one gives up on connecting after repeated failures. Closing has two phases: a normal close is
 * cancelled and a quit dialog is shown, while ShutDown stops the timers, saves state, closes the
 * connection and then closes the form for real, which also prunes old autosave files.
 */
namespace WhereAreMyAircraft
{
    using LockheedMartin.Prepar3D.SimConnect;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using WhereAreMyAircraft.Database;
    using WhereAreMyAircraft.Helpers;
    using WhereAreMyAircraft.KML;
    using WhereAreMyAircraft.Logbook;
    using WhereAreMyAircraft.Properties;

    public partial class MainDialog : Form
    {
        #region Klassenvariablen

        /// <summary>
        /// Backing field of Instance; ShutDown sets it back to null, so the next access to Instance
        /// builds a new form.
        /// </summary>
        private static MainDialog instance;
        private SimConnect simconnect = null;

        /// <summary>
        /// Window message id handed to the SimConnect constructor, in the range above WM_USER
        /// reserved for application messages; DefWndProc calls ReceiveMessage whenever it arrives.
        /// </summary>
        private const int WM_USER_SIMCONNECT = 0x0402;

        public SIMULATOR actualSim;

        /// <summary>
        /// Its text is sent to the user aircraft by buttonSendFltNum_Click, with a trailing null
        /// character appended first.
        /// </summary>
        private StringStruct flightNumber;
        private StringStruct filename;
        private String flightPlanPath = "";

        private timeStruct simTime;
        private bool setTime;

        private Random rnd = new Random();

        /// <summary>
        /// Shared profile singleton with the settings and databases; ShutDown writes it out and
        /// then closes its database.
        /// </summary>
        private Definitions profile = Definitions.Instance;
        private StaticAircraft posToLoad = null;

        // Flieger-Position

        private acPositionStruct userSus = new acPositionStruct();
        /// <summary>
        /// Cleared on every new connection, so the user position counts as unknown until fresh data
        /// arrives.
        /// </summary>
        public GeoLocation userPosition;
        private bool userWarped = false;
        private bool reloadCombobox = false;

        // Logbuch-Eintrag

        private LogEntry currentLogEntry = null;

        private DateTime lastRouteUpdate;
        private DateTime lastAiUpdate;

        public bool SimPaused = false;
        public bool reloadArmed = false;
        public bool SimLoading = false;
        /// <summary>
        /// When set, key events are queued even if movement controls are inactive, and a locked
        /// object with shift set receives the movement writes instead of the user aircraft.
        /// </summary>
        public StaticObject lockedObject = null;
        StaticObject slungObject = null;

        // Logik: Flieger laden

        List<StaticAircraft> staticAircraft = new List<StaticAircraft>();
        public List<StaticAircraft> createAiFIFO = new List<StaticAircraft>();

        public Dictionary<string, StaticObject> staticObjects = new Dictionary<string, StaticObject>();
        public List<StaticObject> createObjectsFIFO = new List<StaticObject>();

        public List<AiAircraft> realAi = new List<AiAircraft>();
        private List<AiInTransfer> aiTransList = new List<AiInTransfer>();
        private List<AiInTransfer> initTransferList = new List<AiInTransfer>();
        private aiPositionStruct aisus = new aiPositionStruct();
        private List<string> failedObjects = new List<string>();
        // Logik: Flieger speichern
        private List<string> SavedFlightsFIFO = new List<string>();
        private List<SAVE_TYPE> SavedTypeFIFO = new List<SAVE_TYPE>();
        private int flightSaveRequests = 0;
        private string flightToLoad = null;
        private List<string> AlreadyLogged = new List<string>();
        /// <summary>
        /// Distance used for each keyboard move; KeypressTimer_Tick resets it to 1 when a tracked
        /// key is released and no write is pending.
        /// </summary>
        public double stepSize = 1;
        /// <summary>
        /// Drives the auto-minimize countdown held in minimizeTimeout.
        /// </summary>
        private Timer minimizeTimer = new Timer();
        /// <summary>
        /// One-shot timer: its tick stops it and sends SLEW_OFF, 20 seconds after it was started.
        /// </summary>
        private Timer slewReleaseTimer = new Timer();
        /// <summary>
        /// Drives shutdownTimeout; once that passes ten, the tick calls ShutDown.
        /// </summary>
        private Timer shutdownTimer = new Timer();
        private PauseWindow myPauseWindow = null;
        private EditLogBook myLogBookWindow = null;

        // Variablen für Profilanteil "Kamera"

        private ConcurrentQueue<KeyArgs> keyQueue = new ConcurrentQueue<KeyArgs>();
        /// <summary>
        /// Empties keyQueue on the UI thread and re-runs KeypressCheck on each tick while any key
        /// is held.
        /// </summary>
        private Timer keypressTimer = new Timer();
        private bool recording = false;
        private bool playbackActive = false;
        private bool videoRecArmed = false;
        private bool videoRecActive = false;
        // Screenshot-Steuerung
        private List<string> screenShotTimestamps = new List<string>();
        private List<string> screenShotDelete = new List<string>();
        // Encoder für Screenshots vorbereiten
        ImageCodecInfo jgpEncoder;
        System.Drawing.Imaging.Encoder myEncoder;
        EncoderParameters myEncoderParameters = new EncoderParameters(1);

        // LastState

        LastState myLastState = new LastState();

        // Autosave

        private DateTime lastFlightAutosave = DateTime.Now;
        private List<string> autosavedFlights = new List<string>();

        private bool touchdownRegistered = false;
        private DateTime touchdownAt;

        private DatabaseEditor myDBE;
        /// <summary>
        /// Set by ShutDown just before Close; while false, LocalFormClosing cancels every close and
        /// shows the quit dialog.
        /// </summary>
        private bool ShutMeDown = false;
        private bool _Moving = false;
        private bool aircraftInitialized = false;
        /// <summary>
        /// Virtual key codes currently held, each at most once; only KeypressTimer_Tick adds or
        /// removes entries.
        /// </summary>
        public readonly List<uint> activeKeys = new List<uint>();

        // Bewegung

        private moveStruct targetPosition;
        /// <summary>
        /// True while a new target position waits for the next movement tick; on key release the
        /// movement timer is stopped only when this is false.
        /// </summary>
        public bool movementInProgress = false;

        // Diverse Button-Funktionen

        private bool movementControlsActive = false;

        // Info-Text

        private menuStruct infoText;
        private ToolTip myToolTip;
        private SimulatorMenu currentMenu;
        private string lastSelectedModel;

        // Simulationsrate & Flugplan

        private bool AccelerationActive = false;
        private AiFlightPlan currentFlightPlan = null;
        private long lastReportedSimRate;
        private long lastSimRate;
        private long newSimRate;
        private bool autoPauseTriggered = false;

        // Cargo-Tab

        public Dictionary<string, ObjectPosition> cargoToLoad = new Dictionary<string, ObjectPosition>();
        public Dictionary<uint, PayloadStation> payloadStations = new Dictionary<uint, PayloadStation>();
        private DestinationFinder myDestFinderWindow = null;
        private InventoryEditor myInventoryEditor = null;
        private variablePayloadWeightDataStruct vna;
        private string unloadedItemGuid;

        // KML-Zeug

        private KmlHandler myKmlHandler;

        public bool geLiveActive = false;
        // The live loop file is written (and Google Earth started) once, at the first export.
        private bool geLiveLoopWritten = false;
        private int geCounter = 0;
		
				//SimID

        private bool SimulationRunning = false;
        private bool ViewReady = false;
        private bool SimSystemState = false;

        // Hacks

        private GeoLocation lastUserPosition = null;
        private double estimatedCruiseSpeed = 0.0;

        // Formular-Zustand

        private System.Drawing.Point _Offset;
        private Image lastLedImage;
        private bool timeValueChanged = false;
        private AircraftPosition currentPos;
        private bool userFrozen = false;
        private altitudeStruct initialAlt;
        private altitudeStruct currentAlt;

        // Timer & Timeouts, allgemein

        private Timer connectionTimer = null;
        /// <summary>
        /// Writes targetPosition to the simulator every 100 ms while it runs.
        /// </summary>
        public Timer movementTimer = null;
        private Timer limiterTimer;
        /// <summary>
        /// Keeps the per-frame movement data request from being issued more than once; set in
        /// KeypressCheck.
        /// </summary>
        private bool movementCycleRunning = false;
        private DateTime movementCycleTimeout;
        private uint jumpingObjectId = 0;
        private bool jumpingUp = true;
        /// <summary>
        /// Failed connection attempts; cleared by buttonLoad_Click and reported to the user once it
        /// exceeds 60.
        /// </summary>
        private int errorTimeout = 0;
        /// <summary>
        /// minimizeTimer ticks since the last user activity.
        /// </summary>
        private int minimizeTimeout = 0;
        /// <summary>
        /// shutdownTimer ticks so far; reset to 0 when a connection opens.
        /// </summary>
        private int shutdownTimeout = 0;

        // Restore-Daten

        setCombustionStruct restoreCombustion = new setCombustionStruct();
        setElevatorStruct restoreElevator = new setElevatorStruct();

        private bool CombustionRestored = false;
        private bool RestoreElevator = false;

        // Steuerelemente

        private IContainer components = null;
        private ResizeIconButton buttonSendFltNum;
        private TextBox tbFlightNumber;
        private CheckBox cbFlightNumber;
        private CheckBox cbFlightPlan;
        private ResizeIconButton buttonFlightPlan;
        private OpenFileDialog openFileDialog1;
        private ResizeIconButton buttonClose;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private ResizeIconButton buttonDatabase;
        private ResizeIconButton buttonLoad;
        private GroupBox groupBox3;
        private ResizeIconButton buttonSave;
        private ResizeIconButton buttonWarp;
        private ResizeIconButton buttonEnter;
        private ComboBox comboBoxPlaneModels;
        private GroupBox groupBox4;
        private GroupBox groupBox5;
        private ResizeIconButton buttonGoogleEarth;
        private ResizeIconButton buttonSettings;
        private Panel pnlTop;
        private PictureBox pictureBox1;
        private Panel pnlMain;
        private Label lblTop;
        private Label lblClose;
        private PictureBox pbAutostart;
        private Label label1;
        private PictureBox pbAutosave;
        private PictureBox pbAutowarp;
        private Label label3;
        private Label label2;
        private Label label4;
        private PictureBox pbAutoMinimize;
        private Label lbMinimize;
        private ResizeIconButton bLeave;
        private ResizeIconButton buttonFlyThis;
        private GroupBox groupBox6;
        private RadioButton rbLocal;
        private RadioButton rbZulu;
        private CheckBox cbChangeTime;
        private DateTimePicker dtpTime;
        private ResizeIconButton ibLogBook;
        private PictureBox pbRec;
        private CheckBox cbActivateTM;
        private ResizeIconButton ibTimeMachine;
        private DateTimePicker dtpDate;
        private CheckBox cbCurrentPos;
        private ResizeIconButton ibDestinations;
        private ResizeIconButton iBGeLiveView;
        private Label lbMoveOwnAc;
        private PictureBox pbMoveOwnAc;
        private ResizeIconButton ibCargo;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Private, so the form can only be created through Instance.
        /// </summary>
        private MainDialog()
        {
            this.InitializeComponent();

            this.myToolTip = new ToolTip();

            myKmlHandler = new KmlHandler();

            lblTop.Text = "Where are my aircraft? DEMO (" + Definitions.Instance.version + Definitions.configDirSuffix + ") " + "\x00A9" + " PRINEFEN Inc.";

            // Formular-Ladefunktionen

            limiterTimer = new Timer();
            // 1,200,000 ms is 20 minutes; the first tick calls ShutDown, so a session ends after
            // that runtime.
            limiterTimer.Interval = 1200000;
            limiterTimer.Tick += limiterTimer_Tick;
            limiterTimer.Start();

            this.ReloadPositionCombobox();
            cbFlightNumber.Checked = true;
            cbFlightPlan.Checked = false;
            tbFlightNumber.Enabled = true;
            cbActivateTM.Checked = profile.TimeMachine;
            cbChangeTime.Checked = profile.ChangeTime;

            // With date and time changing on, both pickers start at the current local time and
            // zulu mode is turned off; timeValueChanged is cleared after the assignments so these
            // initial values do not count as user edits.
            if (profile.ChangeTime)
            {
                profile.ZuluTime = false;
                dtpDate.Value = DateTime.Now;
                dtpTime.Value = DateTime.Now;
                timeValueChanged = false;
                dtpTime.Enabled = true;
                dtpDate.Enabled = true;
            }
            else
            {
                dtpTime.Enabled = false;
                dtpDate.Enabled = false;
            }


            // Screenshot-Steuerung
            jgpEncoder = GetImgEncoder(ImageFormat.Jpeg);
            // Set the quality level for this image.
            myEncoder = System.Drawing.Imaging.Encoder.Quality;

            // Create an EncoderParameters object.
            // An EncoderParameters object has an array of EncoderParameter
            // objects. In this case, there is only one
            // EncoderParameter object in the array.
            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 100L);
            // A single quality parameter of 100, the top of the JPEG quality scale, prepared once
            // for JPEG screenshots.
            myEncoderParameters.Param[0] = myEncoderParameter;

            // Before any connection Load is enabled and Database disabled; connectionTimer_Tick
            // swaps this once SimConnect opens.
            setButtons(true, false);
            setLookAtButton(false);

            comboBoxPlaneModels.KeyPress += comboBoxPlaneModels_KeyPress;
            comboBoxPlaneModels.MouseEnter += comboBoxPlaneModels_MouseEnter;
            comboBoxPlaneModels.MouseDown += comboBoxPlaneModels_MouseDown;

            // Load restores the window position and starts the keyboard hook; FormClosing runs the
            // two-phase close.
            Load += FormLoading;
            FormClosing += LocalFormClosing;
            this.MouseClick += MainDialog_MouseClick;
            this.Resize += MainDialog_Resize;

            // Timer

            connectionTimer = new Timer();
            // Ticks once per second; each tick tries to open SimConnect until it succeeds or too
            // many attempts fail.
            connectionTimer.Tick += connectionTimer_Tick;
            connectionTimer.Interval = 1000;
            movementTimer = new Timer();
            movementTimer.Tick += movementTimer_Tick;
            movementTimer.Interval = 100;

            slewReleaseTimer.Tick += SlewReleaseTimer_Tick;
            slewReleaseTimer.Interval = 20000;

            minimizeTimer.Tick += minimizeTimer_Tick;
            minimizeTimer.Interval += 1000;
            minimizeTimeout = 0;
            // The countdown only starts when auto-minimize is enabled; minimizeTimer_Tick stops it
            // again once the setting is off.
            if (profile.Autominimize) minimizeTimer.Start();

            shutdownTimer.Tick += shutdownTimer_Tick;
            shutdownTimer.Interval += 1000;

            keypressTimer.Tick += KeypressTimer_Tick;
            keypressTimer.Interval += 100;

            // Defaults

            setWarpButton(false);
            setSaveButton(false);
            setSendFltNumButton(false);
            setWantToFlyButton(true);
            setLookAtButton(false);
            setDestinationsButton(false);
            setInventoryButton(false);
            setGeLiveButton(false);

            pbAutostart.Enabled = false;

            // Pressing, dragging and releasing on the top panel or on its label go through the
            // same three handlers.
            pnlTop.MouseDown += MainDialog_MouseDown;
            pnlTop.MouseMove += MainDialog_MouseMove;
            pnlTop.MouseUp += MainDialog_MouseUp;
            lblTop.MouseDown += MainDialog_MouseDown;
            lblTop.MouseMove += MainDialog_MouseMove;
            lblTop.MouseUp += MainDialog_MouseUp;

            ibLogBook.MouseEnter += ibLogBook_MouseEnter;
            ibLogBook.MouseLeave += ibLogBook_MouseLeave;

            rbLocal.Checked = !profile.ZuluTime;
            rbZulu.Checked = profile.ZuluTime;

            // Each of the three flags is inverted right before its click handler runs with null
            // arguments, the same path a user click takes, so the handler starts from the inverted
            // value.
            profile.Autominimize = !profile.Autominimize;
            pbAutoMinimize_Click(null, null);
            profile.Autowarp = !profile.Autowarp;
            pbAutowarp_Click(null, null);
            profile.Autosave = !profile.Autosave;
            pbAutosave_Click(null, null);

            pbMoveOwnAc.Visible = false;
            lbMoveOwnAc.Visible = false;

            // Default restore values: 100 for each of the four combustion fields.
            restoreCombustion.combustion_1 = 100;
            restoreCombustion.combustion_2 = 100;
            restoreCombustion.combustion_3 = 100;
            restoreCombustion.combustion_4 = 100;
        }

        #endregion

        #region TimerFunktionen

        /// <summary>
        /// Fires once the 20-minute limiter elapses and ends the application through the normal
        /// ShutDown path.
        /// </summary>
        private void limiterTimer_Tick(object sender, EventArgs e)
        {
            ShutDown();
        }

        /// <summary>
        /// Turns queued hook events into the activeKeys set, then acts on whatever is held; running
        /// on the timer keeps list changes and simulator calls on the UI thread.
        /// </summary>
        void KeypressTimer_Tick(object sender, EventArgs e)
        {
            while (this.keyQueue.TryDequeue(out KeyArgs keyArgs))
            {
                // Key-down only adds a code that is absent, so auto-repeat of a held key keeps a
                // single entry.
                if (keyArgs.type == KeyboardMessages.WM_KEYDOWN)
                {
                    if (!this.activeKeys.Contains(keyArgs.key))
                        this.activeKeys.Add(keyArgs.key);
                }
                else
                {
                    if (this.activeKeys.Contains(keyArgs.key))
                    {
                        this.activeKeys.Remove(keyArgs.key);

                        // Releasing a tracked key stops movement and resets the step size, unless
                        // a write is still pending; in that case the timer stays running and sends
                        // it on its next tick.
                        if (movementTimer.Enabled && !movementInProgress)
                        {
                            movementTimer.Stop();
                            stepSize = 1;
                        }
                    }
                }
            }

            // While any key is held, each tick re-evaluates the combinations, so a held key keeps
            // producing moves.
            if (this.activeKeys.Count > 0)
            {
                this.KeypressCheck();
            }
        }

        /// <summary>
        /// Returns true only when every given key is held; key1 is always checked, while key2 and
        /// key3 are skipped when left as Keys.None. Example: (LControlKey, LShiftKey, Left) is true
        /// only when all three codes are in activeKeys.
        /// </summary>
        public bool AreKeysActive(Keys key1, Keys key2 = Keys.None, Keys key3 = Keys.None)
        {

            // Prüft, ob alle übergebenen gewünschten Tasten in der Liste der gedrückten Tasten sind

            if (!this.activeKeys.Contains((uint)key1))
                return false;

            if (key2 != Keys.None && !this.activeKeys.Contains((uint)key2))
                return false;

            if (key3 != Keys.None && !this.activeKeys.Contains((uint)key3))
                return false;

            return true;

        }

        /// <summary>
        /// Maps Left Ctrl plus Left Shift with an arrow key, Page Up or Home to distances of
        /// stepSize and passes them to HandleAircraftPosition. Example: with stepSize 1 and
        /// Ctrl+Shift+Up held, relativeForward is 1 and the other four values are 0.
        /// </summary>
        private void KeypressCheck()
        {

            double relativeLeft = 0;
            double relativeRight = 0;
            double relativeForward = 0;
            double relativeBackward = 0;
            double relativeAltitude = 0;
            bool controlsActive = false;

            // --- Hot-Keys für das Flugzeug (relative Steuerung) ---

            if (this.AreKeysActive(Keys.LControlKey, Keys.LShiftKey, Keys.Left))
            {
                relativeLeft = this.stepSize;
                controlsActive = true;
            }
            if (this.AreKeysActive(Keys.LControlKey, Keys.LShiftKey, Keys.Right))
            {
                relativeRight = this.stepSize;
                controlsActive = true;
            }
            if (this.AreKeysActive(Keys.LControlKey, Keys.LShiftKey, Keys.Up))
            {
                relativeForward = this.stepSize;
                controlsActive = true;
            }
            if (this.AreKeysActive(Keys.LControlKey, Keys.LShiftKey, Keys.Down))
            {
                relativeBackward = this.stepSize;
                controlsActive = true;
            }
            if (this.AreKeysActive(Keys.LControlKey, Keys.LShiftKey, Keys.Prior))
            {
                relativeAltitude = this.stepSize;
                controlsActive = true;
            }
            // Home lowers the altitude; if Page Up and Home are both held, this later branch wins
            // and the altitude value is -stepSize.
            if (this.AreKeysActive(Keys.LControlKey, Keys.LShiftKey, Keys.Home))
            {
                relativeAltitude = -1 * this.stepSize;
                controlsActive = true;
            }

            // Nothing is sent when none of the six combinations is held.
            if (controlsActive)
            {
                // The per-visual-frame position request for the user aircraft is issued only once
                // per cycle, while movementCycleTimeout is refreshed on every call.
                if (!movementCycleRunning)
                {
                    movementCycleRunning = true;
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.MOVEMENT_DATA_LOOP,
                        DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                        SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                }
                movementCycleTimeout = DateTime.Now;
                this.HandleAircraftPosition(relativeLeft, relativeRight, relativeForward, relativeBackward, relativeAltitude);
            }
        }

        private void SlewReleaseTimer_Tick(object sender, EventArgs e)
        {
            slewReleaseTimer.Stop();
            // Without a connection the tick only stops the timer.
            if (simconnect != null)
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.SLEW_OFF, 1, NOTIFICATION_GROUPS.GROUP1, SIMCONNECT_EVENT_FLAG.DEFAULT);
        }

        private void ibLogBook_MouseLeave(object sender, EventArgs e)
        {
            pbRec.BackColor = Color.Gainsboro;
        }

        private void ibLogBook_MouseEnter(object sender, EventArgs e)
        {
            pbRec.BackColor = Color.Silver;
        }

        /// <summary>
        /// A right-click opens the shared SelectPosition dialog, told that it was opened from this
        /// window.
        /// </summary>
        private void comboBoxPlaneModels_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                SelectPosition selectDialog = SelectPosition.Instance;
                selectDialog.Initialize(SelectPosition.ORIGIN.MainDialog);
                selectDialog.StartPosition = FormStartPosition.CenterParent;
                selectDialog.Show();
            }
        }

        /// <summary>
        /// Searches the combo items in order and selects the first one whose guid matches; without
        /// a match the current selection stays.
        /// </summary>
        public void SelectAircraft(string guid)
        {
            foreach (ComboItem item in comboBoxPlaneModels.Items)
            {
                if (item.guid.Equals(guid))
                {
                    comboBoxPlaneModels.SelectedItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// Suppresses every key press, so the control receives no typed input.
        /// </summary>
        private void nudSuppressKey(object sender, KeyEventArgs e)
        {
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Raises the combo box to the top of its group box's z-order when the pointer enters, so
        /// sibling controls do not cover it.
        /// </summary>
        void comboBoxPlaneModels_MouseEnter(object sender, EventArgs e)
        {
            groupBox5.Controls[comboBoxPlaneModels.Name].BringToFront();
        }

        /// <summary>
        /// Only a return to the Normal state resets the countdown; minimizing or maximizing does
        /// not.
        /// </summary>
        private void MainDialog_Resize(object sender, EventArgs e)
        {
            // Reset
            if (WindowState == FormWindowState.Normal)
            {
                minimizeTimeout = 0;
            }
        }

        /// <summary>
        /// A click on the form counts as activity and restarts the auto-minimize countdown.
        /// </summary>
        private void MainDialog_MouseClick(object sender, MouseEventArgs e)
        {
            minimizeTimeout = 0;
        }

        /// <summary>
        /// Example: with auto-minimize on, minimizeTimeout rises by one per tick; on the 31st tick
        /// it exceeds 30, is reset to 0 and the window is minimized, while the timer keeps running.
        /// </summary>
        void minimizeTimer_Tick(object sender, EventArgs e)
        {
            // Turning the setting off makes the timer stop itself on its next tick.
            if (!profile.Autominimize)
            {
                minimizeTimeout = 0;
                minimizeTimer.Stop();
            }
            else
            {
                minimizeTimeout++;
                if (minimizeTimeout > 30)
                {
                    minimizeTimeout = 0;
                    WindowState = FormWindowState.Minimized;
                }
            }
        }

        void shutdownTimer_Tick(object sender, EventArgs e)
        {

            // After the eleventh tick the count exceeds 10, and the timer stops and calls
            // ShutDown.
            shutdownTimeout++;
            if (shutdownTimeout > 10)
            {
                shutdownTimer.Stop();
                ShutDown();
            }
            else
            {
                if (shutdownTimeout == 0)
                {
                    shutdownTimer.Stop();
                }
            }
        }

        #endregion

        #region FormMessages

        /// <summary>
        /// Creates the form on first access; there is no locking around the null check.
        /// </summary>
        public static MainDialog Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainDialog();
                }
                return MainDialog.instance;
            }
        }

        private void FormLoading(object sender, EventArgs e)
        {
            // The stored location is applied only when the form is not starting minimized.
            if (!(this.WindowState == FormWindowState.Minimized))
            {
                this.Location = Settings.Default.WindowLocation;
            }

            this.CheckUserAccountName();

            // The hook is started before the handler is attached; key actions arriving in between
            // do not reach this form.
            KeyboardHook.Start();
            KeyboardHook.OnKeyAction += KeyboardHook_OnKeyAction;
        }

        /// <summary>
        /// Only enqueues; KeypressTimer_Tick does the processing. Events are dropped unless
        /// movement controls are active or an object is locked.
        /// </summary>
        private void KeyboardHook_OnKeyAction(KeyArgs _args)
        {
            if (movementControlsActive || this.lockedObject != null)
                this.keyQueue.Enqueue(_args);
        }

        private void LocalFormClosing(object sender, FormClosingEventArgs e)
        {
            // First phase: the close is cancelled and the user decides in the quit dialog.
            if (!ShutMeDown)
            {
                e.Cancel = true;

                if (myDBE != null)
                    myDBE.Close();

                QuitDialog exitDialog = new QuitDialog();
                exitDialog.StartPosition = FormStartPosition.CenterParent;
                // Dims the form to half opacity while the modal quit dialog is open; DontShutDown
                // restores full opacity.
                this.Opacity = 0.50;
                exitDialog.ShowDialog(this);
            }
            else
            {
                KeyboardHook.Stop();

                // Autogespeicherte Daten am Dateisystem nachschlagen: alles außer den letzten 2 FLTs löschen (+ weitere potentiell damit verbundene Dateien)
                DirectoryInfo di = new DirectoryInfo(profile.simDocumentsPath);
                try
                {
                    // Lists the autosave flight files and sorts them by name in ascending order;
                    // exceptions are swallowed so that closing always continues.
                    FileInfo[] tbd = di.GetFiles("WAMA_Autosave_*.flt");
                    var sorted = from f in tbd
                                 orderby f.Name
                                 select f;
                    tbd = sorted.ToArray();
                    // Example: with five autosave files the loop runs for i = 0, 1, 2, deleting
                    // the first three by name and keeping the last two; with two or fewer nothing
                    // is deleted.
                    for (int i = 0; i < tbd.Length - 2; i++)
                    {
                        // Dropping the last four characters removes ".flt", which gives the names
                        // of the companion .fssave and .wx files.
                        string checkme = tbd[i].FullName.Substring(0, tbd[i].FullName.Length - 4) + ".fssave";
                        if (File.Exists(checkme)) File.Delete(checkme);
                        checkme = tbd[i].FullName.Substring(0, tbd[i].FullName.Length - 4) + ".wx";
                        if (File.Exists(checkme)) File.Delete(checkme);
                        tbd[i].Delete();
                    }
                }
                catch
                {
                }

                // The position is saved only when the window is not minimized, so the stored value
                // is never that of a minimized window.
                if (!(this.WindowState == FormWindowState.Minimized))
                {
                    Settings.Default.WindowLocation = this.Location;
                    Settings.Default.Save();
                }

            }
        }

        /// <summary>
        /// Undoes the dimming from LocalFormClosing; the close itself was already cancelled there.
        /// </summary>
        public void DontShutDown()
        {
            this.Opacity = 1;
        }

        /// <summary>
        /// Timers stop first so no tick touches the connection or key state during teardown; the
        /// logbook is saved while the connection still exists.
        /// </summary>
        public void ShutDown()
        {

            keypressTimer.Stop();
            connectionTimer.Stop();
            minimizeTimer.Stop();
            movementTimer.Stop();

            ForceLogbookSave();
            if (simconnect != null)
            {
                this.closeConnection();
            }

            // The profile and position database are written before the database is closed.
            profile.WriteXML();
            profile.WritePositionDatabase(true);
            profile.CloseDatabase();

            // The singleton is cleared and the flag set before Close, so LocalFormClosing takes
            // the cleanup branch instead of cancelling again.
            instance = null;
            ShutMeDown = true;

            Close();
        }

        /// <summary>
        /// On .NET Framework this attribute lets the catch below also receive corrupted-state
        /// exceptions such as access violations.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void DefWndProc(ref Message m)
        {
            try
            {
                // Listen for operating system messages.
                if (m.Msg == WM_USER_SIMCONNECT)
                {
                    if (this.simconnect != null)
                    {
                        // ReceiveMessage dispatches pending simulator messages to the registered
                        // handlers on this thread.
                        this.simconnect.ReceiveMessage();
                    }
                }
                else
                {
                    base.DefWndProc(ref m);
                }
            }
            catch
            {
                // Any exception, including one thrown from a handler, becomes a synthetic CRASHED
                // event.
                FakeEvent(EVENTS.CRASHED);
            }
        }

        /// <summary>
        /// Builds an event record with only uEventID set and passes it to the normal event handler
        /// with a null sender, so that handler must not depend on either.
        /// </summary>
        private void FakeEvent(EVENTS ev)
        {
            SIMCONNECT_RECV_EVENT fakeEvent = new SIMCONNECT_RECV_EVENT()
            {
                uEventID = (uint)ev
            };
            this.simconnect_OnRecvEvent(null, fakeEvent);
        }

        #endregion

        #region REALFUNCTION

        private void buttonSendFltNum_Click(object sender, EventArgs e)
        {
            if (simconnect != null)
            {
                // Both parts are optional and independent; nothing is sent without a connection.
                if (cbFlightNumber.Checked && tbFlightNumber.Text != null && tbFlightNumber.Text.Length > 0)
                {
                    // The trailing null character terminates the string for the simulator's string
                    // field.
                    flightNumber.stringValue = tbFlightNumber.Text + "\0";
                    simconnect.SetDataOnSimObject(DEFINITIONS.FLIGHT_NUMBER, SimConnect.SIMCONNECT_OBJECT_ID_USER, 0, flightNumber);
                }

                // The path comes from buttonFlightPlan_Click; an empty path skips the plan load.
                if (cbFlightPlan.Checked && flightPlanPath != null && flightPlanPath.Length > 0)
                {
                    this.LoadFlightPlan(this.flightPlanPath);
                }
            }
        }

        /// <summary>
        /// Does nothing when not connected; the path is stored in the filename struct and its value
        /// is passed to FlightPlanLoad.
        /// </summary>
        public void LoadFlightPlan(string filePath)
        {
            if (simconnect == null) return;
            this.filename.stringValue = filePath;
            simconnect.FlightPlanLoad(this.filename.stringValue);
        }

        /// <summary>
        /// Sends the pending target either to the user aircraft or, when the locked object has
        /// shift set, to that object.
        /// </summary>
        private void movementTimer_Tick(object sender, EventArgs e)
        {
            if (lockedObject == null || !lockedObject.shift)
            {
                simconnect.SetDataOnSimObject(DEFINITIONS.MOVE_STRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, 0, targetPosition);
            }
            else
            {
                // The locked object's local location is updated before sending, so the in-app copy
                // matches what the simulator receives.
                lockedObject.location.Latitude = targetPosition.latitude;
                lockedObject.location.Longitude = targetPosition.longitude;
                lockedObject.location.Heading = targetPosition.heading;
                simconnect.SetDataOnSimObject(DEFINITIONS.MOVE_STRUCT, lockedObject.objectId, 0, targetPosition);
            }
            // Clears the pending flag; the timer keeps running until KeypressTimer_Tick stops it.
            this.movementInProgress = false;
        }

        private void connectionTimer_Tick(object sender, EventArgs e)
        {
            if (simconnect == null)
            {
                try
                {
                    // State flags are reset before each attempt so nothing carries over from a
                    // previous connection.
                    SimulationRunning = false;
                    ViewReady = false;
                    SimSystemState = false;

                    // the constructor is similar to SimConnect_Open in the native API
                    // https://www.prepar3d.com/SDKv5/sdk/references/programming_apis/simconnect/simconnect_api_reference.html#SimConnect_Open
                    simconnect = new SimConnect("WhereAreMyAircraft", this.Handle, WM_USER_SIMCONNECT, null, 0);

                    // After a successful open, Load is disabled and Database enabled.
                    setButtons(false, true);

                    initDataRequest();
                    userWarped = false;
                    userPosition = null;

                    // Asks for the user aircraft position once per simulator second under
                    // INITIALIZE_LOOP.
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.INITIALIZE_LOOP, DEFINITIONS.AC_POSITIONSTRUCT,
                        SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);

                    // Connected: retries stop, the shutdown countdown is cleared and key
                    // processing starts.
                    connectionTimer.Stop();
                    shutdownTimeout = 0;
                    keypressTimer.Start();
                    Cursor.Current = Cursors.Default;
                }
                catch
                {
                    // The constructor throws while the simulator cannot be reached; each such
                    // failure counts.
                    errorTimeout++;
                }
            }

            // Example: after the 61st failed attempt, about a minute after Load was clicked,
            // retries stop, the error is shown and the Load button is enabled again.
            if (errorTimeout > 60)
            {
                Cursor.Current = Cursors.Default;
                connectionTimer.Stop();
                MessageBox.Show("Unable to connect to simulator!" + Environment.NewLine + "Please try again!", "WhereAreMyAircraft", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                this.closeConnection();
                this.setButtons(true, false);
            }
        }

        /// <summary>
        /// Enables the text box together with its checkbox and re-runs the text-changed handler
        /// with null arguments to refresh the state that depends on both.
        /// </summary>
        private void cbFlightNumber_CheckedChanged(object sender, EventArgs e)
        {
            tbFlightNumber.Enabled = cbFlightNumber.Checked;
            tbFlightNumber_TextChanged(null, null);
        }

        private void cbFlightPlan_CheckedChanged(object sender, EventArgs e)
        {
            tbFlightNumber_TextChanged(null, null);
        }

        private void buttonFlightPlan_Click(object sender, EventArgs e)
        {
            // Stops the auto-minimize countdown so the window is not minimized while the file
            // dialog is open; it runs again however the dialog ends.
            minimizeTimer.Stop();
            this.openFileDialog1.InitialDirectory = profile.simDocumentsPath;
            this.openFileDialog1.FileName = "";
            this.openFileDialog1.Filter = "Flightplan files (*.pln)|*.pln";
            this.openFileDialog1.FilterIndex = 2;
            this.openFileDialog1.RestoreDirectory = true;

            // Cancelling keeps the previous plan path; FullName stores an absolute path.
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FileInfo f = new FileInfo(openFileDialog1.FileName);
                this.flightPlanPath = f.FullName;
            }
            minimizeTimer.Start();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Resets the counters, starts the retry timer and runs one tick right away, so the first
        /// attempt does not wait a second.
        /// </summary>
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            minimizeTimeout = 0;
            Cursor.Current = Cursors.WaitCursor;
            buttonLoad.Enabled = false;
            errorTimeout = 0;
            connectionTimer.Start();
            connectionTimer_Tick(null, null);
        }

        /// <summary>
        /// Also counts as activity and restarts the auto-minimize countdown.
        /// </summary>
        private void setButtons(bool bLoad, bool bDatabase)
        {
            minimizeTimeout = 0;

            buttonLoad.Enabled = bLoad;
            buttonDatabase.Enabled = bDatabase;

        }

        private void setWarpButton(bool bEnable)
        {
            // Returns early when the button already has the requested state.
            if (buttonWarp.Enabled == bEnable) return;
            buttonWarp.Enabled = bEnable;

        }

        private void setDestinationsButton(bool bEnable)
        {
            if (ibDestinations.Enabled == bEnable) return;
            ibDestinations.Enabled = bEnable;

        }

        private void setInventoryButton(bool bEnable)
        {
            if (ibCargo.Enabled == bEnable) return;
            ibCargo.Enabled = bEnable;
        }

        private void setGeLiveButton(bool bEnable)
        {
            if (iBGeLiveView.Enabled == bEnable) return;
            iBGeLiveView.Enabled = bEnable;
        }

        private void setSaveButton(bool bEnable)
        {
            // bLeave is recomputed only when the save button's state changes, and is enabled only
            // together with saving and a configured default vehicle.
            if (buttonSave.Enabled == bEnable) return;
            buttonSave.Enabled = bEnable;
            bLeave.Enabled = (bEnable && profile.database.defaultVehicle != null);
        }

        private void setWantToFlyButton(bool bEnable)
        {
            this.buttonFlyThis.Enabled = true; // Umgeprogrammiert: jetzt ohne Ort-werden-ausgewählt Bedingung
            this.tbFlightNumber_TextChanged(null, null); // Einmal aufrufen, um den "Abschicken"-Button risikofrei anlegen zu können
        }

        #endregion
    }
}
