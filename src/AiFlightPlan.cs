/*
 * Builds and parses simulator flight-plan files in the SimBase.Document XML layout. The string
 * constructor loads an existing plan into icaoDep, icaoArr, cruiseAlt and the waypoints list,
 * turning each WorldPosition text into a GeoLocation through getLocationFromLLAString, parseLlStr
 * and parseAltStr. The other constructors fill departure and arrival fields, which the write
 * methods turn into two-point plans, with coordinates formatted by getlatLonStr.
 * writeTakeoffPlanToFile builds its path from configFlightPlanFile and guid and stores it in
 * flightPlanFile. writeDeletionPlanToFile later overwrites that same path, so it needs
 * flightPlanFile set first, either by a takeoff write or by the file constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;
using System.Windows.Forms;


namespace WhereAreMyAircraft
{
    public class AiFlightPlan
    {
        /// <summary>
        /// Placed between configFlightPlanFile and "_takeoff.pln" to form the takeoff plan path.
        /// </summary>
        public string guid;
        public string aiModel;
        /// <summary>
        /// Path prefix that is concatenated directly with guid, so it must end with a directory
        /// separator to name a folder; when it is null, writeTakeoffPlanToFile writes nothing.
        /// </summary>
        protected string configFlightPlanFile;

        /// <summary>
        /// Read by the file constructor and set by writeTakeoffPlanToFile; writeDeletionPlanToFile
        /// overwrites the file at this path.
        /// </summary>
        public string flightPlanFile;
        /// <summary>
        /// Written as DestinationID and as the second waypoint; aplat and aplon are its position in
        /// decimal degrees, negative for south and west.
        /// </summary>
        public string aicao;
        public double aplat;
        public double aplon;
        /// <summary>
        /// Written as DepartureID and as the first waypoint, with dplat and dplon as its position.
        /// </summary>
        public string dicao;
        public double dplat;
        public double dplon;
        public double dpitch;
        public double dbank;
        public double dheading;
        /// <summary>
        /// Written verbatim into CruisingAlt; on read it becomes 0 unless the file has a
        /// CruisingAlt element.
        /// </summary>
        public int cruiseAlt;
        /// <summary>
        /// Filled only by ReadFlightPlan, from DepartureID and DestinationID; the writers use dicao
        /// and aicao instead.
        /// </summary>
        public string icaoDep;
        public string icaoArr;

        /// <summary>
        /// Filled in document order by ReadFlightPlan; it stays empty for the other constructors or
        /// when the file is missing.
        /// </summary>
        public List<GeoLocation> waypoints = new List<GeoLocation>();
        private Definitions profile = Definitions.Instance;

        public AiFlightPlan()
        {

        }

        //takeoff flight plan
        public AiFlightPlan(string guid, string aiModel, string dicao, double dplat, double dplon, 
            string aicao, double aplat, double aplon, int cruiseAlt, 
            double dpitch, double dbank, double dheading, string configFlightPlanFile)
        {
            this.guid = guid;
            this.aiModel = aiModel;
            this.dicao = dicao;
            this.dplat = dplat;
            this.dplon = dplon;
            this.aicao = aicao;
            this.aplat = aplat;
            this.aplon = aplon;
            this.cruiseAlt = cruiseAlt;
            this.dpitch = dpitch;
            this.dbank = dbank;
            this.dheading = dheading;
            // Required by writeTakeoffPlanToFile, which returns without writing if this is null.
            this.configFlightPlanFile = configFlightPlanFile;
        }

        //ICAO change flight plan
        public AiFlightPlan(string dicao, double dplat, double dplon,
            string aicao, double aplat, double aplon, int cruiseAlt)
        {
            // guid and configFlightPlanFile stay null here, so this instance suits
            // writeICAOPlanToFile and writeDirectToPlanToFile, while writeTakeoffPlanToFile would
            // write nothing.
            this.dicao = dicao;
            this.dplat = dplat;
            this.dplon = dplon;
            this.aicao = aicao;
            this.aplat = aplat;
            this.aplon = aplon;
            this.cruiseAlt = cruiseAlt;
        }

        public AiFlightPlan(string flightPlanFile)
        {
            this.flightPlanFile = flightPlanFile;
            // A missing file is not an error: the fields keep their defaults and waypoints stays
            // empty.
            if (File.Exists(this.flightPlanFile)) ReadFlightPlan();
        }

        private void ReadFlightPlan()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // during Load.
            doc.XmlResolver = null;
            doc.Load(flightPlanFile);
            // DepartureID and DestinationID must both exist; if one is missing, node is null and
            // reading InnerText throws NullReferenceException.
            XmlNode node = doc.DocumentElement.SelectSingleNode("/SimBase.Document/FlightPlan.FlightPlan/DepartureID");
            icaoDep = node.InnerText;
            node = doc.DocumentElement.SelectSingleNode("/SimBase.Document/FlightPlan.FlightPlan/DestinationID");
            icaoArr = node.InnerText;
            cruiseAlt = 0;
            node = doc.DocumentElement.SelectSingleNode("/SimBase.Document/FlightPlan.FlightPlan/CruisingAlt");
            // CruisingAlt may be written with a fraction, so it is parsed as a double and rounded
            // to int; like the coordinates below, it is read with a dot as decimal separator.
            if (node != null && node.InnerText != null) cruiseAlt = Convert.ToInt32(Double.Parse(node.InnerText, profile.numberFormat));

            // Example WorldPosition "N47° 25' 34.39",W122° 18' 31.00",+000433.00" gives latitude
            // 47.42622, longitude -122.30861 and altitude 433.
            foreach (XmlNode n in doc.DocumentElement.SelectNodes("/SimBase.Document/FlightPlan.FlightPlan/ATCWaypoint"))
            {
                XmlNode worldPosition = n.SelectSingleNode("WorldPosition");
                GeoLocation waypoint = getLocationFromLLAString(worldPosition.InnerText);
                foreach (XmlAttribute attribute in n.Attributes)
                {
                    // The attribute name is lower-cased before comparison, so id, ID and Id all
                    // set the waypoint name; without such an attribute, Name is not assigned here.
                    if (attribute.Name.ToLower().Equals("id"))
                    {
                        waypoint.Name = attribute.Value;
                    }
                }
                waypoints.Add(waypoint);
            }
        }

        public void writeTakeoffPlanToFile()
        {
            if (configFlightPlanFile == null) return;

            // Every position here uses altitude 0, so each LLA field ends in +000000.00.
            var lines = new string[] {
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>",
                "<SimBase.Document Type=\"AceXML\" version=\"1,0\">",
                "<Descr>AceXML Document</Descr>",
                "<FlightPlan.FlightPlan>",
                "    <Title>" + dicao + " to " + aicao + "</Title>",
                "    <FPType>IFR</FPType>",
                "    <CruisingAlt>" + cruiseAlt.ToString() + "</CruisingAlt>",
                "    <DepartureID>" + dicao + "</DepartureID>",
                "    <DepartureLLA>" + getlatLonStr(dplat, dplon, 0) + "</DepartureLLA>",
                "    <DestinationID>" + aicao + "</DestinationID>",
                "    <DestinationLLA>" + getlatLonStr(aplat, aplon, 0) + "</DestinationLLA>",
                "    <Descr>WhereAreMyAircraft temp plan</Descr>",
                "        <ATCWaypoint id=\"" + dicao + "\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(dplat, dplon, 0) + "</WorldPosition>",
                "        <ICAO>",
                "        <ICAOIdent>" + dicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\""+aicao+"\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" +getlatLonStr(aplat, aplon, 0)+ "</WorldPosition>",
                "        <ICAO>",
                "        <ICAOIdent>" + aicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "</FlightPlan.FlightPlan>",
                "</SimBase.Document>",
            };

            // Example: prefix "plans/" with guid "abc" gives "plans/abc_takeoff.pln"; the path is
            // kept for writeDeletionPlanToFile.
            flightPlanFile = configFlightPlanFile + guid + "_takeoff.pln";
            // append is false, so an existing file at this path is replaced.
            using (StreamWriter sw = new StreamWriter(flightPlanFile, false))
            {
                foreach (var l in lines) sw.WriteLine(l);
            }
        }

        public void writeICAOPlanToFile(string fileName)
        {
            // Uses the takeoff layout plus DepartureName, DestinationName and an AppVersion block;
            // the airport names pass through SecurityElement.Escape, so characters such as & and <
            // become XML entities.
            var lines = new string[] {
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>",
                "<SimBase.Document Type=\"AceXML\" version=\"1,0\">",
                "<Descr>AceXML Document</Descr>",
                "<FlightPlan.FlightPlan>",
                "    <Title>" + dicao + " to " + aicao + "</Title>",
                "    <FPType>IFR</FPType>",
                "    <CruisingAlt>" + cruiseAlt.ToString() + "</CruisingAlt>",
                "    <DepartureID>" + dicao + "</DepartureID>",
                "    <DepartureLLA>" + getlatLonStr(dplat, dplon, 0) + "</DepartureLLA>",
                "    <DestinationID>" + aicao + "</DestinationID>",
                "    <DestinationLLA>" + getlatLonStr(aplat, aplon, 0) + "</DestinationLLA>",
                "    <DepartureName>"+SecurityElement.Escape(profile.GetAirportNameForIcao(dicao))+"</DepartureName>",
                "    <DestinationName>"+SecurityElement.Escape(profile.GetAirportNameForIcao(aicao))+"</DestinationName>",
                "    <AppVersion>",
                "    <AppVersionMajor>10</AppVersionMajor>",
                "    <AppVersionBuild>62615</AppVersionBuild>",
                "    </AppVersion>",
                "    <Descr>WhereAreMyAircraft temp plan</Descr>",
                "        <ATCWaypoint id=\"" + dicao + "\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(dplat, dplon, 0) + "</WorldPosition>",
                "        <ICAO>",
                "        <ICAOIdent>" + dicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\"" + aicao + "\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(aplat, aplon, 0) + "</WorldPosition>",
                "        <ICAO>",
                "        <ICAOIdent>" + aicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "</FlightPlan.FlightPlan>",
                "</SimBase.Document>",
            };


            // The caller chooses the path, and flightPlanFile is left unchanged, unlike in
            // writeTakeoffPlanToFile.
            using (StreamWriter sw = new StreamWriter(fileName, false))
            {
                foreach (var s in lines) sw.WriteLine(s);
            }
        }

        public void writeDirectToPlanToFile(string fileName)
        {
            // The departure is a User waypoint called WP1 at dplat/dplon and labelled Current
            // Position, so dicao appears only in the Title.
            var lines = new string[] {
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>",
                "<SimBase.Document Type=\"AceXML\" version=\"1,0\">",
                "<Descr>AceXML Document</Descr>",
                "<FlightPlan.FlightPlan>",
                "    <Title>" + dicao + " to " + aicao + "</Title>",
                "    <FPType>IFR</FPType>",
                "    <CruisingAlt>" + cruiseAlt.ToString() + "</CruisingAlt>",
                "    <DepartureID>WP1</DepartureID>",
                "    <DepartureLLA>" + getlatLonStr(dplat, dplon, 0) + "</DepartureLLA>",
                "    <DestinationID>" + aicao + "</DestinationID>",
                "    <DestinationLLA>" + getlatLonStr(aplat, aplon, 0) + "</DestinationLLA>",
                "    <DepartureName>Current Position</DepartureName>",
                "    <DestinationName>" + SecurityElement.Escape(profile.GetAirportNameForIcao(aicao)) + "</DestinationName>",
                "    <AppVersion>",
                "    <AppVersionMajor>10</AppVersionMajor>",
                "    <AppVersionBuild>62615</AppVersionBuild>",
                "    </AppVersion>",
                "    <Descr>WhereAreMyAircraft temp plan</Descr>",
                "        <ATCWaypoint id=\"WP1\">",
                "        <ATCWaypointType>User</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(dplat, dplon, 0) + "</WorldPosition>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\"" + aicao + "\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(aplat, aplon, 0) + "</WorldPosition>",
                "        <ICAO>",
                "        <ICAOIdent>" + aicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "</FlightPlan.FlightPlan>",
                "</SimBase.Document>",
            };

            using (StreamWriter sw = new StreamWriter(fileName, false))
            {
                foreach (var s in lines) sw.WriteLine(s);
            }
        }

        public void writeDeletionPlanToFile()
        {
            // The content does not depend on any field. It has three waypoints (NZSP, WP1 and NZSP
            // again), each at getlatLonStr(0, -90, 0), which yields N0° 0' 0",W90° 0'
            // 0",+000000.00.
            var lines = new string[] {
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>",
                "<SimBase.Document Type=\"AceXML\" version=\"1,0\">",
                "<Descr>AceXML Document</Descr>",
                "<FlightPlan.FlightPlan>",
                "    <Title>NZSP to NZSP</Title>",
                "    <FPType>IFR</FPType>",
                "    <CruisingAlt>0</CruisingAlt>",
                "    <DepartureID>NZSP</DepartureID>",
                "    <DestinationID>NZSP</DestinationID>",
                "    <Descr>FireFighterX temp plan</Descr>",
                "        <ATCWaypoint id=\"NZSP\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>"+getlatLonStr(0,-90,0)+"</WorldPosition>",
                "        <ICAO>",
                "        <ICAOIdent>NZSP</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\"WP1\">",
                "        <ATCWaypointType>User</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(0, -90, 0) + "</WorldPosition>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\"NZSP\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(0, -90, 0) + "</WorldPosition>",
                "        <ICAO>",
                "        <ICAOIdent>NZSP</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "</FlightPlan.FlightPlan>",
                "</SimBase.Document>",
            };

            // This constructor overwrites flightPlanFile; a null path makes it throw, so a takeoff
            // write or the file constructor must come first.
            using (StreamWriter sw = new StreamWriter(flightPlanFile))
            {
                foreach (var s in lines) sw.WriteLine(s);
            }
        }

        /// <summary>
        /// Formats decimal degrees as a hemisphere letter followed by degrees, minutes and whole
        /// seconds, which is the form parseLlStr reads back. Example: lat -33.8688 gives S, d 33,
        /// mins 52.128, m 52, secs trunc(7.68) = 7, so "S33° 52' 7""; fractions of a second are
        /// dropped, not rounded.
        /// </summary>
        private string getlatLonStr(double lat, double lon, double alt)
        {
            String latstr = "";
            String lonstr = "";
            String altstr = "";

            if (lat >= 0)
            {
                latstr = "N";
            }
            else
            {
                // The sign moves into the letter, so the truncations below work on a positive
                // value.
                lat = Math.Abs(lat);
                latstr = "S";
            }
            double d = Math.Truncate(lat);
            double mins = 60 * (lat - d);
            double m = Math.Truncate(mins);
            double secs = Math.Truncate(60 * (mins - m));
            latstr = latstr+ d.ToString() + "° " + m.ToString() + "' " + secs.ToString() + "\"";

            if (lon >= 0)
            {
                lonstr = "E";
            }
            else
            {
                lon = Math.Abs(lon);
                lonstr = "W";
            }
            d = Math.Truncate(lon);
            mins = 60 * (lon - d);
            m = Math.Truncate(mins);
            secs = Math.Truncate(60 * (mins - m));
            lonstr = lonstr + d.ToString() + "° " + m.ToString() + "' " + secs.ToString() + "\"";

            // Altitude is truncated and then left-padded to six digits: 433.9 becomes "000433" and
            // then "000433.00"; the return adds the "+".
            altstr = Math.Truncate(alt).ToString();
            while (altstr.Length < 6) altstr = "0" + altstr; //ensure length of 6
            altstr += ".00";

            // Three comma-separated fields, matching the split in getLocationFromLLAString.
            return latstr + "," + lonstr + ",+" + altstr;
        }

        /// <summary>
        /// Returns null when the text does not split into exactly three comma-separated parts.
        /// </summary>
        private GeoLocation getLocationFromLLAString(string lla)
        {
            string[] parts = lla.Split(',');
            if (parts.Length == 3)
            {
                return new GeoLocation(parseLlStr(parts[0]), parseLlStr(parts[1]), parseAltStr(parts[2]));
            }
            else return null;
        }

        /// <summary>
        /// Splits on single spaces into degrees (with letter and °), minutes ending in ' and
        /// seconds ending in "; the last character of the minutes and seconds parts is cut before
        /// parsing, so "N47° 25' 34.39"" gives 47 + 25/60 + 34.39/3600 = 47.42622.
        /// </summary>
        private double parseLlStr(string lastr)
        {
            string[] parts = lastr.Split(' ');
            double ll = ParseNumerics(parts[0]);
            ll += Convert.ToDouble(decimal.Parse(parts[1].Substring(0, parts[1].Length - 1), profile.numberFormat)) / 60;
            ll += Convert.ToDouble(decimal.Parse(parts[2].Substring(0, parts[2].Length - 1), profile.numberFormat)) / 3600;
            //part 0 = N or S or E or W
            if (parts[0].StartsWith("S") || parts[0].StartsWith("W")) ll *= -1;
            return ll;
        }

        /// <summary>
        /// Drops the first character, the sign that getlatLonStr writes, before parsing;
        /// "+000433.00" gives 433.
        /// </summary>
        private double parseAltStr(string altstr)
        {
            //parts[2] = "ssssss.ss
            return Convert.ToDouble(decimal.Parse(altstr.Substring(1), profile.numberFormat));
        }

        /// <summary>
        /// Keeps the digits and adds one "." for a non-digit that follows a digit and comes just
        /// before another digit: "N47°" gives "47", and "N47x5°" gives "47.5". If the input has no
        /// digits, numString stays empty and double.Parse throws FormatException.
        /// </summary>
        double ParseNumerics(string anyString)
        {
            string numString = "";
            for (int i = 0; i < anyString.Length; i++)
            {
                if (isNumeric(anyString[i]))
                {
                    numString += anyString[i].ToString();
                }
                else
                {
                    if (((i + 1) < anyString.Length) && (numString.Length > 0) && isNumeric(anyString[i + 1]))
                    {
                        numString += ".";
                    }
                }
            }
            return double.Parse(numString);
        }

        /// <summary>
        /// Accepts only ASCII 0 to 9, unlike char.IsDigit, which also accepts other Unicode digits.
        /// </summary>
        bool isNumeric(char checkChr)
        {
            if ((checkChr >= '0') && (checkChr <= '9')) return true;
            else return false; 
        }
    }
}
