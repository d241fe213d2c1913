namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Image reference: a URL, an absolute path or a path relative to the KML file.
    /// </summary>
    public class Icon
    {
        public string href { get; set; }
    }
}
