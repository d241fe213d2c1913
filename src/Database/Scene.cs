/*
 * Groups a titled set of ObjectPosition entries with active, randomized and static-traffic flags;
 * scenes sort by title.
 */
using System;
using System.Collections.Generic;

namespace WhereAreMyAircraft.Database
{
    public class Scene : IComparable<Scene>
    {
        public String guid;
        public String title;
        public String description;
        public bool active;
        public bool randomized;
        public bool staticTraffic;
        public List<ObjectPosition> scenery;

        public Scene()
        {
            // Only active defaults to true; the other flags start false.
            this.active = true;
        }

        public int CompareTo(Scene comparePos)
        {
            // A null value means that this object is greater.
            if (comparePos == null)
                return 1;
            else
                return title.CompareTo(comparePos.title);
        }
    }
}
