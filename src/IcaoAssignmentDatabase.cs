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

    /// <summary>
    /// One airport of the lookup table: its ICAO code and the name shown for it.
    /// </summary>
    public class AirportCode {

        public string icao;
        public string description;
    }

    /// <summary>
    /// Entry of the aircraft code list; nothing reads its content yet.
    /// </summary>
    public class AircraftCode {
    }

    /// <summary>
    /// Entry of the airline code list; nothing reads its content yet.
    /// </summary>
    public class AirlineCode {
    }
}
