/*
 * Holds a guid with a title; ToString returns the title, which list controls such as ComboBox
 * show.
 */
namespace WhereAreMyAircraft
{
    public class ComboItem
    {
        public string guid;
        public string title;

        public ComboItem(string guid, string title)
        {
            this.guid = guid;
            this.title = title;
        }

        public override string ToString()
        {
            return title;
        }
    }
}
