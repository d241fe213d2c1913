namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Colour is an "aabbggrr" hex string and width is in pixels.
    /// </summary>
    public class LineStyle
    {
        public string color { get; set; }
        public double width { get; set; }
    }
}
