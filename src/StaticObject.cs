using System.Collections.Generic;
using WhereAreMyAircraft.Database;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// A scene object placed in the sim, optionally driving along a route.
    /// </summary>
    public class StaticObject : StaticModel
    {
        /// <summary>
        /// While locked: true moves the object itself with the movement keys, false carries it
        /// ahead of the user aircraft.
        /// </summary>
        public bool shift;
        public bool isFrozen;
        public List<ObjectWaypoint> route;
        public double staticCgToGround;

        public StaticObject(string guid, string title, GeoLocation loc, bool freeze, List<ObjectWaypoint> route)
            : base(guid, title, loc, freeze)
        {
            this.route = route;
        }
    }
}
