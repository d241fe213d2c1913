/*
 * Keeps the application's process-wide state behind a lazily created singleton: folder and file
 * paths, the user settings, an XML database of parked aircraft positions, favourites and scenery
 * scenes, and one shared SQLite connection used by the logbook and gate/airport handlers. The
 * private constructor works in a fixed order: it reads the settings XML, creates the document
 * folders, prunes old autosaves, copies bundled icons, opens or seeds the SQLite file, and finally
 * loads the position XML, which needs the gate handler when airports must be filled in. Most
 * properties forward to the Parameters object that WriteXML saves. Most scene and scenery edits
 * end in WritePositionDatabase, which rewrites the whole XML file and regenerates the KML export;
 * position and favourite edits do not save by themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WhereAreMyAircraft.Logbook;
using WhereAreMyAircraft.KML;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using System.Security.Principal;
using Microsoft.Win32;
using System.Globalization;
using WhereAreMyAircraft.Database;
using System.Data.SQLite;
using System.Data.Common;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Reached through Instance only, since the constructor is private; the fields are public, so
    /// callers can read the paths, the handlers and the in-memory position database directly.
    /// </summary>
    public class Definitions
    {
        /// <summary>
        /// ReadXML compares this against the configVersion stored in the settings file; an older
        /// file has two layout sizes reset and is stamped with this value, which is kept once
        /// WriteXML runs again.
        /// </summary>
        public static double ConfigVersion = 1.091;

        public static bool creationLog = false; // enable for debugging
        public static bool TrackStartup = true;

        /// <summary>
        /// configDirSuffix is part of both the local config folder name and the documents folder
        /// name; flightPlanSuffix is tried by ReadPositionDatabase when a stored flightFile path
        /// has no file on disk.
        /// </summary>
        public static String simName = "P3D";
        public static String configDirSuffix = "_P3D_V5";
        public static String flightPlanSuffix = ".fxml";

        public static String PROCNAME = "prepar3d";
        public static String APPNAME = "Prepar3D.exe";
        /// <summary>
        /// GetAppPath reads APPREGKEY under this registry path to find the install folder, then
        /// joins APPNAME onto it.
        /// </summary>
        public static String APPREGPATH = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Lockheed Martin\\Prepar3D v5";
        public static String APPREGKEY = "SetupPath";
        public static String APPLICATION_EXTENSION = "Executable | *.exe";

        /// <summary>
        /// A folder name under the user's Pictures folder; the constructor turns it into
        /// screenshotsDir.
        /// </summary>
        public static String screenshotPath = "Prepar3D v5 Files";

        public static uint createId = 9999999;

        public static String[] GoogleEarthPins = { "http://maps.google.com/mapfiles/kml/shapes/airports.png", "http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png", "wamaicon.png" };
        public static String GoogleEarthDeparture = "wamadepart.png";
        public static String GoogleEarthArrival = "wamaarrive.png";
        public static String GoogleEarthCrash = "wamacrash.png";

        /// <summary>
        /// Backing field for Instance; it stays null until the first access creates the object.
        /// </summary>
        private static Definitions instance;
        /// <summary>
        /// All persisted user settings. The constructor fills it with defaults, ReadXML may replace
        /// it with the deserialized file, and the forwarding properties below read and write it.
        /// </summary>
        public Parameters appParams;

        public static double gInFtPerSec = 29.52756;

        public static char CsvChar = ';';

        public string version;
        public static int NetworkTimeout = 60;

        /// <summary>
        /// After the constructor runs, configPath ends with a directory separator.
        /// </summary>
        public string configPath, configFile;

        public DirectoryInfo screenshotsDir;

        /// <summary>
        /// Set by the constructor. icaoFile is a bare file name, so ReadXML resolves it against the
        /// current working directory and not against a user folder.
        /// </summary>
        public String positionFile, dataBaseFile, kmzFile, icaoFile, tempKmzFile, iconsFolder, modelsFolder; // WIMA_Position_DB.xml
        public String logFileName;

        /// <summary>
        /// wamaDocumentsPath ends with a separator, which lets logFileName be built by plain string
        /// concatenation.
        /// </summary>
        public String wamaDocumentsPath, recordingDocumentsPath, screenshotsDocumentsPath, documentsPath, simDocumentsPath;

        /// <summary>
        /// Not part of appParams, so it is not saved with the settings and starts at this value on
        /// every launch.
        /// </summary>
        public double qnh = 1013.0;

        /// <summary>
        /// A fixed en-US culture keeps formatted numbers, as in GetLatStr, using a period as
        /// decimal separator whatever the system locale is.
        /// </summary>
        public CultureInfo culture;
        public NumberFormatInfo numberFormat;

        /// <summary>
        /// Consistent with the metric values below: 1852 / 0.3048 ≈ 6076.12.
        /// </summary>
        public static double NmInFeet = 6076.12;
        public static double NmInMeters = 1852;

        public static double FeetInMeters = 0.3048;
        /// <summary>
        /// Evaluates to about 3.28084.
        /// </summary>
        public static double MetersInFeet = 1 / FeetInMeters;

        /// <summary>
        /// The two speed factors are reciprocals: 1.6878092 × 0.592484 ≈ 1.0000.
        /// </summary>
        public static double FeetPerSecondInKnots = 0.592484;
        public static double KnotsInFeetPerSecond = 1.6878092;

        public String aiFlightplanFile, defaultPath;

        public AircraftPositionDatabase database;
        public IcaoAssignmentDatabase icaoDB;
        /// <summary>
        /// One SQLite connection opened by OpenDataBase; both handlers below receive this same
        /// object, and CloseDatabase closes it.
        /// </summary>
        private SQLiteConnection m_dbConnection;
        public GateInformationDbHandler gateinfo;
        public LogbookDbHandler logBook;

        /// <summary>
        /// True only when the constructor has just copied the default SQLite file;
        /// ReadPositionDatabase then looks up an airport for every stored position that lacks one.
        /// </summary>
        public bool updateAirports;

        private Definitions()
        {
            // Builds "Major.MM bBB" from the entry assembly version, for example 2.5.17 gives
            // "2.05 b17"; a build of 100 or more keeps its last three digits through make2Digits.
            version = Assembly.GetEntryAssembly().GetName().Version.Major.ToString() + "." + make2Digits(Assembly.GetEntryAssembly().GetName().Version.Minor) + " b" + make2Digits(Assembly.GetEntryAssembly().GetName().Version.Build);

            // These defaults stay in use when ReadXML finds no settings file or fails to parse it.
            appParams = new Parameters();

            culture = new CultureInfo("en-US");
            numberFormat = culture.NumberFormat;

            // The settings folder lives under the local application data folder, with
            // configDirSuffix keeping it apart from other builds.
            configPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "MELBETRA_SI" + Path.DirectorySeparatorChar + "WhereAreMyAircraft" + configDirSuffix;

            // DELETE older versions stuff
            if (!Directory.Exists(configPath))
            {
                Directory.CreateDirectory(configPath);
            }
            else
            {
                // On every start the existing config folder is swept of .pln and .hdf files; a
                // file that cannot be deleted is skipped and the loop goes on.
                DirectoryInfo info = new DirectoryInfo(configPath);
                foreach (FileInfo fi in info.GetFiles("*.pln"))
                {
                    try { fi.Delete(); }
                    catch (Exception) { }
                }
                foreach (FileInfo fi in info.GetFiles("*.hdf"))
                {
                    try { fi.Delete(); }
                    catch (Exception) { }
                }
            }
            configPath = configPath + Path.DirectorySeparatorChar;
            // The settings file path depends on configPath, so it must be set before ReadXML
            // below.
            configFile = configPath + Path.DirectorySeparatorChar + "WhereAreMyAircraft_DefaultProfile.xml";

            icaoFile = "WhereAreMyAircraft_ICAO_DB.XML";

            // ReadXML needs configFile and runs before anything reads appParams; it also loads the
            // ICAO lookup table used by GetAirportNameForIcao.
            ReadXML();

            screenshotsDir = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), screenshotPath));

            // A per-user documents folder is created when missing; Recordings and Screenshots
            // subfolders follow.
            wamaDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "WhereAreMyAircraft" + configDirSuffix + " Files";
            if (!Directory.Exists(wamaDocumentsPath))
            {
                Directory.CreateDirectory(wamaDocumentsPath);
            }

            wamaDocumentsPath = wamaDocumentsPath + Path.DirectorySeparatorChar;
            recordingDocumentsPath = Path.Combine(wamaDocumentsPath, "Recordings");
            if (!Directory.Exists(recordingDocumentsPath))
            {
                Directory.CreateDirectory(recordingDocumentsPath);
            }

            screenshotsDocumentsPath = Path.Combine(wamaDocumentsPath, "Screenshots");
            if (!Directory.Exists(screenshotsDocumentsPath))
            {
                Directory.CreateDirectory(screenshotsDocumentsPath);
            }

            // The log name carries the launch time as year followed by two-digit month, day, hour,
            // minute and second, so each launch writes to its own log file unless two start within
            // the same second.
            logFileName = wamaDocumentsPath + "WhereAreMyAircraft_log_" + DateTime.Now.Year.ToString() + make2Digits(DateTime.Now.Month) +
                make2Digits(DateTime.Now.Day) + make2Digits(DateTime.Now.Hour) + make2Digits(DateTime.Now.Minute) + make2Digits(DateTime.Now.Second) + ".txt";

            documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The simulator's own documents folder; the autosave cleanup below and
            // ImportSavedFlightsIntoDatabase read from it.
            simDocumentsPath = Path.Combine(documentsPath, "Prepar3D V5 Files");

             // Autosave pruning: only the two most recently written WAMA_Autosave files are kept.
             // Any exception, such as a missing folder making GetFiles throw, ends the cleanup
             // silently.
             DirectoryInfo simDocsInfo = new DirectoryInfo(simDocumentsPath);
             try
             {
                 List<FileInfo> files = new List<FileInfo>();
                 files.AddRange(simDocsInfo.GetFiles("WAMA_Autosave_*.fxml"));
                 files.Sort(
                     delegate(System.IO.FileInfo x, System.IO.FileInfo y)
                     {
                         // Comparing y to x gives descending order, so the newest files come
                         // first.
                         return y.LastWriteTime.CompareTo(x.LastWriteTime);
                     });
                 // With five autosaves the two newest are dropped from the list and the other
                 // three are deleted; with two or fewer nothing happens.
                 if (files.Count > 2)
                 {
                     files.RemoveAt(0);
                     files.RemoveAt(0);
                     foreach (FileInfo file in files)
                     {
                         // Each deleted autosave may have a companion file with the same base name
                         // and a .wx extension, which is removed first.
                         String str = file.FullName.Substring(0, file.FullName.LastIndexOf('.')) + ".wx";
                         if (File.Exists(str))
                             File.Delete(str);
                         file.Delete();
                     }
                 }
             }
             catch { }


            positionFile = Path.Combine(wamaDocumentsPath, "WAMA_Position_DB.xml");
            try
            {
                // A position file under the older WIMA name is renamed to the WAMA name, but only
                // when no WAMA file exists yet, so an existing current file is never overwritten.
                if (File.Exists(Path.Combine(wamaDocumentsPath, "WIMA_Position_DB.xml")))
                    if (!File.Exists(Path.Combine(wamaDocumentsPath, "WAMA_Position_DB.xml")))
                        File.Move(Path.Combine(wamaDocumentsPath, "WIMA_Position_DB.xml"), Path.Combine(wamaDocumentsPath, "WAMA_Position_DB.xml"));
            }
            catch (Exception e)
            {
                // logIt works here because logFileName was already set above.
                logIt("Database file error: " + e.Message);
            }

            // Ends in an underscore and carries no extension, so it serves as a file name prefix
            // rather than a full path.
            aiFlightplanFile = configPath + Path.DirectorySeparatorChar + "AiFlightPlan_";

            kmzFile = Path.Combine(wamaDocumentsPath, "WAMA_Google_Maps_Export.kmz");
            tempKmzFile = Path.Combine(wamaDocumentsPath, "WAMA_Google_Maps_View.kmz");

            iconsFolder = Path.Combine(wamaDocumentsPath, "icons");
            modelsFolder = Path.Combine(wamaDocumentsPath, "models");

            // Must follow the iconsFolder and modelsFolder assignments; passing false keeps files
            // the user already has in those folders.
            CopyIcons(false);

            dataBaseFile = Path.Combine(wamaDocumentsPath, "WAMA_Database.sqlite");

            updateAirports = false;
            try
            {
                // A missing SQLite file is seeded from the Default folder under the current
                // directory, and updateAirports is set so the positions loaded later get airports
                // assigned.
                if (!File.Exists(dataBaseFile))
                {
                    // copy from defaults!
                    File.Copy(Path.Combine(Path.Combine(Directory.GetCurrentDirectory(), "Default"), "WAMA_Database.sqlite"), dataBaseFile);
                    updateAirports = true;
                }
                OpenDataBase(dataBaseFile);
            }
            catch (Exception e)
            {
                // If the copy or open fails, logBook and gateinfo stay null.
                logIt("Database file error: " + e.Message);
            }

            // This empty database is kept only when no position file exists; ReadPositionDatabase
            // then adds a Default scene to it. It has to run after OpenDataBase because airport
            // filling calls gateinfo.
            database = new AircraftPositionDatabase();
            database.positions = new List<AircraftPosition>();
            ReadPositionDatabase();
        }

        public static Definitions Instance
        {
            get
            {
                // Created on first access, so that first call performs all the folder, settings
                // and database setup done in the constructor.
                if (instance == null)
                {
                    instance = new Definitions();
                }
                return instance;
            }
        }

        public void OpenDataBase(string databaseFile)
        {
            // An absent file is created empty before connecting; the handlers below both work on
            // the same open connection.
            if (!System.IO.File.Exists(databaseFile))
            {
                System.Data.SQLite.SQLiteConnection.CreateFile(databaseFile);
            }
            m_dbConnection = new System.Data.SQLite.SQLiteConnection("Data Source=" + databaseFile + ";Version=3;");
            m_dbConnection.Open();
            logBook = new LogbookDbHandler(m_dbConnection);
            gateinfo = new GateInformationDbHandler(m_dbConnection);
        }

        public void CloseDatabase()
        {
            // Closes the connection and then rotates up to four backups before copying the
            // database file to .bak_0.
            if (m_dbConnection != null) m_dbConnection.Close();
            int i = 0;
            String fname = dataBaseFile + ".bak_" + i.ToString();
            // Finds the first free backup index: with .bak_0 and .bak_1 present, i ends at 2.
            while (File.Exists(fname))
            {
                i++;
                fname = dataBaseFile + ".bak_" + i.ToString();
            }
            // When .bak_0 to .bak_3 all exist, the oldest is deleted so the shift below never
            // needs a .bak_4.
            if (i == 4)
            {
                File.Delete(dataBaseFile + ".bak_3");
                i = 3;
            }
            // Shifts from the top down so no rename overwrites a file: for i = 2, .bak_1 becomes
            // .bak_2, then .bak_0 becomes .bak_1, freeing .bak_0.
            while (i > 0)
            {
                File.Move(dataBaseFile + ".bak_" + (i - 1), dataBaseFile + ".bak_" + i.ToString());
                i--;
            }
            File.Copy(dataBaseFile, dataBaseFile + ".bak_0");
        }

        // Autorun every time probeDlg is opended
        public bool Autostart
        {
            // Like the other settings properties, this only forwards to appParams, so the value is
            // saved by WriteXML and reset by RevertToDefault.
            get { return appParams.autostart; }
            set { appParams.autostart = value; }
        }

        // If autostart is launched, the main probeDlg disappears automatically
        public bool Autominimize
        {
            get { return appParams.autominimize; }
            set { appParams.autominimize = value; }
        }

        // Autosave all aircraft once they land
        public bool Autosave
        {
            get { return appParams.autosave; }
            set { appParams.autosave = value; }
        }

        public bool AutoSaveFlight
        {
            get { return appParams.autoSaveFlight; }
            set { appParams.autoSaveFlight = value; }
        }

        public int AutoSaveFlightInterval
        {
            get { return appParams.autoSaveFlightInterval; }
            set { appParams.autoSaveFlightInterval = value; }
        }

        // Autowarp to destination location on autostart
        public bool Autowarp
        {
            get { return appParams.autowarp; }
            set { appParams.autowarp = value; }
        }

        // Autoscan new locations upon destination
        public bool Autoscan
        {
            get { return appParams.autoscan; }
            set { appParams.autoscan = value; }
        }

        // Maximum acceleration 
        public double MaxAcceleration
        {
            get { return appParams.maxAcceleration; }
            set { appParams.maxAcceleration = value; }
        }

        // Waypoint distance in miles
        public double WaypointDistanceTo
        {
            get { return appParams.waypointDistanceTo; }
            set { appParams.waypointDistanceTo = value; }
        }

        // Waypoint distance in miles
        public double WaypointDistanceFrom
        {
            get { return appParams.waypointDistanceFrom; }
            set { appParams.waypointDistanceFrom = value; }
        }

        // Autostart distance in miles
        public double AutostartDistanceDeparture
        {
            get { return appParams.autostartDistanceDeparture; }
            set { appParams.autostartDistanceDeparture = value; }
        }

        // End distance in miles
        public double AutostartDistanceArrival
        {
            get { return appParams.autostartDistanceArrival; }
            set { appParams.autostartDistanceArrival = value; }
        }

        public bool ShowAccelerationNotice
        {
            get { return appParams.showAccelerationNotice; }
            set { appParams.showAccelerationNotice = value; }
        }

        public double CrossTrackDistance
        {
            get { return appParams.crossTrackDistance; }
            set { appParams.crossTrackDistance = value; }
        }
        public double CrossTrackDistanceMin
        {
            get { return appParams.crossTrackDistanceMin; }
            set { appParams.crossTrackDistanceMin = value; }
        }

        public bool MonitorCrossTrack
        {
            get { return appParams.monitorCrossTrack; }
            set { appParams.monitorCrossTrack = value; }
        }

        public bool InstaSwitch
        {
            get { return appParams.instaswitch; }
            set { appParams.instaswitch = value; }
        }

        public bool UseGateDescriptions
        {
            get { return appParams.useGateDescriptions; }
            set { appParams.useGateDescriptions = value; }
        }

        public bool UseUserDescriptions
        {
            get { return appParams.useUserDescriptions; }
            set { appParams.useUserDescriptions = value; }
        }

        public bool ZuluTime
        {
            get { return appParams.zuluTime; }
            set { appParams.zuluTime = value; }
        }

        public bool AllowDuplicates
        {
            get { return appParams.allowDuplicates; }
            set { appParams.allowDuplicates = value; }
        }

        public bool ShowDuplicates
        {
            get { return appParams.showDuplicates; }
            set { appParams.showDuplicates = value; }
        }

        public bool Sortalpha
        {
            get { return appParams.sortalpha; }
            set { appParams.sortalpha = value; }
        }

        public bool AsObjects
        {
            get { return appParams.asObjects; }
            set { appParams.asObjects = value; }
        }

        public bool RecordLandings
        {
            get { return appParams.recordLandings; }
            set { appParams.recordLandings = value; }
        }

        public bool ArmManually
        {
            get { return appParams.armManually; }
            set { appParams.armManually = value; }
        }

        public bool CropScreenshots
        {
            get { return appParams.cropScreenshots; }
            set { appParams.cropScreenshots = value; }
        }

        public bool KeepOriginalScreenshots
        {
            get { return appParams.keepOriginalScreenshots; }
            set { appParams.keepOriginalScreenshots = value; }
        }

        // In case the aircraft is the only vehicle in the database
        // should we still save the position record on each position change?
        public bool SaveAvatarPos
        {
            get { return appParams.saveAvatarPos; }
            set { appParams.saveAvatarPos = value; }
        }

        public bool DataBaseReadOnly
        {
            get { return appParams.dataBaseReadOnly; }
            set { appParams.dataBaseReadOnly = value; }
        }

        public string AlternateDataBasePath
        {
            get { return appParams.alternateDataBasePath; }
            set { appParams.alternateDataBasePath = value; }
        }

        public bool LogFlights
        {
            get { return appParams.logFlights; }
            set { appParams.logFlights = value; }
        }

        public double WaypointSeconds
        {
            get { return appParams.waypointSeconds; }
            set { appParams.waypointSeconds = value; }
        }

        public bool LogRoutes
        {
            get { return appParams.logRoutes; }
            set { appParams.logRoutes = value; }
        }

        public double MinDuration
        {
            get { return appParams.minDuration; }
            set { appParams.minDuration = value; }
        }


        public double LandingAlt
        {
            get { return appParams.landingAlt; }
            set { appParams.landingAlt = value; }
        }

        public double RecordingTime
        {
            get { return appParams.recordingTime; }
            set { appParams.recordingTime = value; }
        }

        public int LbeSizeForm
        {
            get { return appParams.lbeSizeForm; }
            set { appParams.lbeSizeForm = value; }
        }

        public int LbeSizePanel
        {
            get { return appParams.lbeSizePanel; }
            set { appParams.lbeSizePanel = value; }
        }

        public int LbeSizeDGV
        {
            get { return appParams.lbeSizeDGV; }
            set { appParams.lbeSizeDGV = value; }
        }

        public int SppSizeForm
        {
            get { return appParams.sppSizeForm; }
            set { appParams.sppSizeForm = value; }
        }

        public int SppSizePanel
        {
            get { return appParams.sppSizePanel; }
            set { appParams.sppSizePanel = value; }
        }

        public int SppSizeDGV
        {
            get { return appParams.sppSizeDGV; }
            set { appParams.sppSizeDGV = value; }
        }

        public int SelectedGeIcon
        {
            get { return appParams.selectedGeIcon; }
            set { appParams.selectedGeIcon = value; }
        }

        public bool GeRouteColorRandom
        {
            get { return appParams.geRouteColorRandom; }
            set { appParams.geRouteColorRandom = value; }
        }

        public bool GeRouteExtrude
        {
            get { return appParams.geRouteExtrude; }
            set { appParams.geRouteExtrude = value; }
        }

        public double GeFollowAltitude
        {
            get { return appParams.geFollowAltitude; }
            set { appParams.geFollowAltitude = value; }
        }

        public System.Drawing.Color GeLabelColor
        {
            // Colours are kept in appParams as HTML colour strings so the settings XML holds plain
            // text; ToHtml writes no alpha, so transparency set here is not kept.
            get { return ColorTranslator.FromHtml(appParams.geLabelColor); }
            set { appParams.geLabelColor = ColorTranslator.ToHtml(value); }
        }

        public System.Drawing.Color GeRouteLineColor
        {
            get { return ColorTranslator.FromHtml(appParams.geRouteLineColor); }
            set { appParams.geRouteLineColor = ColorTranslator.ToHtml(value); }
        }

        public System.Drawing.Color GeRoutePolyColor
        {
            get { return ColorTranslator.FromHtml(appParams.geRoutePolyColor); }
            set { appParams.geRoutePolyColor = ColorTranslator.ToHtml(value); }
        }

        public String GeExportPath
        {
            get { return appParams.geExportPath; }
            set { appParams.geExportPath = value; }
        }

        public bool GeFollowMe
        {
            get { return appParams.geFollowMe; }
            set { appParams.geFollowMe = value; }
        }

        public bool GeUseAircraft3DModels
        {
            get { return appParams.geUseAircraft3DModels; }
            set { appParams.geUseAircraft3DModels = value; }
        }

        public bool GeShowAircraftLabels
        {
            get { return appParams.geShowAircraftLabels; }
            set { appParams.geShowAircraftLabels = value; }
        }

        public double GeAircraftModelSize
        {
            get { return appParams.geAircraftModelSize; }
            set { appParams.geAircraftModelSize = value; }
        }

        public double QNH
        {
            // Unlike the settings properties this uses the instance field qnh, so it is not
            // persisted.
            get { return qnh; }
            set { qnh = value; }
        }

        public bool DisableSpeedCheck
        {
            get { return appParams.disableSpeedCheck; }
            set { appParams.disableSpeedCheck = value; }
        }

        public bool PreventEngineShutdown
        {
            get { return appParams.preventEngineShutdown; }
            set { appParams.preventEngineShutdown = value; }
        }

        public bool TimeMachine
        {
            get { return appParams.timeMachine; }
            set { appParams.timeMachine = value; }
        }

        public bool ChangeTime
        {
            get { return appParams.changeTime; }
            set { appParams.changeTime = value; }
        }

        public double DTimeFrom
        {
            get { return appParams.dTimeFrom; }
            set { appParams.dTimeFrom = value; }
        }

        public double DTimeTo
        {
            get { return appParams.dTimeTo; }
            set { appParams.dTimeTo = value; }
        }

        public double DDistanceFrom
        {
            get { return appParams.dDistanceFrom; }
            set { appParams.dDistanceFrom = value; }
        }

        public double DDistanceTo
        {
            get { return appParams.dDistanceTo; }
            set { appParams.dDistanceTo = value; }
        }

        public double DRwLenFrom
        {
            get { return appParams.dRwLenFrom; }
            set { appParams.dRwLenFrom = value; }
        }

        public double DRwLenTo
        {
            get { return appParams.dRwLenTo; }
            set { appParams.dRwLenTo = value; }
        }

        public double PauseDistance
        {
            get { return appParams.pauseDistance; }
            set { appParams.pauseDistance = value; }
        }

        public bool AutoPause
        {
            get { return appParams.autoPause; }
            set { appParams.autoPause = value; }
        }

        public bool AddonDestinationsOnly
        {
            get { return appParams.addonDestinationsOnly; }
            set { appParams.addonDestinationsOnly = value; }
        }

        public String DefaultReplacement
        {
            get { return appParams.defaultReplacement; }
            set { appParams.defaultReplacement = value; }
        }

        public bool GeIsNetworked
        {
            get { return appParams.geIsNetworked; }
            set { appParams.geIsNetworked = value; }
        }

        public string GeRemotePath
        {
            get { return appParams.geRemotePath; }
            set { appParams.geRemotePath = value; }
        }

        public string GeLivePath
        {
            get 
            {
                // An empty stored live path is replaced by the documents folder on read and
                // written back into appParams, so the next WriteXML saves it.
                if (appParams.geLivePath.Length == 0)
                    appParams.geLivePath = wamaDocumentsPath;
                return appParams.geLivePath; 
            }
            set { appParams.geLivePath = value; }
        }

        public int GeLiveInterval
        {
            get { return appParams.geLiveInterval; }
            set { appParams.geLiveInterval = value; }
        }

        public bool GeAutoStart
        {
            get { return appParams.geAutoStart; }
            set { appParams.geAutoStart = value; }
        }

        /// <summary>
        /// Standard-atmosphere pressure altitude offset in feet for the current QNH: 1013.25 gives
        /// 0, the default 1013.0 gives about 6.8, and 1003.25 gives about 274. It reads QNH through
        /// Instance rather than this object.
        /// </summary>
        public double GetPressureAltCorrectionQnh()
        {
            // QNH conversion to feet in standard atmosphere
            return (1 - Math.Pow(Definitions.Instance.QNH / 1013.25, 0.190284)) * 145366.45;
            // Lua-Script equivalent: math.pow(DEFS.QNH/1013.25, 0.190284)))*145366.45)
        }

        public void UpateTime(String guid)
        {
            // A null guid is ignored; otherwise only the first position with that guid gets the
            // current time, and nothing is written to disk.
            if (guid == null)
                return;
            foreach (AircraftPosition pos in database.positions)
            {
                if (pos.guid.Equals(guid))
                {
                    pos.timestamp = DateTime.Now;
                    return;
                }
            }
        }

        /// <summary>
        /// Records a stationary aircraft into the in-memory position list and returns whether it
        /// was stored; the file is not written here, but MainDialog.SaveFlightForPosition is called
        /// for each stored position.
        /// </summary>
        public bool AddPositionToDataBase(GeoLocation loc)
        {
            if (loc == null)
                return false;
            // Aircraft moving faster than 1.0 are rejected unless DisableSpeedCheck is set.
            if (loc.Speed > 1.0 && !DisableSpeedCheck)
                return false;
            if (database == null)
            {
                database = new AircraftPositionDatabase();
                database.positions = new List<AircraftPosition>();
            }
            // The default vehicle is skipped unless SaveAvatarPos asks for it to be saved as well.
            if (database.defaultVehicle != null && database.defaultVehicle.title.Equals(loc.Title) && !SaveAvatarPos)
                return false;
            // Wingspan doubles as the match radius in feet below, so a missing or tiny value is
            // replaced by 20 to keep matching possible.
            if (loc.Wingspan < 3)
                loc.Wingspan = 20;
            // Gate and airport are looked up once before the loop and attached to whichever record
            // ends up updated or created.
            GateInformation gate = gateinfo.GetClosestGate(loc, 100.0);
            AirportInformation airport = gateinfo.GetClosestAirport(loc, 3.0);
            // Records are checked in list order and the first match wins, because each match
            // returns immediately.
            foreach (AircraftPosition pos in database.positions)
            {
                double distance = GeoCalc.distanceFeet(pos.GetLoc(), loc);
                // A LIVE record closer than the wingspan is taken over whatever its title: with a
                // 35 ft wingspan, a LIVE record 20 ft away is overwritten, title included.
                if (distance < loc.Wingspan && pos.type == DATABASE_POSITION_TYPE.LIVE)
                {
                    pos.title = loc.Title;
                    pos.latitude = loc.Latitude;
                    pos.longitude = loc.Longitude;
                    pos.altitude = loc.Altitude;
                    pos.pitch = loc.Pitch;
                    pos.bank = loc.Bank;
                    pos.heading = loc.Heading;
                    pos.speed = loc.Speed;
                    pos.wingspan = loc.Wingspan;
                    pos.onGround = loc.OnGround;
                    // Airborne data sets freeze; nothing in this method clears it again.
                    if (pos.onGround == 0) pos.freeze = true;
                    pos.timestamp = DateTime.Now;
                    pos.airport = airport;
                    pos.gate = gate;
                    MainDialog.Instance.SaveFlightForPosition(pos, false);
                    return true;
                }
                // Same title but not close enough: with AllowDuplicates a LIVE record is demoted
                // to PERSIST and the scan continues, which leads to a new record below.
                if (pos.title.Equals(loc.Title))
                {
                    if (AllowDuplicates)
                    {
                        if (pos.type == DATABASE_POSITION_TYPE.LIVE) pos.type = DATABASE_POSITION_TYPE.PERSIST;
                    }
                    else
                    {
                        // Without duplicates the LIVE record with this title is moved to the new
                        // spot; a same-title PERSIST record is left untouched and the scan
                        // continues.
                        if (pos.type == DATABASE_POSITION_TYPE.LIVE)
                        {
                            pos.latitude = loc.Latitude;
                            pos.longitude = loc.Longitude;
                            pos.altitude = loc.Altitude;
                            pos.pitch = loc.Pitch;
                            pos.bank = loc.Bank;
                            pos.heading = loc.Heading;
                            pos.speed = loc.Speed;
                            pos.wingspan = loc.Wingspan;
                            pos.onGround = loc.OnGround;
                            if (pos.onGround == 0) pos.freeze = true;
                            pos.timestamp = DateTime.Now;
                            pos.airport = airport;
                            pos.gate = gate;
                            MainDialog.Instance.SaveFlightForPosition(pos, false);
                            return true;
                        }
                    }
                }
            }
            {
                // Reached when no record was updated in place: a new record is appended, PERSIST
                // when duplicates are allowed and LIVE otherwise, with a fresh upper-case guid.
                AircraftPosition newPos = new AircraftPosition();
                newPos.guid = Guid.NewGuid().ToString().ToUpper();
                newPos.title = loc.Title;
                newPos.type = (AllowDuplicates) ? DATABASE_POSITION_TYPE.PERSIST : DATABASE_POSITION_TYPE.LIVE;
                newPos.latitude = loc.Latitude;
                newPos.longitude = loc.Longitude;
                newPos.altitude = loc.Altitude;
                newPos.pitch = loc.Pitch;
                newPos.bank = loc.Bank;
                newPos.heading = loc.Heading;
                newPos.speed = loc.Speed;
                newPos.wingspan = loc.Wingspan;
                newPos.onGround = loc.OnGround;
                if (newPos.onGround == 0) newPos.freeze = true;
                newPos.airport = airport;
                newPos.gate = gate;
                newPos.timestamp = DateTime.Now;
                database.positions.Add(newPos);
                MainDialog.Instance.SaveFlightForPosition(newPos, false);
                return true;
            }
        }

        /// <summary>
        /// Stores the user's own aircraft as database.defaultVehicle rather than in the positions
        /// list; its guid is created once and reused on later calls, and the speed limit applies
        /// without the DisableSpeedCheck override.
        /// </summary>
        public void AddDefaultToDataBase(GeoLocation loc)
        {
            if (loc == null)
                return;
            if (loc.Speed > 1.0)
                return;
            if (database == null)
            {
                database = new AircraftPositionDatabase();
                database.positions = new List<AircraftPosition>();
            }

            if (database.defaultVehicle == null)
            {
                database.defaultVehicle = new AircraftPosition();
                database.defaultVehicle.guid = Guid.NewGuid().ToString().ToUpper();
            }

            database.defaultVehicle.title = loc.Title;
            database.defaultVehicle.description = "DEFAULT";
            database.defaultVehicle.latitude = loc.Latitude;
            database.defaultVehicle.longitude = loc.Longitude;
            database.defaultVehicle.altitude = loc.Altitude;
            database.defaultVehicle.pitch = loc.Pitch;
            database.defaultVehicle.bank = loc.Bank;
            database.defaultVehicle.heading = loc.Heading;
            database.defaultVehicle.speed = loc.Speed;
            database.defaultVehicle.wingspan = loc.Wingspan;
            database.defaultVehicle.onGround = loc.OnGround;
            database.defaultVehicle.timestamp = DateTime.Now;
            // The true flag separates this call from the ones made for ordinary positions.
            MainDialog.Instance.SaveFlightForPosition(database.defaultVehicle, true);
        }

        /// <summary>
        /// Appends a new empty scene with the given title and saves the whole position database,
        /// creating the database object and the scene list when they are absent.
        /// </summary>
        public Scene AddSceneToDataBase(string title)
        {
            if (database == null)
            {
                database = new AircraftPositionDatabase();
                database.positions = new List<AircraftPosition>();
            }
            if (database.scenes == null)
            {
                database.scenes = new List<Scene>();
                Scene newScene1 = new Scene();
                newScene1.guid = Guid.NewGuid().ToString().ToUpper();
                newScene1.title = "Default";
                newScene1.scenery = new List<ObjectPosition>();
            }
            Scene newScene = new Scene();
            newScene.guid = Guid.NewGuid().ToString().ToUpper();
            newScene.title = title;
            newScene.scenery = new List<ObjectPosition>();
            database.scenes.Add(newScene);
            WritePositionDatabase(false);
            return newScene;
        }

        /// <summary>
        /// Updates every scene whose guid matches, since the loop has no break, and saves even when
        /// nothing matched.
        /// </summary>
        public void UpdateSceneStringsInDataBase(string guid, string title, string description)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(guid))
                {
                    scene.title = title;
                    scene.description = description;
                }
            }
            WritePositionDatabase(false);
        }

        /// <summary>
        /// The break after the first match and the unconditional save are the same in the two
        /// following flag setters.
        /// </summary>
        public void UpdateSceneActiveInDataBase(string guid, bool active)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(guid))
                {
                    scene.active = active;
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        public void UpdateSceneRandomizedInDataBase(string guid, bool randomized)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(guid))
                {
                    scene.randomized = randomized;
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        public void UpdateSceneStaticTrafficInDataBase(string guid, bool staticTraffic)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(guid))
                {
                    scene.staticTraffic = staticTraffic;
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        /// <summary>
        /// The break right after Remove is needed: continuing a foreach over a List that was just
        /// modified throws InvalidOperationException.
        /// </summary>
        public void DeleteSceneFromDataBase(string guid)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(guid))
                {
                    database.scenes.Remove(scene);
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        /// <summary>
        /// Object weights live in appParams, so they are saved by WriteXML with the settings, not
        /// by WritePositionDatabase; an existing title has its weight replaced instead of getting a
        /// duplicate entry.
        /// </summary>
        public void AddSimoWeight(string simoTitle, double weight)
        {
            if (appParams.simoDefs == null)
                appParams.simoDefs = new List<SimObjectWeight>();
            foreach (SimObjectWeight defs in appParams.simoDefs)
            {
                if (defs.title.Equals(simoTitle))
                {
                    defs.weight = weight;
                    return;
                }
            }
            SimObjectWeight newWeight = new SimObjectWeight();
            newWeight.title = simoTitle;
            newWeight.weight = weight;
            appParams.simoDefs.Add(newWeight);
        }

        public double GetSimoWeight(string simoTitle)
        {
            if (appParams.simoDefs == null)
                appParams.simoDefs = new List<SimObjectWeight>();
            foreach (SimObjectWeight defs in appParams.simoDefs)
            {
                if (defs.title.Equals(simoTitle))
                {
                    return defs.weight;
                }
            }
            // Titles with no stored weight get 1000.
            return 1000;
        }

        /// <summary>
        /// Adds a scenery object to the scene with the given guid and returns it, or returns null
        /// without saving when no scene matches; a null guid becomes an empty string and so matches
        /// no existing scene.
        /// </summary>
        public ObjectPosition AddSceneryToDataBase(string sceneGuid, GeoLocation loc)
        {
            string guidStr = (sceneGuid ?? "");
            if (database == null)
            {
                database = new AircraftPositionDatabase();
                database.positions = new List<AircraftPosition>();
            }
            // When there is no scene list yet, a Default scene is created and the object is placed
            // there whatever guid was requested.
            if (database.scenes == null)
            {
                database.scenes = new List<Scene>();
                Scene newScene1 = new Scene();
                newScene1.guid = Guid.NewGuid().ToString().ToUpper();
                newScene1.title = "Default";
                newScene1.scenery = new List<ObjectPosition>();
                database.scenes.Add(newScene1);
                guidStr = (newScene1.guid ?? "");
            }
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(guidStr))
                {
                    ObjectPosition newPos = new ObjectPosition();
                    newPos.guid = Guid.NewGuid().ToString().ToUpper();
                    newPos.title = loc.Title;
                    newPos.latitude = loc.Latitude;
                    newPos.longitude = loc.Longitude;
                    newPos.altitude = loc.Altitude;
                    newPos.pitch = loc.Pitch;
                    newPos.bank = loc.Bank;
                    newPos.heading = loc.Heading;
                    // Only position and attitude are copied from the location; other object fields
                    // keep their defaults.
                    scene.scenery.Add(newPos);
                    WritePositionDatabase(false);
                    return newPos;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches every scene for the object guid, changes only latitude, longitude and heading,
        /// and saves only when the object was found.
        /// </summary>
        public void UpdateSceneryInDataBase(string guid, GeoLocation newLoc)
        {
            foreach (Scene scene in database.scenes)
            {
                foreach (ObjectPosition loc in scene.scenery)
                {
                    if (loc.guid.Equals(guid))
                    {
                        loc.latitude = newLoc.Latitude;
                        loc.longitude = newLoc.Longitude;
                        loc.heading = newLoc.Heading;
                        WritePositionDatabase(false);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive title match; the first matching scene is returned.
        /// </summary>
        public Scene GetSceneByTitle(string title)
        {
            foreach (Scene scene in database.scenes)
                if (scene.title.Equals(title))
                    return scene;
            return null;
        }

        public Scene GetScene(string sceneGuid)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(sceneGuid))
                    return scene;
            }
            return null;
        }

        /// <summary>
        /// Same update restricted to one scene; unlike the overload above it saves even when
        /// nothing matched.
        /// </summary>
        public void UpdateSceneryInDataBase(string sceneGuid, string guid, GeoLocation newLoc)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(sceneGuid))
                {
                    foreach (ObjectPosition loc in scene.scenery)
                    {
                        if (loc.guid.Equals(guid))
                        {
                            loc.latitude = newLoc.Latitude;
                            loc.longitude = newLoc.Longitude;
                            loc.heading = newLoc.Heading;
                            break;
                        }
                    }
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        public void UpdateSceneryDescriptionInDataBase(string sceneGuid, string guid, string description)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(sceneGuid))
                {
                    foreach (ObjectPosition loc in scene.scenery)
                    {
                        if (loc.guid.Equals(guid))
                        {
                            loc.description = description;
                            break;
                        }
                    }
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        /// <summary>
        /// Looks only inside the named scene; a matching scene without the object ends the search
        /// with null.
        /// </summary>
        public ObjectPosition GetSceneryObject(string sceneGuid, string guid)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(sceneGuid))
                {
                    foreach (ObjectPosition loc in scene.scenery)
                    {
                        if (loc.guid.Equals(guid))
                        {
                            return loc;
                        }
                    }
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches all scenes in order and returns the first object with that guid.
        /// </summary>
        public ObjectPosition GetSceneryObject(string guid)
        {
            foreach (Scene scene in database.scenes)
            {
                foreach (ObjectPosition loc in scene.scenery)
                {
                    if (loc.guid.Equals(guid))
                    {
                        return loc;
                    }
                }
            }
            return null;
        }

        public void UpdateSceneryObjectInDataBase(string sceneGuid, string guid, string title)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(sceneGuid))
                {
                    foreach (ObjectPosition loc in scene.scenery)
                    {
                        if (loc.guid.Equals(guid))
                        {
                            loc.title = title;
                            break;
                        }
                    }
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        public void UpdateSceneryFreezeInDataBase(string sceneGuid, string guid, bool freeze)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(sceneGuid))
                {
                    foreach (ObjectPosition loc in scene.scenery)
                    {
                        if (loc.guid.Equals(guid))
                        {
                            loc.freeze = freeze;
                            break;
                        }
                    }
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        public void UpdateSceneryGateInDataBase(string sceneGuid, string guid, bool atGate)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(sceneGuid))
                {
                    foreach (ObjectPosition loc in scene.scenery)
                    {
                        if (loc.guid.Equals(guid))
                        {
                            loc.atGate = atGate;
                            break;
                        }
                    }
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        /// <summary>
        /// A null or empty route clears the stored route to null; otherwise the waypoints go into a
        /// new list, so later changes to the caller's list do not change the stored one, though the
        /// waypoint objects are shared.
        /// </summary>
        public void UpdateObjectRouteInDataBase(string sceneGuid, string guid, List<ObjectWaypoint> route)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(sceneGuid))
                {
                    foreach (ObjectPosition loc in scene.scenery)
                    {
                        if (loc.guid.Equals(guid))
                        {
                            if (route == null || route.Count == 0)
                            {
                                loc.route = null;
                            }
                            else
                            {
                                loc.route = new List<ObjectWaypoint>();
                                loc.route.AddRange(route);
                            }
                            break;
                        }
                    }
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        public void RemoveSceneryFromDataBase(string sceneGuid, string guid)
        {
            foreach (Scene scene in database.scenes)
            {
                if (scene.guid.Equals(sceneGuid))
                {
                    foreach (ObjectPosition loc in scene.scenery)
                    {
                        if (loc.guid.Equals(guid))
                        {
                            // As in DeleteSceneFromDataBase, the break right after Remove keeps
                            // the foreach from continuing over a modified list.
                            scene.scenery.Remove(loc);
                            break;
                        }
                    }
                    break;
                }
            }
            WritePositionDatabase(false);
        }

        /// <summary>
        /// Removes the first object with this guid from any scene; the database is saved whether or
        /// not one was found.
        /// </summary>
        public void RemoveStaticObjectFromDataBase(string guid)
        {
            foreach (Scene scene in database.scenes)
            {
                foreach (ObjectPosition loc in scene.scenery)
                {
                    if (loc.guid.Equals(guid))
                    {
                        scene.scenery.Remove(loc);
                        WritePositionDatabase(false);
                        return;
                    }
                }
            }
            WritePositionDatabase(false);
        }

        /// <summary>
        /// Checks the favourites list, not defaultVehicle; ReadPositionDatabase puts defaultVehicle
        /// into favourites when it creates that list.
        /// </summary>
        public bool IsDefaultVehicle(string title)
        {
            foreach (AircraftPosition fav in database.favourites)
            {
                if (fav.title.Equals(title))
                    return true;
            }
            return false;
        }

        public List<AircraftPosition> GetFavourites()
        {
            return database.favourites;
        }

        /// <summary>
        /// Favourites are unique by title, so a second location for an already listed title is
        /// ignored; the database is not saved here.
        /// </summary>
        public void AddFavouriteToDatabase(GeoLocation loc)
        {
            foreach (AircraftPosition fav in database.favourites)
            {
                if (fav.title.Equals(loc.Title))
                    return;
            }
            AircraftPosition newFav = new AircraftPosition();
            newFav.guid = Guid.NewGuid().ToString().ToUpper();
            newFav.title = loc.Title;
            newFav.description = "DEFAULT";
            newFav.latitude = loc.Latitude;
            newFav.longitude = loc.Longitude;
            newFav.altitude = loc.Altitude;
            newFav.pitch = loc.Pitch;
            newFav.bank = loc.Bank;
            newFav.heading = loc.Heading;
            newFav.speed = loc.Speed;
            newFav.wingspan = loc.Wingspan;
            newFav.onGround = loc.OnGround;
            newFav.timestamp = DateTime.Now;
            database.favourites.Add(newFav);
        }

        /// <summary>
        /// Adds the given object itself, not a copy, unless its title is already listed.
        /// </summary>
        public void AddFavouriteToDatabase(AircraftPosition newFav)
        {
            foreach (AircraftPosition fav in database.favourites)
            {
                if (fav.title.Equals(newFav.title))
                    return;
            }
            database.favourites.Add(newFav);
        }

        public void RemoveFavouriteFromDatabase(string title)
        {
            foreach (AircraftPosition fav in database.favourites)
            {
                if (fav.title.Equals(title))
                {
                    // The favourite that matches the default vehicle's title is kept; the return
                    // right after Remove avoids enumerating a modified list.
                    if (database.defaultVehicle == null || !database.defaultVehicle.title.Equals(title))
                        database.favourites.Remove(fav);
                    return;
                }
            }
        }

        /// <summary>
        /// Both airport searches pass straight through to the SQLite gate handler.
        /// </summary>
        public List<AirportInformation> GetClosestAirports(GeoLocation pos, double minDistanceMiles, double maxDistanceMiles, int minRwLen, int maxRwLen)
        {
            return gateinfo.GetClosestAirports(pos, minDistanceMiles, maxDistanceMiles, minRwLen, maxRwLen);
        }

        public List<AirportInformation> GetClosestAddonAirports(GeoLocation pos, double minDistanceMiles, double maxDistanceMiles, int minRwLen, int maxRwLen)
        {
            return gateinfo.GetClosestAddonAirports(pos, minDistanceMiles, maxDistanceMiles, minRwLen, maxRwLen);
        }

        public string SimObjectsDir
        {
            get { return appParams.simObjectsDir; }
            set { appParams.simObjectsDir = value; }
        }

        /// <summary>
        /// Formats degrees as degrees, minutes and seconds: 47.5125 gives N47° 30' 45.00". Only
        /// values above zero get N; zero and below get S.
        /// </summary>
        public String GetLatStr(double latitudeFar)
        {
            String latitude = "";
            if (latitudeFar > 0)
            {
                latitude = "N";
            }
            else
            {
                latitude = "S";
            }
            double absoluteDegrees = Math.Abs(latitudeFar);
            double degrees = Math.Floor(absoluteDegrees);
            latitude = latitude + Math.Abs(Convert.ToInt32(degrees)).ToString() + "° ";
            // Minutes are floored and seconds keep the remainder: 0.5125 × 60 = 30.75 gives 30
            // minutes, and (0.5125 − 0.5) × 3600 = 45 seconds.
            double minutes = Math.Floor((absoluteDegrees - degrees) * 60.0);
            latitude = latitude + Math.Abs(Convert.ToInt32(minutes)).ToString() + "' ";
            double seconds = ((absoluteDegrees - degrees) - (minutes / 60.0)) * 3600.0;
            latitude = latitude + Math.Round(seconds, 2).ToString("F2", Definitions.Instance.culture) + "\"";
            return latitude;
        }

        /// <summary>
        /// Same formatting as GetLatStr, but only values below zero get W, so zero is shown as E.
        /// </summary>
        public String GetLonStr(double longitudeFar)
        {
            String longitude = "";
            if (longitudeFar < 0)
            {
                longitude = "W";
            }
            else
            {
                longitude = "E";
            }
            double absoluteDegrees = Math.Abs(longitudeFar);
            double degrees = Math.Floor(absoluteDegrees);
            longitude = longitude + Math.Abs(Convert.ToInt32(degrees)).ToString() + "° ";
            double minutes = Math.Floor((absoluteDegrees - degrees) * 60.0);
            longitude = longitude + Math.Abs(Convert.ToInt32(minutes)).ToString() + "' ";
            double seconds = ((absoluteDegrees - degrees) - (minutes / 60.0)) * 3600.0;
            longitude = longitude + Math.Round(seconds, 2).ToString("F2", Definitions.Instance.culture) + "\"";
            return longitude;
        }

        /// <summary>
        /// Returns the description of the first entry whose ICAO code equals the argument, or an
        /// empty string when that description is null; an unknown or null code is returned
        /// unchanged.
        /// </summary>
        public String GetAirportNameForIcao(String icao)
        {
            if (icao != null)
            {
                foreach (AirportCode code in icaoDB.AirportCodes)
                {
                    if ((code.icao == null) || (code.icao.Length == 0)) continue;
                    if (code.icao.Equals(icao))
                    {
                        return (code.description ?? "");
                    }
                }
            }
            return icao;
        }

        /// <summary>
        /// Saves appParams to configFile, replacing the previous file.
        /// </summary>
        public void WriteXML()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Parameters));
            StreamWriter writer = new StreamWriter(configFile);
            xmlSerializer.Serialize(writer, appParams);
            writer.Close();
        }

        public void ReadXML()
        {
            if (File.Exists(configFile))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Parameters));
                StreamReader reader = new StreamReader(configFile);
                // A config that cannot be read leaves the default settings in place.
                try
                {
                    appParams = (Parameters)serializer.Deserialize(reader);
                }
                catch (InvalidOperationException) { }
                finally
                {
                    reader.Close();
                }
                // Runs on deserialized or default settings alike; the version bump only reaches
                // disk when WriteXML is called later.
                if (appParams.configVersion < ConfigVersion)
                {
                    LbeSizeForm = 483;
                    LbeSizePanel = 448;
                    appParams.configVersion = ConfigVersion;
                }
            }

            if (File.Exists(icaoFile))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(IcaoAssignmentDatabase));
                StreamReader reader = new StreamReader(icaoFile);
                icaoDB = (IcaoAssignmentDatabase)serializer.Deserialize(reader);
                reader.Close();
            }
            // Without an ICAO file the lookup table becomes three empty lists, so lookups find
            // nothing.
            if (icaoDB == null)
            {
                icaoDB = new IcaoAssignmentDatabase();
                icaoDB.AircraftCodes = new List<AircraftCode>();
                icaoDB.AirlineCodes = new List<AirlineCode>();
                icaoDB.AirportCodes = new List<AirportCode>();
            }
        }

        /// <summary>
        /// Loads the position XML and brings it up to the current layout: a default database when
        /// there is no file, a Default scene when scenes are missing, new guids and renamed flight
        /// files for old records, and a favourites list.
        /// </summary>
        public void ReadPositionDatabase()
        {
            if (File.Exists(positionFile))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AircraftPositionDatabase));
                StreamReader reader = new StreamReader(positionFile);
                database = (AircraftPositionDatabase)serializer.Deserialize(reader);
                reader.Close();
            }
            if (database == null)
            {
                database = new AircraftPositionDatabase();
                database.positions = new List<AircraftPosition>();
                database.scenes = new List<Scene>();
                Scene newScene1 = new Scene();
                newScene1.guid = Guid.NewGuid().ToString().ToUpper();
                newScene1.title = "Default";
                newScene1.scenery = new List<ObjectPosition>();
                database.scenes.Add(newScene1);

            }
            else
            {
                // Older files keep scenery at the top level; it is moved into a new Default scene
                // and the top-level list is cleared.
                if (database.scenes == null || database.scenes.Count == 0)
                {
                    database.scenes = new List<Scene>();
                    Scene newScene1 = new Scene();
                    newScene1.guid = Guid.NewGuid().ToString().ToUpper();
                    newScene1.title = "Default";
                    newScene1.scenery = new List<ObjectPosition>();
                    if (database.scenery != null && database.scenery.Count > 0)
                    {
                        newScene1.scenery.AddRange(database.scenery);
                        database.scenery.Clear();
                    }
                    database.scenes.Add(newScene1);
                }
            }
            foreach (AircraftPosition pos in database.positions)
            {
                // A record without a guid gets one, and its flight file is tried first as stored
                // and then with flightPlanSuffix appended.
                if ((pos.guid == null) || (pos.guid.Length == 0))
                {
                    pos.guid = Guid.NewGuid().ToString().ToUpper();
                    FileInfo fi = new FileInfo(pos.flightFile);
                    if (!fi.Exists)
                    {
                        fi = new FileInfo(pos.flightFile + flightPlanSuffix);
                    }
                    // Only files whose names start with POSITION_ are renamed, to POSFLIGHT_ plus
                    // the guid with the same extension, and the record is pointed at the new name.
                    if (fi.Exists && fi.Name.StartsWith("POSITION_"))
                    {
                        String newName = Path.Combine(fi.Directory.FullName, "POSFLIGHT_" + pos.guid + fi.Extension);
                        fi.MoveTo(newName);
                        pos.flightFile = newName;
                    }
                }
                // Set by the constructor only after seeding the SQLite file, so airports are
                // filled only on that launch.
                if (updateAirports)
                {
                    if (pos.airport == null || pos.airport.icao.Length == 0)
                    {
                        pos.airport = gateinfo.GetClosestAirport(pos.GetLoc(), 3.0);
                    }
                }
            }
            // When the file has no favourites list, the default vehicle, if there is one, becomes
            // its first entry.
            if (database.favourites == null)
            {
                database.favourites = new List<AircraftPosition>();
                if (database.defaultVehicle != null)
                    database.favourites.Add(database.defaultVehicle);
            }
        }

        /// <summary>
        /// Imports stationary saved flights from the simulator documents folder, in .flt or .fxml
        /// form, into the position list and returns how many new records were added; existing
        /// records with the same title are updated but not counted.
        /// </summary>
        public int ImportSavedFlightsIntoDatabase()
        {
            if (database == null)
            {
                database = new AircraftPositionDatabase();
                database.positions = new List<AircraftPosition>();
            }

            DirectoryInfo info = new DirectoryInfo(simDocumentsPath);
            if (!info.Exists)
                return 0;

            // Maps each model name to the most recently accessed file seen so far, shared by both
            // formats.
            Dictionary<string, FileInfo> found = new Dictionary<string, FileInfo>();

            int countNew = 0;

            foreach (FileInfo fi in info.GetFiles())
            {
                try
                {
                    if (fi.Extension.ToLower().Equals(".flt"))
                    {
                        SavedSimText sst = new SavedSimText(fi.FullName);
                        if (sst.zVelocity > 1.0 || sst.modelName == null || sst.modelName.Length == 0)
                            continue;
                        FileInfo test;
                        // A file is skipped only when an already seen file for the same model was
                        // accessed later, so the result depends on enumeration order: with an
                        // older file first, both are processed and the newer one's data wins.
                        if (found.TryGetValue(sst.modelName, out test))
                        {
                            if (test.LastAccessTime > fi.LastAccessTime)
                                continue;
                            found[sst.modelName] = fi;
                        }
                        else
                        {
                            found.Add(sst.modelName, fi);
                        }
                        Boolean foundIt = false;
                        // Every position with this title is updated, since the loop has no break,
                        // and each gets its own copy of the file named after its guid.
                        foreach (AircraftPosition pos in database.positions)
                        {
                            if (pos.title.Equals(sst.modelName))
                            {
                                foundIt = true;
                                pos.latitude = sst.latitude;
                                pos.longitude = sst.longitude;
                                pos.altitude = sst.altitude;
                                pos.pitch = sst.pitch;
                                pos.bank = sst.bank;
                                pos.heading = sst.heading;
                                pos.speed = sst.zVelocity;
                                pos.onGround = sst.onGround ? 1 : 0;
                                pos.flightFile = Path.Combine(wamaDocumentsPath, "POSFLIGHT_" + pos.guid + ".flt");
                                File.Copy(fi.FullName, pos.flightFile, true);
                                pos.timestamp = fi.LastAccessTime;
                            }
                        }
                        if (!foundIt)
                        {
                            AircraftPosition pos = new AircraftPosition();
                            pos.guid = Guid.NewGuid().ToString().ToUpper();
                            pos.title = sst.modelName;
                            pos.type = DATABASE_POSITION_TYPE.LIVE;
                            pos.latitude = sst.latitude;
                            pos.longitude = sst.longitude;
                            pos.altitude = sst.altitude;
                            pos.pitch = sst.pitch;
                            pos.bank = sst.bank;
                            pos.heading = sst.heading;
                            pos.speed = sst.zVelocity;
                            pos.onGround = sst.onGround ? 1 : 0;
                            // New imports get a fixed wingspan of 30 and type LIVE, with the
                            // file's last access time as timestamp.
                            pos.wingspan = 30;
                            pos.flightFile = Path.Combine(wamaDocumentsPath, "POSFLIGHT_" + pos.guid + ".flt");
                            File.Copy(fi.FullName, pos.flightFile, true);
                            pos.timestamp = fi.LastAccessTime;
                            database.positions.Add(pos);
                            countNew++;
                        }
                    }

                    // The same steps as above for the XML save format; a record first imported
                    // from a .flt may later point to a .fxml copy.
                    if (fi.Extension.ToLower().Equals(".fxml"))
                    {
                        SavedSimXml sst = new SavedSimXml(fi.FullName);
                        if (sst.zVelocity > 1.0 || sst.modelName == null || sst.modelName.Length == 0)
                            continue;
                        FileInfo test;
                        if (found.TryGetValue(sst.modelName, out test))
                        {
                            if (test.LastAccessTime > fi.LastAccessTime)
                                continue;
                            found[sst.modelName] = fi;
                        }
                        else
                        {
                            found.Add(sst.modelName, fi);
                        }
                        Boolean foundIt = false;
                        foreach (AircraftPosition pos in database.positions)
                        {
                            if (pos.title.Equals(sst.modelName))
                            {
                                foundIt = true;
                                pos.latitude = sst.latitude;
                                pos.longitude = sst.longitude;
                                pos.altitude = sst.altitude;
                                pos.pitch = sst.pitch;
                                pos.bank = sst.bank;
                                pos.heading = sst.heading;
                                pos.speed = sst.zVelocity;
                                pos.onGround = sst.onGround ? 1 : 0;
                                pos.flightFile = Path.Combine(wamaDocumentsPath, "POSFLIGHT_" + pos.guid + ".fxml");
                                File.Copy(fi.FullName, pos.flightFile, true);
                                pos.timestamp = fi.LastAccessTime;
                            }
                        }
                        if (!foundIt)
                        {
                            AircraftPosition pos = new AircraftPosition();
                            pos.guid = Guid.NewGuid().ToString().ToUpper();
                            pos.title = sst.modelName;
                            pos.type = DATABASE_POSITION_TYPE.LIVE;
                            pos.latitude = sst.latitude;
                            pos.longitude = sst.longitude;
                            pos.altitude = sst.altitude;
                            pos.pitch = sst.pitch;
                            pos.bank = sst.bank;
                            pos.heading = sst.heading;
                            pos.speed = sst.zVelocity;
                            pos.onGround = sst.onGround ? 1 : 0;
                            pos.wingspan = 30;
                            pos.flightFile = Path.Combine(wamaDocumentsPath, "POSFLIGHT_" + pos.guid + ".fxml");
                            File.Copy(fi.FullName, pos.flightFile, true);
                            pos.timestamp = fi.LastAccessTime;
                            database.positions.Add(pos);
                            countNew++;
                        }
                    }
                }
                catch { }
            }

            return countNew;
        }


        /// <summary>
        /// The backup rotation and the XML write are skipped when DataBaseReadOnly is set, but the
        /// KML export below still runs either way.
        /// </summary>
        public void WritePositionDatabase(bool createBackup)
        {
            if (!DataBaseReadOnly)
            {
                if (createBackup)
                {
                    // Same four-slot rotation as CloseDatabase; .bak_0 is written only when a
                    // position file exists to copy.
                    int i = 0;
                    String fname = positionFile + ".bak_" + i.ToString();
                    while (File.Exists(fname))
                    {
                        i++;
                        fname = positionFile + ".bak_" + i.ToString();
                    }
                    if (i == 4)
                    {
                        File.Delete(positionFile + ".bak_3");
                        i = 3;
                    }
                    while (i > 0)
                    {
                        File.Move(positionFile + ".bak_" + (i - 1), positionFile + ".bak_" + i.ToString());
                        i--;
                    }
                    if (File.Exists(positionFile))
                        File.Copy(positionFile, positionFile + ".bak_0");
                }

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(AircraftPositionDatabase));
                StreamWriter writer = new StreamWriter(positionFile);
                xmlSerializer.Serialize(writer, database);
                writer.Close();
            }
            KmlHandler kml = new KmlHandler();
            kml.KmlExportFull();
        }

        /// <summary>
        /// The logbook row is written first and outside the try, so a failing KML export cannot
        /// lose the entry itself.
        /// </summary>
        public void AddEntryToLogbook(LogEntry entry)
        {
            logBook.AddEntryToLogbook(entry);

            try
            {
                List<LogEntry> entries = new List<LogEntry>();
                entries.Add(entry);

                // Rotates WAMA_Last_Flight_0 to _3 the same way as the database backups, keeping
                // the four most recent single-flight exports, then writes this entry to _0.
                int i = 0;
                String fname = Path.Combine(wamaDocumentsPath, "WAMA_Last_Flight_" + i.ToString() + ".kmz");
                while (File.Exists(fname))
                {
                    i++;
                    fname = Path.Combine(wamaDocumentsPath, "WAMA_Last_Flight_" + i.ToString() + ".kmz");
                }
                if (i == 4)
                {
                    File.Delete(Path.Combine(wamaDocumentsPath, "WAMA_Last_Flight_3.kmz"));
                    i = 3;
                }
                while (i > 0)
                {
                    File.Move(Path.Combine(wamaDocumentsPath, "WAMA_Last_Flight_" + (i - 1) + ".kmz"), Path.Combine(wamaDocumentsPath, "WAMA_Last_Flight_" + i.ToString() + ".kmz"));
                    i--;
                }
                fname = Path.Combine(wamaDocumentsPath, "WAMA_Last_Flight_0.kmz");

                LogKmlExport exp = new LogKmlExport();
                exp.KmlExport(fname, entries);
            }
            catch { }
        }

        public void AddRecordingToLogbook(LogEntry entry, string filename)
        {
            logBook.AddRecordingToLog(entry.guid, filename);
        }

        /// <summary>
        /// Updates both the logbook table and the in-memory entry, so a caller holding this entry
        /// sees the new screenshot without reloading.
        /// </summary>
        public void AddScreenshotToLogbook(LogEntry entry, ScreenShot shot)
        {
            logBook.AddScreenshotToLog(entry.guid, shot);
            entry.AddScreenshot(shot);
        }

        public List<LogComment> GetComments(LogEntry entry)
        {
            return logBook.GetCommentsForLog(entry);
        }

        public void AddCommentToLogbook(LogComment comment)
        {
            logBook.AddCommentToLog(comment);
        }

        public void RemoveCommentFromLogbook(LogComment comment)
        {
            logBook.DeleteCommentFromLog(comment);
        }

        /// <summary>
        /// A stored landing recording file is deleted before the logbook row; a failed delete is
        /// ignored and the row is still removed.
        /// </summary>
        public void RemoveEntryFromLog(String guid)
        {
            LogEntry entry = GetEntryFromLog(guid);
            if (entry != null)
            {
                if (entry.RecordedLanding != null && File.Exists(entry.RecordedLanding))
                {
                    try { File.Delete(entry.RecordedLanding); }
                    catch { }
                }

                logBook.RemoveEntryFromLog(guid);
            }
        }

        public LogEntry GetEntryFromLog(String guid)
        {
            return logBook.GetEntryFromLog(guid);
        }

        public List<String> GetAllAircraftInLog()
        {
            return logBook.GetAllAircraft();
        }

        public List<String> GetAllDepartures()
        {
            return logBook.GetAllDepartures();
        }

        public List<String> GetAllArrivals()
        {
            return logBook.GetAllArrivals();
        }

        public List<LogEntry> GetEntries(String aircraft, DateTime timeFrom, DateTime timeTo, String origin, String destination)
        {
            return logBook.GetEntries(aircraft, timeFrom, timeTo, origin, destination);                
        }

        /// <summary>
        /// Opens the log file in append mode on every call; each line is prefixed with the current
        /// time and its milliseconds.
        /// </summary>
        public void logIt(String s)
        {
            using (StreamWriter writer = new StreamWriter(logFileName, true))
            {
                DateTime t = DateTime.Now;
                writer.WriteLine(t.ToString() + "." + t.Millisecond.ToString() + " : " + s);
            }
        }

        /// <summary>
        /// Left-pads single digits with a zero, so 7 gives "07"; values of 100 or more keep their
        /// last three characters, so 1234 gives "234".
        /// </summary>
        public static String make2Digits(int val)
        {
            String ret = "" + val;
            if (val < 10)
            {
                ret = "0" + ret;
            }
            if (val >= 100)
            {
                ret = ret.Substring(ret.Length - 3);
            }
            return ret;
        }

        /// <summary>
        /// Pads to at least three digits: 5 gives "005" and 42 gives "042"; larger values are
        /// returned unchanged.
        /// </summary>
        public static String make3Digits(int val)
        {
            String ret = "" + val;
            if (val < 10)
            {
                ret = "00" + ret;
            }
            else if (val < 100)
            {
                ret = "0" + ret;
            }
            return ret;
        }

        public void RevertToDefault()
        {
            appParams.ResetDefaults();
        }

        /// <summary>
        /// Returns the executable path of the first process with this name, or an empty string when
        /// none is running.
        /// </summary>
        public string GetProcessPath(String name)
        {
            try
            {
                Process[] running = Process.GetProcessesByName(name);
                if (running.Length > 0)
                {
                    return running[0].MainModule.FileName;
                }
            }
            catch
            {
                // The hard-coded install folders are used only when reading the process data
                // throws, and they are folders, while the success path is a full executable file
                // name.
                if (MainDialog.Instance.actualSim == SIMULATOR.FSX)
                {
                    return "C:\\Program Files (x86)\\Microsoft Games\\Microsoft Flight Simulator X";
                }
                if (MainDialog.Instance.actualSim == SIMULATOR.FSX_SE)
                {
                    return "C:\\Program Files (x86)\\Steam\\SteamApps\\common\\FSX";
                }
                if (MainDialog.Instance.actualSim == SIMULATOR.P3D_V1)
                {
                    return "C:\\Program Files (x86)\\Lockheed Martin\\Prepar3D";
                }
                if (MainDialog.Instance.actualSim == SIMULATOR.P3D_V2)
                {
                    return "C:\\Program Files (x86)\\Lockheed Martin\\Prepar3D v2";
                }
                if (MainDialog.Instance.actualSim == SIMULATOR.P3D_V3)
                {
                    return "C:\\Program Files (x86)\\Lockheed Martin\\Prepar3D v3";
                }
                if (MainDialog.Instance.actualSim == SIMULATOR.P3D_V4)
                {
                    return "C:\\Program Files\\Lockheed Martin\\Prepar3D v4";
                }
                if (MainDialog.Instance.actualSim == SIMULATOR.P3D_V5)
                {
                    return "C:\\Program Files\\Lockheed Martin\\Prepar3D v5";
                }
                if (MainDialog.Instance.actualSim == SIMULATOR.P3D_V6)
                {
                    return "C:\\Program Files\\Lockheed Martin\\Prepar3D v6";
                }                
            }
            return String.Empty;
        }

        /// <summary>
        /// Any exception while listing processes is reported as not running.
        /// </summary>
        public bool isProcessRunning(String name)
        {
            try
            {
                Process[] running = Process.GetProcessesByName(name);
                if (running.Length > 0)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        public void LaunchApp(String parameters)
        {
            String appPath = GetAppPath();
            if (appPath != null)
            {
                Process.Start(appPath, parameters);
            }
        }

        /// <summary>
        /// The install folder is read from the registry, with an empty string as the value default;
        /// embedded NUL characters are stripped before the executable name is joined on.
        /// </summary>
        public string GetAppPath()
        {
            String appPath = null;

            String sim = Registry.GetValue(APPREGPATH, APPREGKEY, "").ToString();
            sim = sim.Replace("\0", "");
            appPath = Path.Combine(sim, APPNAME);

            return appPath;
        }

        // helper to debug binary data
        public static void PrintByteArrayFromStream(FileStream fsSource, int length)
        {
            byte[] bytesFile = new byte[length];

            // Read from source.
            int nReadSource = fsSource.Read(bytesFile, 0, length);
            fsSource.Seek(-length, System.IO.SeekOrigin.Current);
            int pos = 0;
            foreach (byte test in bytesFile)
            {
                System.Console.WriteLine((pos++) + ": " + test.ToString("X2"));
            }
        }

        /// <summary>
        /// Copies the bundled icons and models folders under the current directory into the
        /// documents folders, creating the targets first; existing files are replaced only when
        /// overwrite is true.
        /// </summary>
        private void CopyIcons(bool overwrite)
        {
            if (!Directory.Exists(iconsFolder))
            {
                Directory.CreateDirectory(iconsFolder);
            }

            String orgPath = Directory.GetCurrentDirectory();
            orgPath = Path.Combine(orgPath, "icons");
            DirectoryInfo info = new DirectoryInfo(orgPath);
            if (info.Exists)
            {
                foreach (FileInfo fi in info.GetFiles())
                {
                    String pathTo = Path.Combine(iconsFolder, fi.Name);
                    if (!File.Exists(pathTo) || overwrite)
                        fi.CopyTo(pathTo, true);
                }
            }

            if (!Directory.Exists(modelsFolder))
            {
                Directory.CreateDirectory(modelsFolder);
            }

            orgPath = Directory.GetCurrentDirectory();
            orgPath = Path.Combine(orgPath, "models");
            info = new DirectoryInfo(orgPath);
            if (info.Exists)
            {
                foreach (FileInfo fi in info.GetFiles())
                {
                    String pathTo = Path.Combine(modelsFolder, fi.Name);
                    if (!File.Exists(pathTo) || overwrite)
                        fi.CopyTo(pathTo, true);
                }
            }
        }

    }
}
