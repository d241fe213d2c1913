using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Xml.Serialization;
using WhereAreMyAircraft.KML;

namespace WhereAreMyAircraft.Logbook
{
    /// <summary>
    /// Writes logged flights into a KMZ for Google Earth: one folder per flight with the flown
    /// route as a line, a departure and an arrival pin, and a pin per screenshot that shows the
    /// picture with its comment. The archive holds doc.kml, the two pin icons and the screenshots.
    /// </summary>
    public class LogKmlExport
    {
        private Definitions profile = Definitions.Instance;

        /// <summary>
        /// Replaces kmzFileName. The file is complete and closed on return, because the callers
        /// open or move it right away.
        /// </summary>
        public void KmlExport(string kmzFileName, List<LogEntry> entries)
        {
            kml kmlData = new kml();
            kmlData.Document = new Document();
            kmlData.Document.name = "WhereAreMyAircraft logbook export";
            kmlData.Document.folders = new List<Folder>();

            // Screenshots to pack: name inside the archive -> file on disk.
            Dictionary<string, string> images = new Dictionary<string, string>();

            foreach (LogEntry entry in entries)
            {
                List<LogComment> comments = profile.GetComments(entry);

                Folder folder = new Folder();
                folder.name = entry.aircraft + ": " + entry.departure.location + " - " + entry.arrival.location + ", " + entry.departure.timestamp.ToString("yyyy-MM-dd HH:mm");
                folder.Placemarks = new List<Placemark>();

                // The route line runs from the departure through the logged points to the arrival.
                List<LogSet> points = new List<LogSet>();
                points.Add(entry.departure);
                if (entry.route != null)
                    points.AddRange(entry.route);
                points.Add(entry.arrival);
                folder.Placemarks.Add(new KmlHandler().GetRouteLine(points, new ColorHolder(entry.guid)));

                folder.Placemarks.Add(GetPin(entry.departure, "Departure " + entry.departure.location,
                    "Departure " + entry.departure.timestamp.ToString("yyyy-MM-dd HH:mm") + "<BR>" + GetComment(comments, entry.departure.timestamp),
                    Definitions.GoogleEarthDeparture, "ff00ff00"));

                // Time away as in the logbook grid: the simulator duration, else the clock time.
                TimeSpan t = new TimeSpan(Convert.ToInt64(entry.durationsim * TimeSpan.TicksPerSecond));
                if (t.Hours + t.Minutes == 0) t = new TimeSpan(entry.arrival.timestamp.Ticks - entry.departure.timestamp.Ticks);
                folder.Placemarks.Add(GetPin(entry.arrival, "Arrival " + entry.arrival.location,
                    "Arrival " + entry.arrival.timestamp.ToString("yyyy-MM-dd HH:mm") +
                    "<BR>Time away: " + t.Hours.ToString() + ":" + Definitions.make2Digits(t.Minutes) +
                    "<BR>Miles traveled: " + Math.Round(entry.milesTraveled, 1).ToString(profile.culture) +
                    "<BR>Fuel burn: " + Math.Round(entry.fuelburn, 0).ToString(profile.culture) + " lb" +
                    "<BR>Landing vertical speed: " + Math.Round(entry.verticalspeed * 60, 0).ToString(profile.culture) + " fpm" +
                    "<BR>" + GetComment(comments, entry.arrival.timestamp),
                    Definitions.GoogleEarthArrival, "ff0000ff"));

                if (entry.screenshots != null)
                {
                    foreach (ScreenShot shot in entry.screenshots)
                    {
                        if (!File.Exists(shot.fileName))
                            continue;
                        // Google Earth resolves a relative image link inside the KMZ.
                        string image = "images/" + Path.GetFileName(shot.fileName);
                        images[image] = shot.fileName;

                        Placemark placemark = new Placemark();
                        placemark.name = "";
                        placemark.description = "<img src=\"" + image + "\" width=\"480\"/><BR>" + shot.timeStamp.ToString("yyyy-MM-dd HH:mm:ss") +
                            ", " + Math.Round(shot.altitude, 0).ToString(profile.culture) + " ft<BR>" + GetComment(comments, shot.timeStamp);
                        placemark.Point = new Point();
                        placemark.Point.altitudeMode = "absolute";
                        placemark.Point.coordinates = GetCoordinates(shot.longitude, shot.latitude, shot.altitude);
                        placemark.Style = new Style();
                        placemark.Style.IconStyle = new IconStyle();
                        placemark.Style.IconStyle.color = "ffffffff";
                        placemark.Style.IconStyle.colorMode = "normal";
                        placemark.Style.IconStyle.scale = 1.0;
                        placemark.Style.IconStyle.Icon = new Icon();
                        placemark.Style.IconStyle.Icon.href = "http://maps.google.com/mapfiles/kml/shapes/camera.png";
                        folder.Placemarks.Add(placemark);
                    }
                }

                kmlData.Document.folders.Add(folder);
            }

            if (File.Exists(kmzFileName))
                File.Delete(kmzFileName);

            using (ZipArchive archive = ZipFile.Open(kmzFileName, ZipArchiveMode.Create))
            {
                // doc.kml goes first, as Google Earth reads the first KML file of a KMZ.
                XmlSerializer serializer = new XmlSerializer(typeof(kml));
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry("doc.kml").Open()))
                {
                    serializer.Serialize(writer, kmlData);
                }

