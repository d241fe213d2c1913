/*
 * Reads and writes AceXML flight-plan files (SimBase.Document/FlightPlan.FlightPlan) for one route
 * between a departure and an arrival point. The file-path constructor parses an existing plan into
 * the inherited departure and arrival ids, cruise altitude and waypoint list. The other
 * constructors take the route directly, and the write methods render it as fixed line templates.
 * Positions go out through getlatLonStr as degree-minute-second text and come back through
 * getLocationFromLLAString, parseLlStr and parseAltStr, which read that same format.
 * flightPlanFile is shared state: it is set by the file constructor or by writeTakeoffPlanToFile,
 * and writeDeletionPlanToFile later overwrites the file at that path.
 */
using System;
using System.IO;
using System.Security;
using System.Xml;

namespace WhereAreMyAircraft {
    public class AiFlightPlanMsfs : AiFlightPlan {
        /// <summary>
        /// Shared settings object that supplies the number format used when parsing plan numbers
        /// and the airport names written by the ICAO and direct-to plans.
        /// </summary>
        private Definitions profile = Definitions.Instance;

        /// <summary>
        /// Full constructor: besides the route it stores the guid and configFlightPlanFile, which
        /// writeTakeoffPlanToFile joins into the takeoff plan's path.
        /// </summary>
        public AiFlightPlanMsfs(string guid, string aiModel, string dicao, double dplat, double dplon, string aicao, double aplat, double aplon, 
        int cruiseAlt, double dpitch, double dbank, double dheading, string configFlightPlanFile) {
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
            this.configFlightPlanFile = configFlightPlanFile;
        }

        /// <summary>
        /// Route-only constructor that sets neither guid nor configFlightPlanFile. It suits
        /// writeICAOPlanToFile and writeDirectToPlanToFile, which take their path as an argument.
        /// writeTakeoffPlanToFile returns without writing while configFlightPlanFile is null.
        /// </summary>
        public AiFlightPlanMsfs(string dicao, double dplat, double dplon, string aicao, double aplat, double aplon, int cruiseAlt) {
            this.dicao = dicao;
            this.dplat = dplat;
            this.dplon = dplon;
            this.aicao = aicao;
            this.aplat = aplat;
            this.aplon = aplon;
            this.cruiseAlt = cruiseAlt;
        }

        /// <summary>
        /// The path is kept even when no file exists there, so writeDeletionPlanToFile can still
        /// create a plan at it; only an existing file is parsed.
        /// </summary>
        public AiFlightPlanMsfs(string flightPlanFile) {
            this.flightPlanFile = flightPlanFile;
            if (File.Exists(this.flightPlanFile)) ReadFlightPlan();
        }

        /// <summary>
        /// Fills icaoDep, icaoArr, cruiseAlt and waypoints, which are separate from dicao, aicao
        /// and the coordinate fields that the write methods use. DepartureID and DestinationID must
        /// be present, because a missing node leaves node null and reading InnerText throws.
        /// </summary>
        private void ReadFlightPlan() {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(flightPlanFile);
            XmlNode node;

            node = xDoc.DocumentElement.SelectSingleNode("/SimBase.Document/FlightPlan.FlightPlan/DepartureID");
            icaoDep = node.InnerText;

            node = xDoc.DocumentElement.SelectSingleNode("/SimBase.Document/FlightPlan.FlightPlan/DestinationID");
            icaoArr = node.InnerText;

            // CruisingAlt is optional, so the reset to 0 stands when the element is absent. The
            // text is parsed as a double with the profile's number format and then rounded:
            // "35000.000000" gives 35000, and because Convert.ToInt32 rounds halves to even,
            // "3500.5" gives 3500.
            cruiseAlt = 0;
            node = xDoc.DocumentElement.SelectSingleNode("/SimBase.Document/FlightPlan.FlightPlan/CruisingAlt");
            if (node != null && node.InnerText != null) cruiseAlt = Convert.ToInt32(Double.Parse(node.InnerText, profile.numberFormat));

            // Each ATCWaypoint becomes one GeoLocation in document order. Its WorldPosition text
            // must be in the three-part form that getLocationFromLLAString accepts, and its id
            // attribute, matched case-insensitively, becomes the location name.
            foreach (XmlNode nav in xDoc.DocumentElement.SelectNodes("/SimBase.Document/FlightPlan.FlightPlan/ATCWaypoint")) {
                XmlNode worldPosition = nav.SelectSingleNode("WorldPosition");
                GeoLocation loc = getLocationFromLLAString(worldPosition.InnerText);
                foreach (XmlAttribute attrib in nav.Attributes) {
                    if (attrib.Name.ToLower().Equals("id")) {
                        loc.Name = attrib.Value;
                    }
                }
                waypoints.Add(loc);
            }
        }

