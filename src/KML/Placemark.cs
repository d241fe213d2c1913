namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Members are declared in KML schema order, with the geometry last. KML allows one geometry
    /// per placemark, so the Point is left out when a Model is set.
    /// </summary>
    public class Placemark
    {
        public string name { get; set; }
        public string description { get; set; }
        public Style Style { get; set; }
        public Point Point { get; set; }
        public LineString LineString { get; set; }
        public Model Model { get; set; }

        public bool ShouldSerializePoint()
        {
            return Model == null;
        }
    }
}
