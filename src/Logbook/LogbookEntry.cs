/*
 * Models a logged flight both while it is recorded and as it is stored. A LogEntry gets its
 * departure LogSet first. Each position sample then goes through UpdateRoute, which tracks the
 * largest altitude change, adds distance and appends route points. AddLanding closes the flight
 * once arrival is set, turning durationsim and fuelburn into differences from their stored values.
 * LogSet is one timestamped position; route points get ids from 2 upward, leaving 0 and 1 for
 * departure and arrival. Fields marked XmlIgnore are left out by XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WhereAreMyAircraft.Logbook
{
    public class LogEntry
    {
        public string guid;

        public string aircraft;

        public LogSet departure;
        public LogSet arrival;

        public List<LogSet> route;

        public double milesTraveled;

        public double durationsim;

        public double verticalspeed;
        public double lateralspeed;
        public double longitudinalspeed;
        public double fuelburn;

        public double pitch;
        public double bank;
        public double heading;

        public double payload;

        public string wind;
        public string temperature;
        public string precipitation;
        public string visibility;
        public string pressure;

        [XmlIgnore]
        public double maxAltDiff;

        /// <summary>
        /// Holds the next route id; it is raised to 2 on first use so route points never take 0 or
        /// 1.
        /// </summary>
        [XmlIgnore]
        public int setIDs;

        [XmlIgnore]
        public string RecordedLanding;

        [XmlIgnore]
        public List<ScreenShot> screenshots;


        /// <summary>
        /// departure must be set, because its altitude is read first; maxAltDiff is updated even
        /// when logRoute is false. Distance is added from the last route point, or from departure,
        /// before any thinning. The last point is dropped when the route has two or more points,
        /// the new altitude is within 500 of that point, and headingDegrees is within 5 of the
        /// bearing from the second-to-last point to the last. Example: route A, B with bearing 90
        /// and a new point C at heading 92, 200 above B, gives route A, C.
        /// </summary>
        public void UpdateRoute(bool logRoute, double latitude, double longitude, double altitude, double headingDegrees)
        {
            double diff = Math.Abs(altitude - departure.altitude);
            if (diff > maxAltDiff)
                maxAltDiff = diff;

            if (!logRoute)
                return;

            if (setIDs < 2)
                setIDs = 2;

            LogSet point = new LogSet(setIDs++, latitude, longitude, altitude, DateTime.Now);

            if (route == null)
            {
                route = new List<LogSet>();
            }

            LogSet last = route.Count > 0 ? route[route.Count - 1] : departure;
            milesTraveled += GeoCalc.distanceFeet(last.latitude, last.longitude, latitude, longitude) / Definitions.NmInFeet;
            if (route.Count > 1)
            {
                int pos = route.Count - 1;
                int prev2 = pos - 1;

                if (Math.Abs(altitude - route[pos].altitude) < 500)
                {
                    double previousBearing = GeoCalc.degreeBearing(route[prev2].latitude, route[prev2].longitude, route[pos].latitude, route[pos].longitude);
                    if (Math.Abs(headingDegrees - previousBearing) < 5)
                        route.RemoveAt(pos);
                }
            }

            route.Add(point);
        }

        public void AddScreenshot(double latitude, double longitude, double altitude, DateTime scTs, string filename)
        {
            if (screenshots == null)
                screenshots = new List<ScreenShot>();

            ScreenShot newShot = new ScreenShot(latitude, longitude, altitude, scTs, filename);
            newShot.timeStamp = scTs;

            screenshots.Add(newShot);
        }

        public void AddScreenshot(ScreenShot newShot)
        {
            if (screenshots == null)
                screenshots = new List<ScreenShot>();

            screenshots.Add(newShot);
        }

        /// <summary>
        /// Looks only at route points, not at departure or arrival, and starts from 0, so a null or
        /// empty route returns 0.
        /// </summary>
        public double GetMaxAltitude()
        {
            double max = 0;

            if (route != null)
            {
                foreach (LogSet point in route)
                {
                    if (point.altitude > max)
                        max = point.altitude;
                }
            }

            return max;
        }

        /// <summary>
        /// durationsim becomes the passed value minus the stored one, and fuelburn becomes the
        /// stored value minus the passed one. Example: stored durationsim 100 and passed 1300 give
        /// 1200; stored fuelburn 500 and passed 420 give 80. The remaining fields copy the final
        /// state.
        /// </summary>
        public void AddLanding(double durationsim, double fuelburn, LastState state)
        {
            // The leg from the last route point to the arrival, which is set before this call.
            if (route != null && route.Count > 0 && arrival != null)
                milesTraveled += GeoCalc.distanceFeet(route[route.Count - 1].latitude, route[route.Count - 1].longitude, arrival.latitude, arrival.longitude) / Definitions.NmInFeet;
            this.durationsim = durationsim - this.durationsim;
            this.fuelburn = this.fuelburn - fuelburn;

            verticalspeed = state.verticalspeed;
            lateralspeed = state.lateralspeed;
            longitudinalspeed = state.longitudinalspeed;
            pitch = state.pitch;
            bank = state.bank;
            heading = state.heading;

            wind = state.wind;
            temperature = state.temperature;
            precipitation = state.precipitation;
            visibility = state.visibility;
            pressure = state.pressure;
        }
    }

    public class LogSet
    {
        public int id;

        public DateTime timestamp;

        public double latitude;
        public double longitude;

        public double altitude;

        public string location;

        public LogSet()
        {
        }

        public LogSet(int id, double latitude, double longitude, double altitude, DateTime timestamp)
        {
            this.id = id;
            this.latitude = latitude;
            this.longitude = longitude;
            this.altitude = altitude;
            this.timestamp = timestamp;
        }
    }
}
