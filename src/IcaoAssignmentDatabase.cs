using System.Collections.Generic;

namespace WhereAreMyAircraft {

    /// <summary>
    /// Holds the three code lists used for lookups; fields stay null until something assigns them.
    /// </summary>
    public class IcaoAssignmentDatabase {

        public List<AirlineCode> AirlineCodes;
        public List<AircraftCode> AircraftCodes;
        public List<AirportCode> AirportCodes;
    }
}
