/*
 * Keeps the most recent own-aircraft motion values and weather readings as display-ready text.
 * update copies the attitude and speed values unchanged from an acPositionStruct and rebuilds each
 * weather string from it, so every field reflects only the latest call.
 */
using System;

namespace WhereAreMyAircraft
{
    public class LastState
    {
        public double verticalspeed;
        public double lateralspeed;
        public double longitudinalspeed;
        public double pitch;
        public double bank;
        public double heading;
        public String wind;
        public String temperature;
        public String precipitation;
        public String visibility;
        public String pressure;
        public void update(MainDialog.acPositionStruct position)
        {
            this.verticalspeed = position.verticalSpeed;
            this.lateralspeed = position.lateralSpeed;
            this.longitudinalspeed = position.longinalSpeed;
            this.pitch = position.pitch;
            this.bank = position.bank;
            this.heading = position.heading;
            // Direction and speed are each rounded to whole numbers, so 271.6 and 12.4 give "272
            // °, 12 kn".
            this.wind = Math.Round(position.ambientWindDirection, 0).ToString() +
                    " °, " + Math.Round(position.ambientWindVelocity, 0).ToString() + " kn";
            this.temperature = Math.Round(position.ambientTemperature, 0).ToString() + " C";
            // Visibility arrives in meters and is converted with Definitions.NmInMeters, then
            // capped so anything above 100 nm reads as "100 nm".
            double visibilityNm = position.ambientVisibility / Definitions.NmInMeters;
            if (visibilityNm > 100)
                visibilityNm = 100;
            this.visibility = Math.Round(visibilityNm, 0).ToString() + " nm";
            this.pressure = Math.Round(position.barometricPressure, 0).ToString() + " Millibars";

            // "None" is the default and is kept when the state is 2. Otherwise the rate picks an
            // intensity word with a trailing space, and the state appends "rain" for 4 or "snow"
            // for 8, so rate 2 with state 4 gives "Moderate rain".
            this.precipitation = "None";
            if (position.ambientPrecipState != 2)
            {
                switch (position.ambientPrecipRate)
                {
                    case 0:
                        this.precipitation = "Very light ";
                        break;
                    case 1:
                        this.precipitation = "Light ";
                        break;
                    case 2:
                        this.precipitation = "Moderate ";
                        break;
                    case 3:
                        this.precipitation = "Heavy ";
                        break;
                    case 4:
                        this.precipitation = "Very heavy ";
                        break;
                }
                switch (position.ambientPrecipState)
                {
                    case 4:
                        this.precipitation += "rain";
                        break;
                    case 8:
                        this.precipitation += "snow";
                        break;
                }
            }
        }
    }
}