        /// <summary>
        /// Writes a two-waypoint airport-to-airport plan and keeps its path in flightPlanFile,
        /// which is the file writeDeletionPlanToFile later overwrites.
        /// </summary>
        public void writeTakeoffPlanToFile() {
            if (configFlightPlanFile == null) return;
            // In this plan the departure and destination names are the ICAO codes themselves, and
            // every value is inserted into the XML without escaping.
            string[] lines = {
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
                "    <DepartureName>" + dicao + "</DepartureName>",
                "    <DestinationName>" + aicao + "</DestinationName>",
                "    <AppVersion>",
                "       <AppVersionMajor>11</AppVersionMajor>",
                "       <AppVersionBuild>282174</AppVersionBuild>",
                "    </AppVersion>",
                "        <ATCWaypoint id=\"" + dicao + "\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(dplat, dplon, 0) + "</WorldPosition>",
                "        <SpeedMaxFP>-1</SpeedMaxFP>",
                "        <ICAO>",
                "        <ICAOIdent>" + dicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\"" + aicao + "\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(aplat, aplon, 0) + "</WorldPosition>",
                "        <SpeedMaxFP>-1</SpeedMaxFP>",
                "        <ICAO>",
                "        <ICAOIdent>" + aicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "</FlightPlan.FlightPlan>",
                "</SimBase.Document>"
            };

            // The path is built by plain concatenation rather than Path.Combine, so "plans/" plus
            // guid "abc" gives "plans/abc_takeoff.pln"; a folder prefix therefore needs its
            // trailing separator.
            flightPlanFile = configFlightPlanFile + guid + "_takeoff.pln";
            // With append set to false, any earlier plan with the same name is replaced.
            using (StreamWriter outputFile = new StreamWriter(flightPlanFile, false)) {
                foreach (string line in lines)
                    outputFile.WriteLine(line);
            }            
        }

        /// <summary>
        /// Uses the same route layout as the takeoff plan but writes to the given path, and takes
        /// the airport names from profile.GetAirportNameForIcao.
        /// </summary>
        public void writeICAOPlanToFile(string fileName) {
         
            // Airport names go through SecurityElement.Escape so that characters such as & or <
            // cannot break the XML; the ICAO codes are inserted as they are.
            string[] lines = {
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
                "    <DepartureName>" + SecurityElement.Escape(profile.GetAirportNameForIcao(dicao)) + "</DepartureName>",
                "    <DestinationName>" + SecurityElement.Escape(profile.GetAirportNameForIcao(aicao)) + "</DestinationName>",
                "    <AppVersion>",
                "       <AppVersionMajor>11</AppVersionMajor>",
                "       <AppVersionBuild>282174</AppVersionBuild>",
                "    </AppVersion>",
                "    <Descr>WhereAreMyAircraft temp plan</Descr>",
                "        <ATCWaypoint id=\"" + dicao + "\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(dplat, dplon, 0) + "</WorldPosition>",
                "        <SpeedMaxFP>-1</SpeedMaxFP>",
                "        <ICAO>",
                "        <ICAOIdent>" + dicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\"" + aicao + "\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(aplat, aplon, 0) + "</WorldPosition>",
                "        <SpeedMaxFP>-1</SpeedMaxFP>",
                "        <ICAO>",
                "        <ICAOIdent>" + aicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "</FlightPlan.FlightPlan>",
                "</SimBase.Document>"
            };

            using (StreamWriter outputFile = new StreamWriter(fileName, false)) {
                foreach (string line in lines)
                    outputFile.WriteLine(line);
            }
        }

