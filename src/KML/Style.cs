namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Inline style of one placemark; a null sub style is left out of the output.
    /// </summary>
    public class Style
    {
        public IconStyle IconStyle { get; set; }
        public LabelStyle LabelStyle { get; set; }
        public LineStyle LineStyle { get; set; }
        public PolyStyle PolyStyle { get; set; }
    }
}
