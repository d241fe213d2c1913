namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Makes Google Earth load the linked file, and reload it as the Link says. Members are in
    /// KML schema order; the flags are "0" or "1".
    /// </summary>
    public class NetworkLink
    {
        public string refreshVisibility { get; set; }
        public string flyToView { get; set; }
        public Link Link { get; set; }
    }
}
