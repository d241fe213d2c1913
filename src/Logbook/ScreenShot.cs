using System;

namespace WhereAreMyAircraft.Logbook
{
    /// <summary>
    /// A screenshot taken during a logged flight: where (altitude in feet) and when it was taken,
    /// and the full path of the saved image.
    /// </summary>
    public class ScreenShot
    {
        public double latitude;
        public double longitude;
        public double altitude;
        public DateTime timeStamp;
        public string fileName;

        public ScreenShot(double latitude, double longitude, double altitude, DateTime timeStamp, string fileName)
        {
            this.latitude = latitude;
            this.longitude = longitude;
            this.altitude = altitude;
            this.timeStamp = timeStamp;
            this.fileName = fileName;
        }
    }
}
