/*
 * Builds Google Earth KML documents from the application settings, the parked-aircraft database
 * and live simulator data, and writes them to disk with XmlSerializer. Each export assembles a
 * tree of kml, Document, Folder and Placemark objects, formats every coordinate as longitude,
 * latitude and altitude text through profile.culture, and serializes the tree in one pass.
 * KmlExport zips a temporary folder into a KMZ archive, while the destination and live exports
 * write plain KML files. The two loop methods write small wrapper files whose NetworkLink makes
 * Google Earth reload the matching data file on a timer, so KmlExportLive or KmlExportDestinations
 * has to be called again for the view to change. Route lines come from the GetPlaceMarkLine
 * variants, which derive a climb and descent profile from the cruise altitude, and from
 * GetPlaceMarkLineDirect and GetRouteLine.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using WhereAreMyAircraft.Database;
using System.Collections.Generic;
using System.IO.Compression;
using WhereAreMyAircraft.Logbook;
using System.Reflection;

namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Keeps the two label styles, the user colour set and the random generator between calls, so
    /// the user's flight plan and logged route keep the same colours for as long as the same
    /// instance is used.
    /// </summary>
    public class KmlHandler
    {                

        /// <summary>
        /// Label style for parked aircraft, destination airfields and AI aircraft in the
        /// destination and live exports. KML colour strings are eight hex digits in alpha, blue,
        /// green, red order.
        /// </summary>
        private LabelStyle labelStyle;
        /// <summary>
        /// Label style for the user's own placemark in the destination and live exports.
        /// </summary>
        private LabelStyle userLabelStyle;

        /// <summary>
        /// Line and fill colours for the user's flight plan and logged route. It stays null until
        /// KmlExportLive or KmlExportLiveLoop first needs it and is then kept, so both lines and
        /// every later refresh share one colour pair.
        /// </summary>
        private ColorHolder userColors;

        /// <summary>
        /// Settings, paths and the aircraft position database are read through this reference on
        /// every export, so a changed setting takes effect on the next call without building a new
        /// handler.
        /// </summary>
        Definitions profile = Definitions.Instance;

        /// <summary>
        /// One generator for every colour, so colours drawn close together still differ.
        /// </summary>
        private Random ran = new Random();

        /// <summary>
        /// Both styles are built once and assigned by reference to every placemark that uses them,
        /// so changing a field of either one after construction changes all later exports.
        /// </summary>
        public KmlHandler()
        {
            labelStyle = new LabelStyle();
            labelStyle.color = "ff1478fa";
            labelStyle.colorMode = "normal";
            labelStyle.scale = 1.0;

            userLabelStyle = new LabelStyle();
            userLabelStyle.color = "ff99FF99";
            userLabelStyle.colorMode = "normal";
            userLabelStyle.scale = 1.0;
        }

        /// <summary>
        /// Full export: writes profile.kmzFile with no camera target and no flight plan. Because
        /// lookAtThisGuid is null, the finished archive is moved into profile.GeExportPath when
        /// that folder exists.
        /// </summary>
        public void KmlExportFull()
        {
            KmlExport(profile.kmzFile, null, null);
        }


        /// <summary>
        /// Focused export: writes profile.tempKmzFile, points the camera at the position whose guid
        /// matches, draws every pin at double size and adds the flight plan line when aifp is not
        /// null. This archive is never moved.
        /// </summary>
        public void KmlExportLookAt(string lookAtThisGuid, AiFlightPlan aifp)
        {
            KmlExport(profile.tempKmzFile, lookAtThisGuid, aifp);
        }

        /// <summary>
        /// Builds the KMZ in this order: create the kmltemp folder under profile.configPath,
        /// serialize the KML into it, copy the embedded pin image next to it when pin style 2 is
        /// selected, delete any old archive, zip the whole folder into kmzFileName, move the
        /// archive for full exports, then delete the folder. The old archive is deleted first
        /// because ZipFile.CreateFromDirectory throws when the target file already exists. Anything
        /// left in the folder is packed into the archive.
        /// </summary>
        private void KmlExport(string kmzFileName, string lookAtThisGuid, AiFlightPlan aifp)
        {
            string tempPath = Path.Combine(profile.configPath, "kmltemp");
            DirectoryInfo di = new DirectoryInfo(tempPath);
            if (!di.Exists) di.Create();

            string kmlFileName = Path.Combine(tempPath, "WAMA_Google_Maps_Export.kml");

            kml kmlData = new kml();
            kmlData.Document = new Document();
            kmlData.Document.name = "WhereAreMyAircraft position export";

            // The first stored position whose guid matches wins because of the break. If no
            // position matches, LookAt stays null and the viewer keeps its own camera.
            if (lookAtThisGuid != null) {                
                foreach (AircraftPosition position in profile.database.positions)
                {
                    if (position.guid.Equals(lookAtThisGuid))
                    {
                        kmlData.Document.LookAt = new LookAt();
                        kmlData.Document.LookAt.latitude = position.latitude;
                        kmlData.Document.LookAt.longitude = position.longitude;
                        // The camera target is 500 above the ground in relativeToGround mode, and
                        // KML altitudes are in meters.
                        kmlData.Document.LookAt.altitude = 500;
                        kmlData.Document.LookAt.altitudeMode = "relativeToGround";
                        break;
                    }
                }                
            }
            
            // This local style hides the labelStyle field. The KMZ exports therefore use the
            // configurable GeLabelColor, while the other exports use the fixed colour set in the
            // constructor.
            LabelStyle labelStyle = new LabelStyle();
            // The channels are taken in A, B, G, R order because KML wants alpha, blue, green, red
            // rather than the usual ARGB. For example, A=255, R=16, G=32 and B=48 give "FF302010".
            labelStyle.color = profile.GeLabelColor.A.ToString("X2") +
                profile.GeLabelColor.B.ToString("X2") +
                profile.GeLabelColor.G.ToString("X2") +
                profile.GeLabelColor.R.ToString("X2");            
            labelStyle.colorMode = "normal";
            labelStyle.scale = 1.0;

            kmlData.Document.folders = new List<Folder>();
            Folder folder = new Folder();
            folder.name = "My aircraft positons";
            folder.Placemarks = new List<Placemark>();

            // Makes one placemark per stored position, in database order. All of them share the
            // local label style object.
            foreach (AircraftPosition position in profile.database.positions) {
                Placemark placemark = new Placemark();
                placemark.name = position.title;
                // Year 1 is the year of DateTime's default value, so this catches a timestamp that
                // was never set. The fallback is the current time, which is replaced by the flight
                // file's last access time when that file exists. The result is written back onto
                // the database object, so later exports reuse it instead of working it out again.
                if (position.timestamp.Year == 1)
                {
                    position.timestamp = DateTime.Now;
                    FileInfo fileInfo = new FileInfo(position.flightFile);
                    if (fileInfo.Exists)
                        position.timestamp = fileInfo.LastAccessTimeUtc;
                }
                // ToUniversalTime shifts the local DateTime.Now value but leaves the Utc-kind file
                // time unchanged. The date text uses the thread culture, not profile.culture.
                placemark.description = "Parked here on " + position.timestamp.ToUniversalTime().ToString() + " UTC";
                placemark.Point = new Point();
                // KML coordinates put longitude first, then latitude, then altitude in meters. The
                // stored altitude is multiplied by Definitions.FeetInMeters and rounded to a whole
                // number, while both angles keep ten decimals. KML needs a dot as the decimal
                // separator, so profile.culture must format numbers that way.
                placemark.Point.coordinates = Math.Round(position.longitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(position.latitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(position.altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
                placemark.Style = new Style();
                placemark.Style.LabelStyle = labelStyle;
                placemark.Style.IconStyle = new IconStyle();
                placemark.Style.IconStyle.color = "ffffffff";
                placemark.Style.IconStyle.colorMode = "normal";
                placemark.Style.IconStyle.scale = 1.0;
                // Every pin in a focused export is doubled in size, not only the one the camera
                // targets.
                if (lookAtThisGuid != null)
                    placemark.Style.IconStyle.scale = 2.0;
                // A fraction hotSpot of 0.5, 0.5 anchors the centre of the image on the
                // coordinate, so a rotated icon turns about the position itself.
                placemark.Style.IconStyle.hotSpot = new hotSpot();
                placemark.Style.IconStyle.hotSpot.x = 0.5;
                placemark.Style.IconStyle.hotSpot.y = 0.5;
                placemark.Style.IconStyle.hotSpot.xunits = "fraction";
                placemark.Style.IconStyle.hotSpot.yunits = "fraction";
                // Pin style 1 is left unrotated. Every other style is turned to the aircraft
                // heading, which is stored in radians and rounded here to whole degrees.
                if (profile.SelectedGeIcon != 1)
                {
                    placemark.Style.IconStyle.heading = Math.Round(GeoCalc.RadiansToDegrees(position.heading));
                }
                placemark.Style.IconStyle.Icon = new Icon();
                // The selected index chooses the href here and, for style 2, also the file name
                // the embedded image is copied to, which keeps the two in step.
                placemark.Style.IconStyle.Icon.href = Definitions.GoogleEarthPins[profile.SelectedGeIcon];
                folder.Placemarks.Add(placemark);
            }
            kmlData.Document.folders.Add(folder);

            //Add AIFlightplan
            if (aifp != null){
                // The flight plan gets a new random line colour and fill colour on every call,
                // unlike the live view, which keeps userColors.
                folder = new Folder();
                folder.name = "Current Flightplan";
                folder.Placemarks = new List<Placemark>();
                string lineColor = getRandomColor();
                string polyColor = getRandomColor();
                folder.Placemarks.Add(GetPlaceMarkLine(aifp.waypoints, aifp.cruiseAlt, lineColor, polyColor));
                kmlData.Document.folders.Add(folder);
            }

            //Write file
            XmlSerializer serializer = new XmlSerializer(typeof(kml));

            // This StreamWriter constructor overwrites any existing file at kmlFileName. The
            // writer must be closed before zipping, so the KML is fully flushed when the folder is
            // packed.
            StreamWriter writer = new StreamWriter(kmlFileName);
            serializer.Serialize(writer, kmlData);
            writer.Close();

            //Copy icon?
            if (profile.SelectedGeIcon == 2)
            {
                // The embedded pin is written inside the temp folder under the same relative name
                // the placemarks reference. It is therefore packed into the KMZ and resolves
                // relative to the KML inside the archive.
                using (Stream source = Assembly.GetExecutingAssembly().GetManifestResourceStream("WhereAreMyAircraft.Resources.wamaicon.png"))
                {
                    using (Stream destination = File.Create(Path.Combine(tempPath, Definitions.GoogleEarthPins[profile.SelectedGeIcon])))
                    {
                        CopyStream(source, destination);
                    }
                }
            }


            //Delete potential old versions
            if (File.Exists(kmzFileName))
                File.Delete(kmzFileName);

            //Compress and save
            ZipFile.CreateFromDirectory(tempPath, kmzFileName);

            //Copy kmz to ge_addon_path
            if (lookAtThisGuid == null) {
                // Only full exports are moved. A focused export keeps its archive at
                // profile.tempKmzFile. File.Move does not overwrite, which is why an existing file
                // with the same name in the target folder is deleted first.
                if (Directory.Exists(profile.GeExportPath))
                { //if G:\Users\Username\AppData\Roaming\Google\GoogleEarth\AddOns\Photos exists...
                    FileInfo fileInfo = new FileInfo(kmzFileName);
                    string newFilePath = Path.Combine(profile.GeExportPath, fileInfo.Name);
                    if (File.Exists(newFilePath))
                        File.Delete(newFilePath);
                    File.Move(kmzFileName,newFilePath);
                }
            }
        
            // Deletes the folder recursively, together with its KML and any copied icon, so the
            // next export starts from an empty kmltemp.
            di.Delete(true);
        }

        /// <summary>
        /// Draws a flight plan as one extruded or flat line at absolute altitudes with the caller's
        /// colours. A waypoint with a nonzero Altitude keeps that altitude. A waypoint at 0 gets a
        /// profile value: it climbs linearly over the first lookAheadDist of route distance, holds
        /// cruiseAlt in the middle, and descends linearly over the last lookAheadDist.
        /// </summary>
        private Placemark GetPlaceMarkLine(List<GeoLocation> wpList, double cruiseAlt, string lineColor, string polyColor)
        {
            Placemark placemark = new Placemark();
            placemark.name = "";
            placemark.description = "";
            placemark.Style = new Style();
            placemark.Style.LineStyle = new LineStyle();
            // The "af" and "7f" alpha prefixes make the line and the fill partly transparent, and
            // the random part supplies the other six hex digits.
            placemark.Style.LineStyle.color = "af" + lineColor;
            placemark.Style.LineStyle.width = 4;
            placemark.Style.PolyStyle = new PolyStyle();
            placemark.Style.PolyStyle.color = "7f" + polyColor;
            placemark.LineString = new LineString();
            placemark.LineString.altitudeMode = "absolute";
            // With extrude on, Google Earth draws a wall from the line down to the ground.
            // GeRouteExtrude switches it per export.
            placemark.LineString.tesselate = 1;
            if (profile.GeRouteExtrude){
                placemark.LineString.extrude = 1;
            }
            else{
                placemark.LineString.extrude = 0;
            }
                        
            string coordinates = "";            
            
            double pos = 0.0;
            double dist = 0.0;
            // Worked example: a cruiseAlt of 36000 gives 36000 / 30 = 1200, then / 60 = 20, then *
            // 3.6 = 72, so each ramp spans 72 units of route distance.
            double lookAheadDist = cruiseAlt / 30.0 / 60.0 * 3.6;
            // First pass: sums all leg lengths, each being distanceFeet divided by NmInFeet, so
            // dist starts as the total route length. An empty or single-point list leaves it at 0.
            for (int i = 0; i < wpList.Count; i++){
                GeoLocation currWP = wpList[i];
                if (i > 0) dist += GeoCalc.distanceFeet(currWP, wpList[i - 1])/Definitions.NmInFeet;
            }
            // Second pass: before each waypoint's altitude is worked out, pos grows by the leg
            // just flown and dist shrinks by the same amount. This makes pos the distance from the
            // start and dist the distance still to go.
            for (int i = 0; i < wpList.Count; i++){
                GeoLocation currWP = wpList[i];
                if (i > 0){
                    pos += GeoCalc.distanceFeet(currWP, wpList[i - 1]) / Definitions.NmInFeet;
                    dist -= GeoCalc.distanceFeet(currWP, wpList[i - 1]) / Definitions.NmInFeet;
                }
                
                double alt = currWP.Altitude;
                // Worked example with cruiseAlt 36000 (ramp 72) on a 200-long route. A waypoint at
                // pos 36 gets 36000 * 36 / 72 = 18000. One at pos 100 keeps 36000. One at pos 170,
                // with 30 left, gets 36000 * 30 / 72 = 15000.
                if (alt == 0.0)
                {
                    alt = cruiseAlt;
                    if (pos <= lookAheadDist)
                    {
                        alt = cruiseAlt * pos / lookAheadDist;
                    }
                    // This check runs after the climb check. On a route shorter than two ramps,
                    // the descent value replaces the climb value wherever both apply, and the last
                    // line caps the result at cruiseAlt.
                    if (dist <= lookAheadDist)
                    {
                        alt = cruiseAlt * dist / lookAheadDist;
                    }
                    if (alt > cruiseAlt) alt = cruiseAlt;
                }

                // Each tuple ends with a newline, since KML accepts whitespace between coordinate
                // tuples. The altitude goes from feet to meters the same way as for the pins.
                coordinates = coordinates +
                    Math.Round(currWP.Longitude, 10).ToString("F10", profile.culture) + "," +
                    Math.Round(currWP.Latitude, 10).ToString("F10", profile.culture) + "," +
                    Math.Round(alt * Definitions.FeetInMeters, 0).ToString("F0", profile.culture) + "\n";
            }
            placemark.LineString.coordinates = coordinates;

            return placemark;
        }

        /// <summary>
        /// Draws the logged route exactly as recorded: one tuple per LogSet, in list order, each at
        /// its own logged altitude converted with FeetInMeters. No profile and no extra points are
        /// added. An empty list gives an empty coordinate string.
        /// </summary>
        internal Placemark GetRouteLine(List<LogSet> wpList, ColorHolder colors)
        {
            Placemark placemark = new Placemark();
            placemark.name = "";
            placemark.description = "";
            placemark.Style = new Style();
            placemark.Style.LineStyle = new LineStyle();
            // The caller's ColorHolder supplies the six colour digits, so the route matches the
            // flight plan drawn with the same holder.
            placemark.Style.LineStyle.color = "af" + colors.lineColor;
            placemark.Style.LineStyle.width = 4;
            placemark.Style.PolyStyle = new PolyStyle();
            placemark.Style.PolyStyle.color = "7f" + colors.fillColor;
            placemark.LineString = new LineString();
            placemark.LineString.altitudeMode = "absolute";
            placemark.LineString.tesselate = 1;
            if (profile.GeRouteExtrude){
                placemark.LineString.extrude = 1;
            }
            else{
                placemark.LineString.extrude = 0;
            }

            string coordinates = "";
            for (int i = 0; i < wpList.Count; i++){
                LogSet currWP = wpList[i];
                coordinates = coordinates +
                    Math.Round(currWP.longitude, 10).ToString("F10", profile.culture) + "," +
                    Math.Round(currWP.latitude, 10).ToString("F10", profile.culture) + "," +
                    Math.Round(currWP.altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture) + "\n";

            }
            placemark.LineString.coordinates = coordinates;

            return placemark;
        }

        /// <summary>
        /// Returns six lowercase hex digits from three random bytes. For example, 10, 255 and 0
        /// give "0aff00", which the callers prefix with an alpha pair such as "af".
        /// </summary>
        private string getRandomColor()
        {
            int r = ran.Next(0, 256);
            int g = ran.Next(0, 256);
            int b = ran.Next(0, 256);

            return r.ToString("x2") + g.ToString("x2") + b.ToString("x2");
        }

        /// <summary>
        /// Copies in 8 KiB chunks until Read returns 0, writing only the bytes actually read each
        /// time. It neither flushes nor closes either stream, so the callers' using blocks do that.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[8 * 1024];
            int len;
            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, len);
            }
        }

        /// <summary>
        /// Writes WAMA_Destinations.kml into profile.wamaDocumentsPath with three folders: the
        /// user's position, the destination airfields (each with a direct line from the user), and
        /// the parked aircraft. It returns the file path, which KmlDestinationLiveLoop points its
        /// NetworkLink at.
        /// </summary>
        public string KmlExportDestinations(GeoLocation userPosition, List<AirportInformation> airportResults)
        {            
            string xmlFile = Path.Combine(profile.wamaDocumentsPath, "WAMA_Destinations.kml");

            kml kmlData = new kml();
            kmlData.Document = new Document();

            kmlData.Document.folders = new List<Folder>();
            Folder folder = new Folder();
            folder.name = "User position";
            folder.Placemarks = new List<Placemark>();

            Placemark placemark = new Placemark();
            placemark.name = "User";
            placemark.description = "";
            placemark.Point = new Point();
            // The user point is placed relativeToGround, so its stored altitude is drawn as height
            // above the terrain.
            placemark.Point.altitudeMode = "relativeToGround";
            placemark.Point.coordinates = Math.Round(userPosition.Longitude, 10).ToString("F10", profile.culture) + "," +
                                Math.Round(userPosition.Latitude, 10).ToString("F10", profile.culture) + "," +
                                Math.Round(userPosition.Altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
            placemark.Style = new Style();
            placemark.Style.LabelStyle = userLabelStyle;
            placemark.Style.IconStyle = new IconStyle();
            placemark.Style.IconStyle.color = "ff99FF99";
            placemark.Style.IconStyle.colorMode = "normal";
            placemark.Style.IconStyle.scale = 1.0;
            placemark.Style.IconStyle.hotSpot = new hotSpot();
            placemark.Style.IconStyle.hotSpot.x = 0.5;
            placemark.Style.IconStyle.hotSpot.y = 0.5;
            placemark.Style.IconStyle.hotSpot.xunits = "fraction";
            placemark.Style.IconStyle.hotSpot.yunits = "fraction";
            // The heading here is converted from radians but not rounded, unlike the
            // parked-aircraft pins.
            placemark.Style.IconStyle.heading = GeoCalc.RadiansToDegrees(userPosition.Heading);
            placemark.Style.IconStyle.Icon = new Icon();
            placemark.Style.IconStyle.Icon.href = "http://maps.google.com/mapfiles/kml/shapes/airports.png";

            folder.Placemarks.Add(placemark);
            kmlData.Document.folders.Add(folder);

            folder = new Folder();
            folder.name = "Destination airfields";
            folder.Placemarks = new List<Placemark>();

            // One colour pair is drawn per call and shared by every destination line, so all the
            // lines from this export look alike.
            string lineColor = getRandomColor();
            string polyColor = getRandomColor();

            foreach(AirportInformation airport in airportResults){
                placemark = new Placemark();
                placemark.name = airport.icao;
                placemark.description = airport.description;
                placemark.Point = new Point();
                placemark.Point.altitudeMode = "relativeToGround";
                // Airfield pins are placed 50 above the ground, and Math.Round(50.0, 0) formats as
                // "50".
                placemark.Point.coordinates = Math.Round(airport.longitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(airport.latitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(50.0, 0).ToString("F0", profile.culture);
                placemark.Style = new Style();
                placemark.Style.LabelStyle = labelStyle;
                placemark.Style.IconStyle = new IconStyle();
                placemark.Style.IconStyle.color = "ffffffff";
                placemark.Style.IconStyle.colorMode = "normal";
                placemark.Style.IconStyle.scale = 1.0;
                placemark.Style.IconStyle.hotSpot = new hotSpot();
                placemark.Style.IconStyle.hotSpot.x = 0.5;
                placemark.Style.IconStyle.hotSpot.y = 0.5;
                placemark.Style.IconStyle.hotSpot.xunits = "fraction";
                placemark.Style.IconStyle.hotSpot.yunits = "fraction";
                placemark.Style.IconStyle.heading = 0;
                placemark.Style.IconStyle.Icon = new Icon();
                placemark.Style.IconStyle.Icon.href = "http://maps.google.com/mapfiles/kml/shapes/airports.png";

                folder.Placemarks.Add(placemark);

                // Each airport adds two placemarks in a row: its pin, then a direct line from the
                // user's position to the airport's MyLocation.
                folder.Placemarks.Add(GetPlaceMarkLineDirect(userPosition, airport.MyLocation, lineColor, polyColor));
            }

            kmlData.Document.folders.Add(folder);

            folder = new Folder();
            folder.name = "My aircraft positons";
            folder.Placemarks = new List<Placemark>();

            foreach (AircraftPosition position in profile.database.positions)
            {
                placemark = new Placemark();
                placemark.name = position.title;
                // The same unset-timestamp fallback as in KmlExport, also written back onto the
                // database object.
                if (position.timestamp.Year == 1)
                {
                    position.timestamp = DateTime.Now;
                    FileInfo fileInfo = new FileInfo(position.flightFile);
                    if (fileInfo.Exists)
                        position.timestamp = fileInfo.LastAccessTimeUtc;
                }
                placemark.description = "Parked here on " + position.timestamp.ToUniversalTime().ToString() + " UTC";
                placemark.Point = new Point();
                placemark.Point.coordinates = Math.Round(position.longitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(position.latitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(position.altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
                placemark.Style = new Style();
                placemark.Style.LabelStyle = labelStyle;
                placemark.Style.IconStyle = new IconStyle();
                placemark.Style.IconStyle.color = "ffffffff";
                placemark.Style.IconStyle.colorMode = "normal";
                placemark.Style.IconStyle.scale = 1.0;
                placemark.Style.IconStyle.hotSpot = new hotSpot();
                placemark.Style.IconStyle.hotSpot.x = 0.5;
                placemark.Style.IconStyle.hotSpot.y = 0.5;
                placemark.Style.IconStyle.hotSpot.xunits = "fraction";
                placemark.Style.IconStyle.hotSpot.yunits = "fraction";
                if (profile.SelectedGeIcon != 1)
                {
                    placemark.Style.IconStyle.heading = Math.Round(GeoCalc.RadiansToDegrees(position.heading));
                }
                placemark.Style.IconStyle.Icon = new Icon();
                placemark.Style.IconStyle.Icon.href = Definitions.GoogleEarthPins[profile.SelectedGeIcon];
                folder.Placemarks.Add(placemark);
            }
            kmlData.Document.folders.Add(folder);

            // The pin image is copied only when it is missing and is never overwritten. It goes
            // into the same folder as this KML, so the relative href used by the placemarks
            // resolves next to the file.
            if (profile.SelectedGeIcon == 2)
            {
                string path = Path.Combine(profile.wamaDocumentsPath, Definitions.GoogleEarthPins[profile.SelectedGeIcon]);
                if (!File.Exists(path))
                {
                    using (Stream source = Assembly.GetExecutingAssembly().GetManifestResourceStream("WhereAreMyAircraft.Resources.wamaicon.png"))
                    {
                        using (Stream destination = File.Create(path))
                        {
                            CopyStream(source, destination);
                        }
                    }
                }
            }

            XmlSerializer serializer = new XmlSerializer(typeof(kml));
            StreamWriter writer = new StreamWriter(xmlFile);
            serializer.Serialize(writer, kmlData);
            writer.Close();

            return xmlFile;
        }

        /// <summary>
        /// Writes a wrapper KML whose NetworkLink reloads WAMA_Destinations.kml every second. The
        /// camera starts over the user's position at 20000 above the ground.
        /// </summary>
        public string KmlDestinationLiveLoop(GeoLocation userPosition){

            string xmlFile = Path.Combine(profile.wamaDocumentsPath, "WAMA_Destinations_Loop.kml");

            kml kmlData = new kml();
            kmlData.Document = new Document();
            kmlData.Document.name = "WAMA destination finder live loop";
            kmlData.Document.LookAt = new LookAt();
            kmlData.Document.LookAt.latitude = userPosition.Latitude;
            kmlData.Document.LookAt.longitude = userPosition.Longitude;
            kmlData.Document.LookAt.altitude = 20000.0;
            kmlData.Document.LookAt.altitudeMode = "relativeToGround";

            kmlData.Document.NetworkLink = new NetworkLink();
            // flyToView "0" leaves the camera where the user left it after each reload.
            // refreshVisibility "0" lets the user's visibility toggles survive reloads. KML
            // refresh intervals are given in seconds.
            kmlData.Document.NetworkLink.flyToView = "0";
            kmlData.Document.NetworkLink.refreshVisibility = "0";
            kmlData.Document.NetworkLink.Link = new Link();
            string liveFile = Path.Combine(profile.wamaDocumentsPath, "WAMA_Destinations.kml");
            kmlData.Document.NetworkLink.Link.href = liveFile;
            kmlData.Document.NetworkLink.Link.refreshMode = "onInterval";
            kmlData.Document.NetworkLink.Link.refreshInterval = "1";

            XmlSerializer serializer = new XmlSerializer(typeof(kml));
            StreamWriter writer = new StreamWriter(xmlFile);
            serializer.Serialize(writer, kmlData);
            writer.Close();

            return xmlFile;
        }        

        /// <summary>
        /// Rewrites Wama_Live.kml in profile.GeLivePath with the user aircraft, the optional flight
        /// plan and logged route, the parked aircraft and the AI traffic. The camera is centred on
        /// the user. The file is overwritten on each call and reloaded through the loop file
        /// written by KmlExportLiveLoop.
        /// </summary>
        public void KmlExportLive(GeoLocation userPosition, List<AiAircraft> aiAircraft, 
                        AiFlightPlan userFp, List<LogSet> userRoute)
        {
            string file = Path.Combine(profile.GeLivePath, "Wama_Live.kml");

            kml kmlData = new kml();

            kmlData.Document = new Document();
            kmlData.Document.name = "WAMA live view";
            kmlData.Document.Placemarks = new List<Placemark>();
            kmlData.Document.folders = new List<Folder>();
            Folder folder = new Folder();
            folder.name = "User position";
            folder.Placemarks = new List<Placemark>();
                        
            Placemark placemark = new Placemark();

            // When labels are on with 3D models, the name and altitude go on a separate point
            // placemark with an invisible icon, added directly to Document.Placemarks, and the
            // model placemark stays unnamed. When labels are on without models, the icon placemark
            // carries the name itself. When labels are off, no name is set.
            if (profile.GeShowAircraftLabels){
                if (profile.GeUseAircraft3DModels){
                    Placemark labelPlacemark = new Placemark();
                    labelPlacemark.name = "User";
                    labelPlacemark.description = "Alt: " + Math.Round(userPosition.Altitude).ToString() + "ft";
                    labelPlacemark.Point = new Point();
                    labelPlacemark.Point.altitudeMode = "absolute";
                    labelPlacemark.Point.coordinates = Math.Round(userPosition.Longitude, 10).ToString("F10", profile.culture) + "," +
                                                Math.Round(userPosition.Latitude, 10).ToString("F10", profile.culture) + "," +
                                                Math.Round(userPosition.Altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
                    labelPlacemark.Style = new Style();
                    labelPlacemark.Style.LabelStyle = labelStyle;
                    labelPlacemark.Style.IconStyle = new IconStyle();
                    labelPlacemark.Style.IconStyle.Icon = new Icon();
                    // This relative href, like the models and icons paths below, is resolved
                    // against the folder of the KML file, so those subfolders have to sit in
                    // GeLivePath.
                    labelPlacemark.Style.IconStyle.Icon.href = "icons/invisible.png";
                    kmlData.Document.Placemarks.Add(labelPlacemark);
                }
                else {
                    placemark.name = "User";
                }
            }
            placemark.description = "";
            placemark.Point = new Point();
            placemark.Point.altitudeMode = "absolute";
            placemark.Point.coordinates = Math.Round(userPosition.Longitude, 10).ToString("F10", profile.culture) + "," +
                                        Math.Round(userPosition.Latitude, 10).ToString("F10", profile.culture) + "," +
                                        Math.Round(userPosition.Altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);

            placemark.Style = new Style();
            placemark.Style.LabelStyle = userLabelStyle;
            placemark.Style.IconStyle = new IconStyle();
            placemark.Style.IconStyle.color = "ff99FF99";
            placemark.Style.IconStyle.colorMode = "normal";
            placemark.Style.IconStyle.scale = 1.0;
            placemark.Style.IconStyle.hotSpot = new hotSpot();
            placemark.Style.IconStyle.hotSpot.x = 0.5;
            placemark.Style.IconStyle.hotSpot.y = 0.5;
            placemark.Style.IconStyle.hotSpot.xunits = "fraction";
            placemark.Style.IconStyle.hotSpot.yunits = "fraction";
            // The icon heading is used only in icon mode, because the model branch discards
            // IconStyle.
            placemark.Style.IconStyle.heading = GeoCalc.RadiansToDegrees(userPosition.Heading);
            placemark.Style.IconStyle.Icon = new Icon();

            // In model mode IconStyle is set to null so that no icon is drawn alongside the model.
            // Position, orientation and scale then move to the Model element.
            if (profile.GeUseAircraft3DModels){
                placemark.Style.IconStyle = null;
                Model model = new Model();
                // A KML id is an XML ID: it starts with a letter and is unique in the document.
                model.id = "user";
                model.altitudeMode = "absolute";
                model.Location = new Location();

                model.Location.longitude = Math.Round(userPosition.Longitude, 10).ToString("F10", profile.culture);
                model.Location.latitude = Math.Round(userPosition.Latitude, 10).ToString("F10", profile.culture);
                model.Location.altitude = Math.Round(userPosition.Altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
                model.Orientation = new Orientation();

                // Orientation angles are converted from radians and formatted with one decimal.
                // For example, a Pitch of 0.1 radians becomes tilt "5.7".
                model.Orientation.heading = Math.Round(GeoCalc.RadiansToDegrees(userPosition.Heading), 1).ToString("F1", profile.culture);
                model.Orientation.tilt = Math.Round(GeoCalc.RadiansToDegrees(userPosition.Pitch), 1).ToString("F1", profile.culture);
                model.Orientation.roll = Math.Round(GeoCalc.RadiansToDegrees(userPosition.Bank), 1).ToString("F1", profile.culture);
                model.Scale = new Scale();

                // Model scale is ten times GeAircraftModelSize on every axis. For example, a size
                // of 1.5 gives "15.0".
                model.Scale.x = (10 * profile.GeAircraftModelSize).ToString("F1", profile.culture);
                model.Scale.y = (10 * profile.GeAircraftModelSize).ToString("F1", profile.culture);
                model.Scale.z = (10 * profile.GeAircraftModelSize).ToString("F1", profile.culture);

                model.Link = new Link();

                // The model file is chosen from engine count, engine type and wingspan by
                // getPlaneModel.
                model.Link.href = getPlaneModel(userPosition.NumberOfEngines, userPosition.EngineType, userPosition.Wingspan);

                // refreshMode "once" fetches the model file a single time instead of on every
                // refresh of the link.
                model.Link.refreshMode = "once";

                model.ResourceMap = new ResourceMap();
                model.ResourceMap.aliases = new List<Alias>();

                placemark.Model = model;
            }
            else{
                // Icon mode scales the icon to 1.5 times the size setting. For example, a size of
                // 2 gives 3.0.
                placemark.Style.IconStyle.scale = 1.5 * profile.GeAircraftModelSize;
                placemark.Style.IconStyle.Icon.href = getPlaneIcon(userPosition.NumberOfEngines, userPosition.EngineType);
            }

            folder.Placemarks.Add(placemark);
            kmlData.Document.folders.Add(folder);

            if (userFp != null){
                folder = new Folder();
                folder.name = "My Flightplan";
                folder.Placemarks = new List<Placemark>();
                // The colours are created on first use and then kept, so the plan line keeps its
                // colour across refreshes. This call also adds points to userFp.waypoints when it
                // has two entries.
                if (userColors == null) userColors = new ColorHolder("user");
                folder.Placemarks.Add(GetPlaceMarkLine(userFp.waypoints, userFp.cruiseAlt, userColors));
                kmlData.Document.folders.Add(folder);
            }

            if (userRoute != null){
                folder = new Folder();
                folder.name = "My Current Route";
                folder.Placemarks = new List<Placemark>();
                if (userColors == null) userColors = new ColorHolder("user");
                // Uses the same userColors as the flight plan, so the planned line and the flown
                // line share one colour pair.
                folder.Placemarks.Add(GetRouteLine(userRoute, userColors));
                kmlData.Document.folders.Add(folder);
            }
            
            folder = new Folder();
            folder.name = "My aircraft positons";
            folder.Placemarks = new List<Placemark>();

            foreach (AircraftPosition position in profile.database.positions)
            {
                placemark = new Placemark();
                placemark.name = position.title;
                if (position.timestamp.Year == 1)
                {
                    position.timestamp = DateTime.Now;
                    FileInfo fileInfo = new FileInfo(position.flightFile);
                    if (fileInfo.Exists)
                        position.timestamp = fileInfo.LastAccessTimeUtc;
                }
                placemark.description = "Parked here on " + position.timestamp.ToUniversalTime().ToString() + " UTC";
                placemark.Point = new Point();
                placemark.Point.coordinates = Math.Round(position.longitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(position.latitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(position.altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
                placemark.Style = new Style();
                placemark.Style.LabelStyle = labelStyle;
                placemark.Style.IconStyle = new IconStyle();
                placemark.Style.IconStyle.color = "ffffffff";
                placemark.Style.IconStyle.colorMode = "normal";
                placemark.Style.IconStyle.scale = 1.0;                
                placemark.Style.IconStyle.hotSpot = new hotSpot();
                placemark.Style.IconStyle.hotSpot.x = 0.5;
                placemark.Style.IconStyle.hotSpot.y = 0.5;
                placemark.Style.IconStyle.hotSpot.xunits = "fraction";
                placemark.Style.IconStyle.hotSpot.yunits = "fraction";
                if (profile.SelectedGeIcon != 1)
                {
                    placemark.Style.IconStyle.heading = Math.Round(GeoCalc.RadiansToDegrees(position.heading));
                }
                placemark.Style.IconStyle.Icon = new Icon();
                placemark.Style.IconStyle.Icon.href = Definitions.GoogleEarthPins[profile.SelectedGeIcon];

                // For pin style 2 the href is the absolute path in wamaDocumentsPath, because this
                // KML lives in GeLivePath, where a relative name would not find the copied image.
                // The image is copied only if it is missing.
                if (profile.SelectedGeIcon == 2)
                {
                    string path = Path.Combine(profile.wamaDocumentsPath, Definitions.GoogleEarthPins[profile.SelectedGeIcon]);
                    placemark.Style.IconStyle.Icon.href = path;
                    if (!File.Exists(path))
                    {
                        using (Stream source = Assembly.GetExecutingAssembly().GetManifestResourceStream("WhereAreMyAircraft.Resources.wamaicon.png"))
                        {
                            using (Stream destination = File.Create(path))
                            {
                                CopyStream(source, destination);
                            }
                        }
                    }
                }
                folder.Placemarks.Add(placemark);
            }
            kmlData.Document.folders.Add(folder);
            
            List<UInt32> showingObjectIds = new List<UInt32>();

            folder = new Folder();
            folder.name = "Simulator AI aircraft";
            folder.Placemarks = new List<Placemark>();
            
            // Each AI aircraft follows the same label, icon and model rules as the user aircraft,
            // using its own position, engine data and wingspan.
            foreach (AiAircraft ac in aiAircraft){
                placemark = new Placemark();

                if (profile.GeShowAircraftLabels){
                    if (profile.GeUseAircraft3DModels){
                        Placemark labelPlacemark = new Placemark();
                        labelPlacemark.name = ac.nameId;
                        labelPlacemark.description = ac.planeModel + "\nAlt: " + Math.Round(ac.CurrentLoc.Altitude).ToString() + "ft";
                        labelPlacemark.Point = new Point();
                        labelPlacemark.Point.altitudeMode = "absolute";
                        labelPlacemark.Point.coordinates = Math.Round(ac.CurrentLoc.Longitude, 10).ToString("F10", profile.culture) + "," +
                                                    Math.Round(ac.CurrentLoc.Latitude, 10).ToString("F10", profile.culture) + "," +
                                                    Math.Round(ac.CurrentLoc.Altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
                        labelPlacemark.Style = new Style();
                        labelPlacemark.Style.LabelStyle = labelStyle;
                        labelPlacemark.Style.IconStyle = new IconStyle();
                        labelPlacemark.Style.IconStyle.Icon = new Icon();
                        labelPlacemark.Style.IconStyle.Icon.href = "icons/invisible.png";
                        kmlData.Document.Placemarks.Add(labelPlacemark);
                    }
                    else{
                        placemark.name = ac.nameId;
                    }
                }

                showingObjectIds.Add(ac.objectId);
                // The description is HTML, so "<BR>" breaks the balloon text into model, airline
                // with flight number, and altitude in feet.
                placemark.description =  " " + ac.planeModel + "<BR>" + ac.airline + " " + ac.flightnumber +
                    "<BR>" + "Alt: " + Math.Round(ac.CurrentLoc.Altitude).ToString() + "ft";
                placemark.Point = new Point();
                placemark.Point.altitudeMode = "absolute";
                placemark.Point.coordinates = Math.Round(ac.CurrentLoc.Longitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(ac.CurrentLoc.Latitude, 10).ToString("F10", profile.culture) + "," +
                                            Math.Round(ac.CurrentLoc.Altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
                placemark.Style = new Style();

                placemark.Style.IconStyle = new IconStyle();
                placemark.Style.LabelStyle = labelStyle;
                placemark.Style.IconStyle.color = "ffffffff";
                placemark.Style.IconStyle.colorMode = "normal";
                placemark.Style.IconStyle.scale = 1.0;                
                placemark.Style.IconStyle.hotSpot = new hotSpot();
                placemark.Style.IconStyle.hotSpot.x = 0.5;
                placemark.Style.IconStyle.hotSpot.y = 0.5;
                placemark.Style.IconStyle.hotSpot.xunits = "fraction";
                placemark.Style.IconStyle.hotSpot.yunits = "fraction";
                placemark.Style.IconStyle.heading = GeoCalc.RadiansToDegrees(ac.CurrentLoc.Heading);
                placemark.Style.IconStyle.Icon = new Icon();
  
                if (profile.GeUseAircraft3DModels){
                    placemark.Style.IconStyle = null;
                    Model model = new Model();
                    // The id is "ai" followed by objectId, which keeps it clear of the user's
                    // "user" id. It stays unique only while the objectIds in aiAircraft are
                    // distinct.
                    model.id = "ai" + ac.objectId.ToString();
                    model.altitudeMode = "absolute";
                    model.Location = new Location();

                    model.Location.longitude = Math.Round(ac.CurrentLoc.Longitude, 10).ToString("F10", profile.culture);
                    model.Location.latitude = Math.Round(ac.CurrentLoc.Latitude, 10).ToString("F10", profile.culture);
                    model.Location.altitude = Math.Round(ac.CurrentLoc.Altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
                    model.Orientation = new Orientation();

                    model.Orientation.heading = Math.Round(GeoCalc.RadiansToDegrees(ac.CurrentLoc.Heading), 1).ToString("F1", profile.culture);
                    model.Orientation.tilt = Math.Round(GeoCalc.RadiansToDegrees(ac.CurrentLoc.Pitch), 1).ToString("F1", profile.culture);
                    model.Orientation.roll = Math.Round(GeoCalc.RadiansToDegrees(ac.CurrentLoc.Bank), 1).ToString("F1", profile.culture);
                    model.Scale = new Scale();

                    model.Scale.x = (10 * profile.GeAircraftModelSize).ToString("F1", profile.culture);
                    model.Scale.y = (10 * profile.GeAircraftModelSize).ToString("F1", profile.culture);
                    model.Scale.z = (10 * profile.GeAircraftModelSize).ToString("F1", profile.culture);
                    
                    model.Link = new Link();                    

                    model.Link.href = getPlaneModel(ac.numberOfEngines, ac.engineType, ac.wingspan);

                    model.Link.refreshMode = "once";

                    model.ResourceMap = new ResourceMap();
                    model.ResourceMap.aliases = new List<Alias>();

                    placemark.Model = model;
                }
                else{
                    placemark.Style.IconStyle.scale = 1.5 * profile.GeAircraftModelSize;
                    placemark.Style.IconStyle.Icon.href = getPlaneIcon(ac.numberOfEngines, ac.engineType);
                }

                folder.Placemarks.Add(placemark);                
            }
            kmlData.Document.folders.Add(folder);

            kmlData.Document.LookAt = new LookAt();
            kmlData.Document.LookAt.latitude = userPosition.Latitude;
            kmlData.Document.LookAt.longitude = userPosition.Longitude;
            // The camera height is 60 multiplied by NmInFeet and FeetInMeters, the same factors
            // used elsewhere to turn route distance into feet and feet into KML meters.
            kmlData.Document.LookAt.altitude = 60.0 * Definitions.NmInFeet * Definitions.FeetInMeters;
            kmlData.Document.LookAt.altitudeMode = "relativeToGround";
            

            XmlSerializer serializer = new XmlSerializer(typeof(kml));
            StreamWriter writer = new StreamWriter(file);
            serializer.Serialize(writer, kmlData);
            writer.Close();

        }

        /// <summary>
        /// Writes WAMA_Live_Loop.kml, whose NetworkLink reloads Wama_Live.kml every GeLiveInterval,
        /// and returns its path. It needs to be written once, while KmlExportLive keeps rewriting
        /// the target file.
        /// </summary>
        public string KmlExportLiveLoop(GeoLocation userPosition)
        {

            string liveLoopFile = Path.Combine(profile.GeLivePath, "WAMA_Live_Loop.kml");

            kml kmlData = new kml();
            kmlData.Document = new Document();
            kmlData.Document.name = "WAMA live loop";
            kmlData.Document.LookAt = new LookAt();
            kmlData.Document.LookAt.latitude = userPosition.Latitude;
            kmlData.Document.LookAt.longitude = userPosition.Longitude;
            // GeFollowAltitude is scaled by 1000. For example, a setting of 15 puts the starting
            // camera 15000 above the ground.
            kmlData.Document.LookAt.altitude = profile.GeFollowAltitude * 1000.0;
            kmlData.Document.LookAt.altitudeMode = "relativeToGround";

            kmlData.Document.NetworkLink = new NetworkLink();
            kmlData.Document.NetworkLink.flyToView = "0";
            kmlData.Document.NetworkLink.refreshVisibility = "0";
            kmlData.Document.NetworkLink.Link = new Link();
            string liveFile = Path.Combine(profile.GeLivePath, "Wama_Live.kml");
            // When networked, the link points at the same file name under GeRemotePath, so a
            // viewer on another machine reads the file through that path.
            if (profile.GeIsNetworked){
                liveFile = Path.Combine(profile.GeRemotePath, "Wama_Live.kml");
            }

            kmlData.Document.NetworkLink.Link.href = liveFile;
            kmlData.Document.NetworkLink.Link.refreshMode = "onInterval";
            // The interval value is written as text and is read by Google Earth as seconds.
            kmlData.Document.NetworkLink.Link.refreshInterval = profile.GeLiveInterval.ToString();

            XmlSerializer serializer = new XmlSerializer(typeof(kml));
            StreamWriter writer = new StreamWriter(liveLoopFile);
            serializer.Serialize(writer, kmlData);
            writer.Close();
            
            // Creates the user colours now if they are missing, so the first KmlExportLive after
            // this call finds them already set.
            if(userColors == null) userColors = new ColorHolder("user");
            return liveLoopFile;

        }

        

        /// <summary>
        /// Draws a relativeToGround line from origin to target as a raised arc. The two end points
        /// sit at 2500 and every intermediate point at 10000, and the intermediate points are
        /// spaced along the path so the line does not cut straight through the globe.
        /// </summary>
        private Placemark GetPlaceMarkLineDirect(GeoLocation origin, GeoLocation target, string lineColor, string polyColor){

            Placemark placemark = new Placemark();
            placemark.name = "";
            placemark.description = "";
            placemark.Style = new Style();
            placemark.Style.LineStyle = new LineStyle();
            placemark.Style.LineStyle.color = "af" + lineColor;
            placemark.Style.LineStyle.width = 4;
            placemark.Style.PolyStyle = new PolyStyle();
            placemark.Style.PolyStyle.color = "7f" + polyColor;
            placemark.LineString = new LineString();
            placemark.LineString.altitudeMode = "relativeToGround";
            placemark.LineString.tesselate = 1;
            if (profile.GeRouteExtrude){
                placemark.LineString.extrude = 1;
            }
            else{
                placemark.LineString.extrude = 0;
            }

            string coordinates = Math.Round(origin.Longitude, 10).ToString("F10", profile.culture) + "," +
                                Math.Round(origin.Latitude, 10).ToString("F10", profile.culture) + "," +
                                Math.Round(2500.0, 0).ToString("F0", profile.culture) + "\n";
            
            // Halves the total distance until it is at most 50, which gives the step length. For
            // example, 180 becomes 90, then 45, so each step is 45.
            double dist = GeoCalc.distanceFeet(origin, target) / Definitions.NmInFeet;
            int count = 0;
            while(dist > 50.0){
                dist *= 0.5;
                count += 1;  
            }
            GeoLocation currPos = origin.clone();
            double bearing = GeoCalc.degreeBearing(currPos, target);
            double currPosDist = GeoCalc.distanceFeet(currPos, target) / Definitions.NmInFeet;
            // Walks from the origin by one step at a time, recomputing the bearing to the target
            // after each step so the path follows the great circle. It stops once the remaining
            // distance is 50 or less. An origin already within 50 of the target gives only the two
            // end points.
            while (currPosDist > 50.0){
                currPos = GeoCalc.FindPointAtDistanceFrom(currPos, bearing, dist);

                coordinates = coordinates +
                Math.Round(currPos.Longitude, 10).ToString("F10", profile.culture) + "," +
                Math.Round(currPos.Latitude, 10).ToString("F10", profile.culture) + "," +
                Math.Round(10000.0, 0).ToString("F0", profile.culture) + "\n";

                bearing = GeoCalc.degreeBearing(currPos, target);
                currPosDist = GeoCalc.distanceFeet(currPos, target) / Definitions.NmInFeet;
            }

            coordinates = coordinates +
                Math.Round(target.Longitude, 10).ToString("F10", profile.culture) + "," +
                Math.Round(target.Latitude, 10).ToString("F10", profile.culture) + "," +
                Math.Round(2500.0, 0).ToString("F0", profile.culture) + "\n";

            placemark.LineString.coordinates = coordinates;

            return placemark;
        }

        /// <summary>
        /// Flight plan line for the live view, using the persistent ColorHolder colours. It differs
        /// from the other overload in three ways: every point gets the profile altitude, the line
        /// is always extruded, and long legs are split into intermediate points.
        /// </summary>
        private Placemark GetPlaceMarkLine(List<GeoLocation> wpList, double cruiseAlt, ColorHolder colors)
        {

            Placemark placemark = new Placemark();
            placemark.name = "";
            placemark.description = "";
            placemark.Style = new Style();
            placemark.Style.LineStyle = new LineStyle();
            placemark.Style.LineStyle.color = "af" + colors.lineColor;
            placemark.Style.LineStyle.width = 4;
            placemark.Style.PolyStyle = new PolyStyle();
            placemark.Style.PolyStyle.color = "7f" + colors.fillColor;
            placemark.LineString = new LineString();
            placemark.LineString.altitudeMode = "absolute";
            placemark.LineString.tesselate = 1;
            // Always extruded, regardless of GeRouteExtrude.
            placemark.LineString.extrude = 1;

            string coordinates = "";
            double lookAheadDist = cruiseAlt / 30.0 / 60.0 * 3.6;
            double pos = 0.0;
            double dist = 0.0;

            for (int i = 0; i < wpList.Count; i++){
                GeoLocation currWP = wpList[i];
                if (i > 0) dist += GeoCalc.distanceFeet(currWP, wpList[i - 1]) / Definitions.NmInFeet;
            }

            // A two-waypoint plan gets extra points inserted at lookAheadDist from each end, at
            // cruiseAlt, so the climb and descent show as ramps. This inserts into the caller's
            // list, so the same plan has four waypoints on later calls and is not extended again.
            if (wpList.Count == 2){
                double hdg = GeoCalc.degreeBearing(wpList[0],wpList[1]);
                GeoLocation addLoc = GeoCalc.FindPointAtDistanceFrom(wpList[0], hdg, lookAheadDist * Definitions.NmInFeet, cruiseAlt);
                wpList.Insert(1,addLoc);

                hdg = GeoCalc.degreeBearing(wpList[2], wpList[1]);
                GeoLocation addLoc2 = GeoCalc.FindPointAtDistanceFrom(wpList[2], hdg, lookAheadDist * Definitions.NmInFeet, cruiseAlt);
                wpList.Insert(2, addLoc2);
            }

            // dst is the leg into the current waypoint. prevWP starts as the previous waypoint and
            // then walks forward along the leg.
            for (int i = 0; i < wpList.Count; i++){
                GeoLocation currWP = wpList[i];
                GeoLocation prevWP = wpList[i];
                double dst = 0.0;
                if (i > 0){
                    dst = GeoCalc.distanceFeet(currWP, wpList[i - 1]) / Definitions.NmInFeet;
                    prevWP = wpList[i - 1];
                }
                pos += dst;
                dist -= dst;
                
                double alt = currWP.Altitude;
                    alt = cruiseAlt;                    
                    // The climb and descent ramps apply only when the list has more than two
                    // points. A one-point plan sits at cruiseAlt, and the last check caps every
                    // value at cruiseAlt.
                    if (pos <= lookAheadDist && wpList.Count > 2){
                        alt = cruiseAlt * pos / lookAheadDist;
                    }
                    if (dist <= lookAheadDist && wpList.Count > 2){
                        alt = cruiseAlt * dist / lookAheadDist;
                    }
                    if (alt > cruiseAlt) alt = cruiseAlt;

                double remDist = dst;
                // Legs longer than 200 get intermediate points, made by stepping from prevWP
                // toward the current waypoint and recomputing the heading at each step. All of
                // them use the altitude worked out for the current waypoint, and stepping stops
                // once within 200 of it.
                while(remDist > 200.0){
                    double hdg = GeoCalc.degreeBearing(prevWP, currWP);
                    prevWP = GeoCalc.FindPointAtDistanceFrom(prevWP, hdg, 200.0);
                    coordinates = coordinates +
                        Math.Round(prevWP.Longitude, 10).ToString("F10", profile.culture) + "," +
                        Math.Round(prevWP.Latitude, 10).ToString("F10", profile.culture) + "," +
                        Math.Round(alt * Definitions.FeetInMeters, 0).ToString("F0", profile.culture) + "\n";
                    remDist = GeoCalc.distanceFeet(prevWP, currWP) / Definitions.NmInFeet;
                }

                coordinates = coordinates +
                    Math.Round(currWP.Longitude, 10).ToString("F10", profile.culture) + "," +
                    Math.Round(currWP.Latitude, 10).ToString("F10", profile.culture) + "," +
                    Math.Round(alt * Definitions.FeetInMeters, 0).ToString("F0", profile.culture) + "\n";
            }
            placemark.LineString.coordinates = coordinates;

            return placemark;
        }

        /// <summary>
        /// Picks a 3D model path. Engine type 1 gives a quad jet for 4 engines, a twin jet for 2,
        /// and the fighter model for any other count. Any other engine type gives the multi-engine
        /// model for 4, a twin chosen by wingspan for 2, and the single-engine model otherwise.
        /// </summary>
        private string getPlaneModel(long numberOfEngines, long engineType, double wingspan)
        {
            if (engineType == 1){
                //4 engine jet
                if (numberOfEngines == 4)
                {
                    return "models/quadjet.dae";
                }
                //2 engine jet
                else if (numberOfEngines == 2){
                    return "models/twinjet.dae";
                }
                //Fighter Jet
                else{
                    return "models/jetfighter.dae";
                }
            }
            else{
                //4 engine turbine
                if (numberOfEngines == 4){
                    return "models/multiEnginePlane.dae";
                }
                //2 engine turbine
                else if (numberOfEngines == 2){
                    // Wingspan is only checked for non-jet twins. For example, 80 picks
                    // dualEngineTurbo and 60 picks dualEnginePlane.
                    if (wingspan < 70.0){
                        return "models/dualEnginePlane.dae";
                    }
                    else{
                        return "models/dualEngineTurbo.dae";
                    }
                }
                //single engine turbine    
                else{
                    return "models/singleEnginePlane.dae";
                }
            }
        }

        /// <summary>
        /// Picks a flat icon path for icon mode. For jets, 4 engines give the multi-engine icon and
        /// any other count gives the twin icon. For other engine types, 4, 2 and any other count
        /// give the multi, twin and single icons respectively.
        /// </summary>
        private string getPlaneIcon(long numberOfEngines, long engineType)
        {
            if (engineType == 1){
                //jet
                if (numberOfEngines == 4){
                    return "icons/multiEnginePlane.png";
                }
                else{
                    return "icons/dualEnginePlane.png";
                }
            }
            else{
                //turbine
                if (numberOfEngines == 4){
                    return "icons/multiEnginePlane.png";
                }
                else if (numberOfEngines == 2){
                    return "icons/dualEnginePlane.png";
                }
                else{
                    return "icons/singleEnginePlane.png";
                }
            }
        }
    }
}
