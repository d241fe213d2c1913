/*
 * Holds a single listItemType string as a public field.
 */
namespace WhereAreMyAircraft.KML
{
    public class ListStyle
    {
        public string listItemType;
    }
}