        /// <summary>
        /// Builds a plan from dplat/dplon straight to the arrival airport. The start is a User
        /// waypoint named WP1 with no ICAO block, and only the destination is an airport.
        /// </summary>
        public void writeDirectToPlanToFile(string fileName) {
            string[] lines = {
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
                "       <AppVersionMajor>11</AppVersionMajor>",
                "       <AppVersionBuild>282174</AppVersionBuild>",
                "    </AppVersion>",
                "    <Descr>WhereAreMyAircraft temp plan</Descr>",
                "        <ATCWaypoint id=\"WP1\">",
                "        <ATCWaypointType>User</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(dplat, dplon, 0) + "</WorldPosition>",
                "        <SpeedMaxFP>-1</SpeedMaxFP>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\"" + aicao + "\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(aplat, aplon, 0) + "</WorldPosition>",
                "        <SpeedMaxFP>-1</SpeedMaxFP>",
                "        <ICAO>",
                "        <ICAOIdent>" + aicao + "</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "</FlightPlan.FlightPlan>",
                "</SimBase.Document>"
            };

            using (StreamWriter outputFile = new StreamWriter(fileName, false)) {
                foreach (string line in lines)
                    outputFile.WriteLine(line);
            }
        }

        /// <summary>
        /// Writes a fixed plan with cruise altitude 0 whose three waypoints all sit at one
        /// position, ignoring the route fields. It targets flightPlanFile, so that path must
        /// already be set by the file constructor or by writeTakeoffPlanToFile.
        /// </summary>
        public void writeDeletionPlanToFile() {
            // getlatLonStr(0, -90, 0) yields N0° 0' 0",W90° 0' 0",+000000.00 for every
            // WorldPosition.
            string[] lines = {
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>",
                "<SimBase.Document Type=\"AceXML\" version=\"1,0\">",
                "<Descr>AceXML Document</Descr>",
                "<FlightPlan.FlightPlan>",
                "    <Title>NZSP to NZSP</Title>",
                "    <FPType>IFR</FPType>",
                "    <CruisingAlt>0</CruisingAlt>",
                "    <DepartureID>NZSP</DepartureID>",
                "    <DestinationID>NZSP</DestinationID>",
                "    <AppVersion>",
                "       <AppVersionMajor>11</AppVersionMajor>",
                "       <AppVersionBuild>282174</AppVersionBuild>",
                "    </AppVersion>",
                "    <Descr>FireFighterX temp plan</Descr>",
                "        <ATCWaypoint id=\"NZSP\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(0, -90, 0) + "</WorldPosition>",
                "        <SpeedMaxFP>-1</SpeedMaxFP>",
                "        <ICAO>",
                "        <ICAOIdent>NZSP</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\"WP1\">",
                "        <ATCWaypointType>User</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(0, -90, 0) + "</WorldPosition>",
                "        <SpeedMaxFP>-1</SpeedMaxFP>",
                "        </ATCWaypoint>",
                "        <ATCWaypoint id=\"NZSP\">",
                "        <ATCWaypointType>Airport</ATCWaypointType>",
                "        <WorldPosition>" + getlatLonStr(0, -90, 0) + "</WorldPosition>",
                "        <SpeedMaxFP>-1</SpeedMaxFP>",
                "        <ICAO>",
                "        <ICAOIdent>NZSP</ICAOIdent>",
                "        </ICAO>",
                "        </ATCWaypoint>",
                "</FlightPlan.FlightPlan>",
                "</SimBase.Document>"
            };

            using (StreamWriter outputFile = new StreamWriter(flightPlanFile)) {
                foreach (string line in lines)
                    outputFile.WriteLine(line);
            }
        }