                // Both pins use the program icon; the pin styles tint them green and red.
                foreach (string icon in new string[] { Definitions.GoogleEarthDeparture, Definitions.GoogleEarthArrival })
                {
                    using (Stream source = Assembly.GetExecutingAssembly().GetManifestResourceStream("WhereAreMyAircraft.Resources.wamaicon.png"))
                    {
                        using (Stream destination = archive.CreateEntry(icon).Open())
                        {
                            KmlHandler.CopyStream(source, destination);
                        }
                    }
                }

                foreach (KeyValuePair<string, string> image in images)
                {
                    archive.CreateEntryFromFile(image.Value, image.Key);
                }
            }
        }

        /// <summary>
        /// The text of the comment stored for exactly this timestamp, or "" if there is none.
        /// </summary>
        private string GetComment(List<LogComment> comments, DateTime timestamp)
        {
            foreach (LogComment comment in comments)
            {
                if (comment.scTimestamp.Equals(timestamp))
                    return comment.comment;
            }
            return "";
        }

        /// <summary>
        /// KML tuple longitude,latitude,altitude with the altitude turned from feet into metres.
        /// </summary>
        private string GetCoordinates(double longitude, double latitude, double altitude)
        {
            return Math.Round(longitude, 10).ToString("F10", profile.culture) + "," +
                Math.Round(latitude, 10).ToString("F10", profile.culture) + "," +
                Math.Round(altitude * Definitions.FeetInMeters, 0).ToString("F0", profile.culture);
        }

        /// <summary>
        /// A pin on the ground at a departure or arrival, with the packed icon tinted by color
        /// (aabbggrr).
        /// </summary>
        private Placemark GetPin(LogSet set, string name, string description, string icon, string color)
        {
            Placemark placemark = new Placemark();
            placemark.name = name;
            placemark.description = description;
            placemark.Point = new Point();
            placemark.Point.coordinates = GetCoordinates(set.longitude, set.latitude, set.altitude);
            placemark.Style = new Style();
            placemark.Style.IconStyle = new IconStyle();
            placemark.Style.IconStyle.color = color;
            placemark.Style.IconStyle.colorMode = "normal";
            placemark.Style.IconStyle.scale = 1.0;
            placemark.Style.IconStyle.hotSpot = new hotSpot();
            placemark.Style.IconStyle.hotSpot.x = 0.5;
            placemark.Style.IconStyle.hotSpot.y = 0.5;
            placemark.Style.IconStyle.hotSpot.xunits = "fraction";
            placemark.Style.IconStyle.hotSpot.yunits = "fraction";
            placemark.Style.IconStyle.Icon = new Icon();
            placemark.Style.IconStyle.Icon.href = icon;
            return placemark;
        }
    }
}
