/*
 * Holds data records for placed objects and for runways. ObjectPosition stores one object's
 * position, attitude and optional route of ObjectWaypoint points, and XML serialisation writes
 * every field except those marked XmlIgnore. Positions sort by title plus description and compare
 * equal by guid. RunwayInformation describes a runway whose identifier can be turned into that of
 * the opposite end, and runways sort by a bearingDiff value set outside this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace WhereAreMyAircraft.Database
{
    [Serializable()]
    [XmlRoot("ObjectPosition")]
    public class ObjectPosition : IComparable<ObjectPosition>, IEquatable<ObjectPosition>
    {
        public String guid;
        public String title;
        public String description;
        public double latitude;
        public double longitude;
        public double altitude;
        public double pitch;
        public double bank;
        public double heading;
        public bool freeze;
        public bool atGate;
        public List<ObjectWaypoint> route;

        /// <summary>
        /// XmlIgnore fields are left out of XML, so after loading they hold 0, false or null until
        /// set again.
        /// </summary>
        [XmlIgnore]
        public int weight;

        [XmlIgnore]
        public bool staticTraffic;

        [XmlIgnore]
        public string createOnIcao;

        /// <summary>
        /// Builds a new GeoLocation on each call, so changing it does not alter these fields.
        /// </summary>
        public GeoLocation GetLoc()
        {
            GeoLocation loc = new GeoLocation(latitude, longitude);
            loc.Altitude = altitude;
            loc.Pitch = pitch;
            loc.Bank = bank;
            loc.Heading = heading;

            return loc;
        }

        public string DisplayStr
        {
            get
            {
                // Example: title Cessna, description Red and weight 2400 give "Cessna Red
                // (2400lb)"; a zero weight drops the bracketed part.
                return title + " " + (description == null ? "" : description) + (weight == 0 ? "" : (" (" + weight.ToString() + "lb)"));
            }
        }

        public string SortStr
        {
            get
            {
                // Title and description are joined with no separator, so sorting treats them as
                // one string.
                return title + (description == null ? "" : description);
            }
        }

        public int CompareTo(ObjectPosition comparePos)
        {
            // A null value means that this object is greater.
            if (comparePos == null)
                return 1;
            else
                return SortStr.CompareTo(comparePos.SortStr);
        }

        public override string ToString()
        {
            return DisplayStr;
        }

        /// <summary>
        /// Copies every field; the route list is new but holds the same waypoint objects.
        /// </summary>
        public ObjectPosition Clone()
        {
            ObjectPosition pos = new ObjectPosition();
            pos.guid = this.guid;
            pos.title = this.title;
            pos.latitude = this.latitude;
            pos.longitude = this.longitude;
            pos.altitude = this.altitude;
            pos.pitch = this.pitch;
            pos.bank = this.bank;
            pos.heading = this.heading;
            pos.description = this.description;
            pos.freeze = this.freeze;
            pos.atGate = this.atGate;
            pos.weight = this.weight;
            pos.staticTraffic = this.staticTraffic;
            pos.createOnIcao = this.createOnIcao;

            if (this.route != null)
            {
                pos.route = new List<ObjectWaypoint>();
                pos.route.AddRange(this.route);
            }

            return pos;
        }

        /// <summary>
        /// Identity rests on guid alone, so two positions with different coordinates but the same
        /// guid count as equal.
        /// </summary>
        public bool Equals(ObjectPosition other)
        {
            return guid.Equals(other.guid);
        }
    }


    [Serializable()]
    [XmlRoot("ObjectWaypoint")]
    public class ObjectWaypoint
    {
        public double latitude;
        public double longitude;
        public double altitude;
        public double speed;
    }

    public class RunwayInformation : IComparable, IEquatable<RunwayInformation>
    {
        public string icao;
        public double latitude;
        public double longitude;
        public double altitude;
        public double heading;
        public double length;
        public double width;
        public int rwnum;
        public string rwid;

        /// <summary>
        /// CompareTo orders runways by bearingDiff alone, so sorting puts the smallest value first.
        /// </summary>
        public double bearingDiff;
        public double distance;

        GeoLocation myLocation;
        public GeoLocation MyLocation
        {
            get
            {
                // Built on the first read from the current coordinates and then cached, so later
                // changes to those fields do not reach it.
                if (myLocation == null)
                {
                    myLocation = new GeoLocation(latitude, longitude, altitude);
                }

                return myLocation;
            }
            set
            {
                myLocation = value.clone();
            }
        }

        public string RwId
        {
            get
            {
                // An identifier of "0" falls back to the runway number as text.
                if (rwid == "0")
                    return rwnum.ToString();

                // Compares the last two digits of rwnum with the leading digits of rwid; if they
                // differ, tries the number plus 18, wrapped past 36, to pick the opposite end.
                // Example: rwnum 27 and rwid 09L give 27 against 9, then 45 wrapped to 9, so
                // ReverseRwId yields 27R. If neither matches, the result is null.
                int cal = rwnum % 100;                
                string rid = new string(rwid.TakeWhile(c => Char.IsDigit(c)).ToArray());
                if (rid.Length == 0) return null;
                
                int id = Int32.Parse(rid);

                if (cal == id)
                {
                    return rwid;
                }
                else
                {
                    cal += 18;

                    if (cal > 36) cal -= 36;

                    if (cal == id)
                    {
                        return ReverseRwId;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Adds 18 to the leading digits, subtracting 36 above 36, swaps an L or R suffix and keeps
        /// any other suffix. Leading zeros are lost, so 27 gives 9 and 18C gives 36C. With no
        /// leading digits, rwid comes back unchanged.
        /// </summary>
        public string ReverseRwId
        {
            get
            {
                string rid = new string(rwid.TakeWhile(c => Char.IsDigit(c)).ToArray());
                if (rid.Length == 0) return rwid;

                string addon = "";
                if (rid.Length < rwid.Length)
                    addon = rwid.Substring(rid.Length);
         
                int id = Int32.Parse(rid);

                id += 18;

                if (id > 36) id -= 36;

                if (addon.Length > 0)
                {
                    if (addon.Equals("L"))
                        addon = "R";
                    else
                    {
                        if (addon.Equals("R"))
                            addon = "L";
                    }
                }

                return id.ToString() + addon;
            }
        }

        public int CompareTo(object obj)
        {
            return bearingDiff.CompareTo(((RunwayInformation)obj).bearingDiff);
        }

        public override bool Equals(object other)
        {
            // Only exact equality of latitude and longitude counts; heading and identifiers are
            // ignored.
            if (other is RunwayInformation)
                return latitude == ((RunwayInformation)other).latitude && longitude == ((RunwayInformation)other).longitude;
            else
                return false;
        }
        /// <summary>
        /// Built from the coordinates that Equals compares, so equal runways hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return latitude.GetHashCode() ^ longitude.GetHashCode();
        }
        public bool Equals(RunwayInformation other)
        {
            return latitude == other.latitude && longitude == other.longitude;
        }
    }
}
