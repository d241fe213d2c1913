/*
 * Pairs a name with a line colour and a fill colour, each drawn once at random in the constructor
 * as six lowercase hex digits.
 */
using System;

namespace WhereAreMyAircraft.KML
{
    public class ColorHolder
    {
        public string nameId;
        public string lineColor;
        public string fillColor;
        /// <summary>
        /// Each holder has its own Random instance, so no generator is shared between holders.
        /// </summary>
        private Random rnd = new Random();

        public ColorHolder(string nameId)
        {
            this.nameId = nameId; 
            lineColor = getRandomColor();
            fillColor = getRandomColor();
        }

        private string getRandomColor()
        {
            // The bound calls rnd.Next again on each pass, so a varying number of draws is
            // discarded first.
            for (int i = 0; i < rnd.Next(1, 100); i++)
                rnd.Next(1, 100);

            int red = rnd.Next(0, 256);
            int green = rnd.Next(0, 256);
            int blue = rnd.Next(0, 256);

            // x2 gives two hex digits per channel, so red 255, green 0 and blue 16 yield ff0010.
            return red.ToString("x2") + green.ToString("x2") + blue.ToString("x2");
        }
    }
}
