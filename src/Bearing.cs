/*
 * Wraps a bearing in degrees so it prints as a rounded whole number with a degree sign, or "?" for
 * -1, and sorts numerically.
 */
using System;

namespace WhereAreMyAircraft
{
    class Bearing : IComparable
    {
        public double bearing;

        public Bearing(double bearing)
        {
            this.bearing = bearing;
        }
        public override string ToString()
        {
            if (bearing == -1)
                return "?";
            return Convert.ToInt32(bearing).ToString() + "°";
        }
        public int CompareTo(object obj)
        {
            Bearing b = (Bearing)obj;
            if (b == null)
                return 1;
            // A -1 bearing gets no special case here, so it sorts before every non-negative
            // bearing.
            return bearing.CompareTo(b.bearing);
        }
    }
}
