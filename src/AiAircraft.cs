/*
 * Holds one simulated aircraft's identity, description and latest position, along with the local
 * time it was last refreshed. The constructor records the fixed details and a clone of the
 * starting location. update then overwrites the position fields and traffic state in place and
 * resets the timestamp. obsolete reports whether more than ten seconds have passed since that
 * reset, so a cache can drop aircraft that stopped being refreshed.
 */
using System;
using System.Linq;

namespace WhereAreMyAircraft
{
    public class AiAircraft
    {
        public UInt32 objectId; //this is a unique object Id in the simulated World
        public string nameId; //this is the model name actually known by simconnect
        public string planeModel; // this is the full model name as defined in the liveries
        public string title;
        public GeoLocation CurrentLoc;
        public string airline;
        public string flightnumber;
        public string aiTrafficState;
        public DateTime updateTimestamp;

        public long numberOfEngines;
        public long engineType;
        public double wingspan;


        public AiAircraft(UInt32 objectId, string title, string nameId, string planeModel, string airline, string flightnumber, string aiTrafficState, long numberOfEngines, long engineType, double wingspan, GeoLocation loc)
        {
            // The clone is kept instead of loc itself because update writes into CurrentLoc's
            // fields in place.
            this.CurrentLoc = loc.clone();
            this.updateTimestamp = DateTime.Now;
            this.objectId = objectId;
            this.title = title;
            this.nameId = nameId;
            this.planeModel = planeModel;
            this.airline = airline;
            this.flightnumber = flightnumber;
            this.aiTrafficState = aiTrafficState;
            this.numberOfEngines = numberOfEngines;
            this.engineType = engineType;
            this.wingspan = wingspan;
        }

        public void update(double latitude, double longitude, double altitude, double heading, double pitch, double bank, string aiTrafficState)
        {
            // Resetting the timestamp here is what keeps obsolete false while updates keep
            // arriving.
            this.updateTimestamp = DateTime.Now;
            this.aiTrafficState = aiTrafficState;
            this.CurrentLoc.Latitude = latitude;
            this.CurrentLoc.Longitude = longitude;
            this.CurrentLoc.Altitude = altitude;
            this.CurrentLoc.Heading = heading;
            this.CurrentLoc.Pitch = pitch;
            this.CurrentLoc.Bank = bank;
        }
        public Boolean obsolete //determines  if this Aircraft can be removed from the cache
        {
            get
            {
                // Elapsed time since the last update is taken from the tick difference. For
                // example, 10.5 seconds gives TotalSeconds 10.5 and returns true, while exactly 10
                // returns false.
                TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - this.updateTimestamp.Ticks);

                if (ts.TotalSeconds > 10) //10 secons
                    return true;
                else
                    return false;
            }
        }
    }
}
