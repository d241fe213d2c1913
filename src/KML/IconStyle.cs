namespace WhereAreMyAircraft.KML
{
    /// <summary>
    /// Colours are "aabbggrr" hex strings and heading is in degrees. An unset scale is written as
    /// 0, which hides the icon and keeps the label.
    /// </summary>
    public class IconStyle
    {
        public string color { get; set; }
        public string colorMode { get; set; }
        public double scale { get; set; }
        public double heading { get; set; }
        public Icon Icon { get; set; }
        public hotSpot hotSpot { get; set; }
    }
}
