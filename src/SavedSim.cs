using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// A flight saved by the sim, read and rewritten by section and property name (names compare
    /// case-insensitively; everything else in the file is kept). Base of SavedSimXml (.fxml) and
    /// SavedSimText (.flt). The file holds degrees; pitch, bank and heading here are in radians,
    /// altitude in feet, zVelocity in feet per second.
    /// </summary>
    public abstract class SavedSim
    {
        public string modelName;
        public double latitude, longitude, altitude, pitch, bank, heading, zVelocity;
        public bool onGround;

        protected string path;

        protected SavedSim(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The value of a property, or null when the section or property is missing.
        /// </summary>
        protected abstract string GetValue(string section, string key);

        /// <summary>
        /// Sets a property, adding it (and its section) when missing.
        /// </summary>
        protected abstract void SetValue(string section, string key, string value);

        protected abstract void RemoveSection(string section);

        protected abstract void Save();

        /// <summary>
        /// Fills the public fields from the loaded file.
        /// </summary>
        protected void ReadValues()
        {
            modelName = GetValue("Sim.0", "Sim");
            latitude = ParseDms(GetValue("SimVars.0", "Latitude"));
            longitude = ParseDms(GetValue("SimVars.0", "Longitude"));
            altitude = ParseNumber(GetValue("SimVars.0", "Altitude"));
            pitch = GeoCalc.DegreesToRadians(ParseNumber(GetValue("SimVars.0", "Pitch")));
            bank = GeoCalc.DegreesToRadians(ParseNumber(GetValue("SimVars.0", "Bank")));
            heading = GeoCalc.DegreesToRadians(ParseNumber(GetValue("SimVars.0", "Heading")));
            zVelocity = ParseNumber(GetValue("SimVars.0", "ZVelBodyAxis"));
            bool.TryParse(GetValue("SimVars.0", "SimOnGround"), out onGround);
        }

        /// <summary>
        /// Moves the saved aircraft to loc (pitch, bank and heading of loc in radians).
        /// </summary>
        public void SetNewPosition(GeoLocation loc)
        {
            SetValue("SimVars.0", "Latitude", Definitions.Instance.GetLatStr(loc.Latitude));
            SetValue("SimVars.0", "Longitude", Definitions.Instance.GetLonStr(loc.Longitude));
            SetValue("SimVars.0", "Altitude", loc.Altitude.ToString("+000000.00;-000000.00", CultureInfo.InvariantCulture));
            SetValue("SimVars.0", "Pitch", FormatNumber(GeoCalc.RadiansToDegrees(loc.Pitch)));
            SetValue("SimVars.0", "Bank", FormatNumber(GeoCalc.RadiansToDegrees(loc.Bank)));
            SetValue("SimVars.0", "Heading", FormatNumber(GeoCalc.Normalize(GeoCalc.RadiansToDegrees(loc.Heading))));
            Save();
        }

        /// <summary>
        /// Replaces the aircraft (container title) the flight loads.
        /// </summary>
        public void SetNewModel(string title)
        {
            SetValue("Sim.0", "Sim", title);
            Save();
        }

        /// <summary>
        /// Sets the date and time the flight loads with: dayOfYear 1-based, secondsOfDay since
        /// midnight, e.g. 63870 gives 17:44:30.
        /// </summary>
        public void SetNewTime(int year, int dayOfYear, int secondsOfDay)
        {
            SetValue("DateTimeSeason", "Year", year.ToString(CultureInfo.InvariantCulture));
            SetValue("DateTimeSeason", "Day", dayOfYear.ToString(CultureInfo.InvariantCulture));
            SetValue("DateTimeSeason", "Hours", (secondsOfDay / 3600).ToString(CultureInfo.InvariantCulture));
            SetValue("DateTimeSeason", "Minutes", (secondsOfDay / 60 % 60).ToString(CultureInfo.InvariantCulture));
            SetValue("DateTimeSeason", "Seconds", (secondsOfDay % 60).ToString(CultureInfo.InvariantCulture));
            Save();
        }

        /// <summary>
        /// Drops the flight plan and ATC state, so that loading the flight starts without one.
        /// </summary>
        public void ResetATC()
        {
            SetValue("ATC_Aircraft.0", "ActiveFlightPlan", "False");
            SetValue("ATC_Aircraft.0", "RequestedFlightPlan", "False");
            RemoveSection("ATC_ActiveFlightPlan.0");
            Save();
        }

        private static double ParseNumber(string value)
        {
            double result;
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
            return result;
        }

        private static string FormatNumber(double value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "N47° 27' 23.12\"" gives 47.4564; S and W give negative values.
        /// </summary>
        private static double ParseDms(string value)
        {
            if (value == null)
                return 0;
            MatchCollection parts = Regex.Matches(value, @"\d+(\.\d+)?");
            double result = 0;
            for (int i = 0; i < parts.Count && i < 3; i++)
                result += double.Parse(parts[i].Value, CultureInfo.InvariantCulture) / Math.Pow(60, i);
            string trimmed = value.Trim().ToUpperInvariant();
            if (trimmed.StartsWith("S") || trimmed.StartsWith("W") || trimmed.StartsWith("-"))
                result = -result;
            return result;
        }
    }
}
