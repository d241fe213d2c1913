/*
 * Pairs a distance in feet with a time in minutes, printing both as one string such as "12 nm/ 35
 * m" while sorting only by distance. A distance of -1 marks it as unknown.
 */
using System;

namespace WhereAreMyAircraft
{
    class TimeDistance : IComparable
    {
        public double distance;
        public double timeMinutes;

        public TimeDistance(double distance, double timeMinutes)
        {
            this.distance = distance;
            this.timeMinutes = timeMinutes;

        }
        public override string ToString()
        {
            // An unknown distance hides the time as well.
            if (distance == -1)
                return "?";

            string distanceString;
            if (distance < 1000)
                distanceString = Convert.ToInt32(distance).ToString() + " ft";
            else
                distanceString = Math.Round(distance / Definitions.NmInFeet, 0).ToString() + " nm";
            String res = distanceString;
            if (timeMinutes < 60)
            {
                res += "/ " + Convert.ToInt32(timeMinutes).ToString() + " m";
            }
            else
            {
                // Whole hours are truncated, then the remainder is rounded. For example, 119.7
                // minutes gives 1 hour and a rounded 60 minutes, which the check below turns into
                // "2h 0m".
                int hours = Convert.ToInt32(Math.Truncate(timeMinutes / 60));
                int minutes = Convert.ToInt32(timeMinutes - (hours * 60));
                if (minutes >= 60)
                {
                    hours++;
                    minutes = minutes - 60;
                }
                res += "/ " + hours.ToString()
                    + "h " + minutes.ToString()
                    + "m";
            }

            return res;
        }
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            TimeDistance d = (TimeDistance)obj;

            // Same ordering as Distance: unknown distances sort after known ones, and the time
            // never affects order.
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
