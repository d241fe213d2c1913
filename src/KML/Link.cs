namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// File reference of a NetworkLink or a Model; refreshInterval is in seconds and is left out
    /// when null.
    /// </summary>
    public class Link
    {
        public string href { get; set; }
        public string refreshMode { get; set; }
        public string refreshInterval { get; set; }
    }
}
