/*
 * Wraps a distance in feet for display and sorting, with -1 meaning unknown.
 */
using System;

namespace WhereAreMyAircraft
{
    class Distance : IComparable
    {
        public double distance;
        public Distance(double distance)
        {
            this.distance = distance;
        }
        public override string ToString()
        {
            if (distance == -1)
                return "?";
            // Below 1000 feet the value is shown in feet. From 1000 up it is converted with
            // Definitions.NmInFeet and rounded to whole nautical miles.
            if (distance < 1000)
                return Convert.ToInt32(distance).ToString() + " ft";
            return Math.Round(distance / Definitions.NmInFeet, 0).ToString() + " nm";
        }
        public int CompareTo(object obj)
        {
            Distance d = (Distance)obj;
            if (d == null)
            {
                return 1;
            }
            // Unknown distances sort after every known one; two unknowns fall through and compare
            // equal.
            if ((d.distance == -1) && (distance != -1))
            {
                return -1;
            }
            if ((d.distance != -1) && (distance == -1))
            {
                return 1;
            }
            return distance.CompareTo(d.distance);
        }
    }
}
