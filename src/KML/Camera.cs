/*
 * Public fields for longitude, latitude and altitude as strings, with tilt as an integer.
 */
namespace WhereAreMyAircraft.KML
{
    public class Camera
    {
        public string longitude;
        public string latitude;
        public string altitude;
        public int tilt;
    }
}
