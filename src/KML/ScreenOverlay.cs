/*
 * Pairs a name and an Icon with four hotSpot values for overlay, screen, rotation and size
 * positions.
 */
namespace WhereAreMyAircraft.KML
{
    public class ScreenOverlay
    {
        public string name { get; set; }
        public Icon Icon { get; set; }
        public hotSpot overlayXY { get; set; }
        public hotSpot screenXY { get; set; }
        public hotSpot rotationXY { get; set; }
        public hotSpot size { get; set; }


    }
}