        /// <summary>
        /// Formats a position as LLA text: a hemisphere letter, whole degrees, minutes and seconds,
        /// then a signed altitude. Every part is truncated rather than rounded, so seconds are
        /// always whole. Zero counts as N or E. Example: lat -33.75 becomes S, degrees 33, minutes
        /// 60 × 0.75 = 45, seconds 0, giving S33° 45' 0".
        /// </summary>
        private string getlatLonStr(double lat, double lon, double alt) {
            string latStr = "";
            string lonStr = "";
            string altStr = "";
            if (lat >= 0) {
                latStr = "N";
            } else {
                lat = Math.Abs(lat);
                latStr = "S";
            }
            double componentD = Math.Truncate(lat);
            double componentM = (60 * (lat - componentD));
            double componentMD = Math.Truncate(componentM);
            double componentS = Math.Truncate(60 * (componentM - componentMD));
            latStr += componentD.ToString() + "° " + componentMD.ToString() + "' " + componentS.ToString() + "\"";

            if (lon >= 0) {
                lonStr = "E";
            } else {
                lon = Math.Abs(lon);
                lonStr = "W";
            }
            componentD = Math.Truncate(lon);
            componentM = (60 * (lon - componentD));
            componentMD = Math.Truncate(componentM);
            componentS = Math.Truncate(60 * (componentM - componentMD));
            lonStr += componentD.ToString() + "° " + componentMD.ToString() + "' " + componentS.ToString() + "\"";

            // The altitude is zero-padded to six digits with a fixed .00 suffix, so 433.7 gives
            // 000433.00. The "+" added in the return is the character that parseAltStr strips.
            altStr = Math.Truncate(alt).ToString();
            while (altStr.Length < 6) {
                altStr = "0" + altStr;
            }
            altStr += ".00";

            return latStr + "," + lonStr + ",+" + altStr;
        }

        /// <summary>
        /// Inverse of getlatLonStr: splits the text on commas into latitude, longitude and
        /// altitude, and returns null for any other number of parts.
        /// </summary>
        private GeoLocation getLocationFromLLAString(string lla) {
            string[] components = lla.Split(',');
            if (components.Length == 3) {
                return new GeoLocation(parseLlStr(components[0]), parseLlStr(components[1]), parseAltStr(components[2]));
            } else return null;
        }

        /// <summary>
        /// The degrees come from the first token through ParseNumerics. The second and third tokens
        /// lose their last character (' and ") and add minutes/60 and seconds/3600, and an S or W
        /// prefix negates the sum. Example: S33° 45' 0" gives 33 + 45/60 + 0 = 33.75, negated to
        /// -33.75.
        /// </summary>
        private double parseLlStr(string lastr) {
            string[] components = lastr.Split(' ');
            double result = ParseNumerics(components[0]);
            result += Convert.ToDouble(decimal.Parse(components[1].Substring(0, components[1].Length - 1), profile.numberFormat)) / 60;
            result += Convert.ToDouble(decimal.Parse(components[2].Substring(0, components[2].Length - 1), profile.numberFormat)) / 3600;
            if (components[0].StartsWith("S") || components[0].StartsWith("W")) result *= -1;
            return result;
        }

        /// <summary>
        /// Drops the first character, the sign that getlatLonStr writes, so "+000433.00" parses as
        /// 433.
        /// </summary>
        private double parseAltStr(string altstr) {
            return Convert.ToDouble(decimal.Parse(altstr.Substring(1), profile.numberFormat));
        }

        /// <summary>
        /// Keeps only ASCII digits and turns a non-digit that sits between digits into a decimal
        /// point, so "S33°" gives "33" and "N47.5°" gives "47.5". Non-digits before the first digit
        /// or at the end are dropped, and a token with no digits leaves an empty string that
        /// double.Parse rejects.
        /// </summary>
        private double ParseNumerics(string anyString) {
            string returnValue = "";

            for (int index = 0; index < anyString.Length; index++) {
                if (isNumeric(anyString[index])) {
                    returnValue += anyString[index];
                } else {
                    if (index + 1 < anyString.Length && returnValue.Length > 0 && isNumeric(anyString[index + 1])) {
                        returnValue += ".";
                    }
                }
            }

            return double.Parse(returnValue);
        }

        private bool isNumeric(char checkChr) {
            if (checkChr >= '0' && checkChr <= '9') {
                return true;
            } else return false;
        }
    }
}
