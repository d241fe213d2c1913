namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Colour is an "aabbggrr" hex string.
    /// </summary>
    public class LabelStyle
    {
        public string color { get; set; }
        public string colorMode { get; set; }
        public double scale { get; set; }
    }
}
