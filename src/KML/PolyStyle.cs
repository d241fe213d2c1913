namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Fill colour, an "aabbggrr" hex string, e.g. of the area under an extruded line.
    /// </summary>
    public class PolyStyle
    {
        public string color { get; set; }
    }
}
