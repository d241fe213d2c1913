/*
 * Defines the serializable records of a saved-aircraft database: aircraft positions with an
 * optional airport and gate, a container grouping them with scenery, scenes and favourites, and
 * airport and gate details. Positions convert to a GeoLocation on demand and sort either
 * alphabetically by display text or newest first by timestamp, chosen by a global Definitions flag
 * read on every comparison. Airports and gates lazily cache a GeoLocation built from their
 * coordinates. Fields marked XmlIgnore are left out by XmlSerializer and exist only at runtime.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WhereAreMyAircraft.Database
{
  [Serializable]
  [XmlRoot("AircraftPosition")]
  public class AircraftPosition : IComparable<AircraftPosition>, IEquatable<AircraftPosition>
  {
    // unique identifier allows for easy linking to ai_aircraft
    public string guid;

    public DATABASE_POSITION_TYPE type;
    public string title;
    public string aiModel;
    public string description;
    public string flightFile;

    public AirportInformation airport;
    public GateInformation gate;

    public double latitude, longitude, altitude, pitch, bank, heading, speed;
    public double wingspan;
    public long onGround;

    public Boolean freeze;

    public List<InventoryItem> inventory;
    public DateTime timestamp;

    // Menu event for binding hotkeys.
    [XmlIgnore]
    public MainDialog.MENU_EVENTS boundEvent;

    // Helper function to turn this aircraft position into a geolocation object.
    public GeoLocation GetLoc()
    {
      // Builds a new GeoLocation on every call, so changing the returned object does not change
      // this position.
      GeoLocation g = new GeoLocation(this.latitude, this.longitude);
      g.Altitude = this.altitude;
      g.Pitch = this.pitch;
      g.Bank = this.bank;
      g.Heading = this.heading;
      g.Speed = this.speed;
      g.Wingspan = this.wingspan;
      g.OnGround = this.onGround;
      return g;
    }

    public string DisplayStr
    {
      get
      {
        String rtn = "";
        // With user descriptions on, a null or empty description falls back to the title, and a
        // null title then becomes an empty string.
        if (Definitions.Instance.UseUserDescriptions) rtn = (description != null && description.Length > 0 ? description : title) ?? "";
        else rtn = title;

        if (Definitions.Instance.UseGateDescriptions)
        {
          if (airport != null)
          {
            // An airport takes priority over the gate's own airport string, so the label reads as
            // the title, " at ", the ICAO code, then the gate name if one is set.
            rtn += " at " + airport.icao;
            if (gate != null) rtn += " " + gate.name;
          }
          else
          {
            // Without an airport, the gate's stored airport text is used instead.
            rtn += " " + (this.gate != null ? " at " + gate.airport + " " + gate.name : "");
          }
        }
        return rtn;
      }
    }
    public string SortStr
    {
      get
      {
        return DisplayStr;
      }
    }

    /// <summary>
    /// A null argument sorts before this position. In timestamp mode the result is negated, so a
    /// position spotted at 11:00 compares lower than one spotted at 10:00 and newer entries come
    /// first.
    /// </summary>
    public Int32 CompareTo(AircraftPosition comparePos)
    {
      if (comparePos == null)
      {
        return 1;
      }
      else
      {
        // sometimes we want to sort by string, sometimes we want to sort by first spotted
        if (Definitions.Instance.Sortalpha) return SortStr.CompareTo(comparePos.SortStr);
        //-1 to invert order of timestamp
        else return -1 * this.timestamp.CompareTo(comparePos.timestamp);
      }
    }

    /// <summary>
    /// Identity rests on guid alone, so both this guid and the other position must be non-null.
    /// </summary>
    public Boolean Equals(AircraftPosition other)
    {
      return this.guid.Equals(other.guid);
    }

  } // class AircraftPosition

  /// <summary>
  /// Root object grouping the default vehicle, the chosen departure and arrival gates, and the
  /// stored positions, scenery, scenes and favourites.
  /// </summary>
  public class AircraftPositionDatabase
  {
    public AircraftPosition defaultVehicle;
    public GateInformation departureGate;
    public GateInformation arrivalGate;

    public List<AircraftPosition> positions;
    public List<ObjectPosition> scenery;
    public List<Scene> scenes;
    public List<AircraftPosition> favourites;
  }

  public class AirportInformation : IComparable<AirportInformation>
  {
    public string icao;
    public double latitude, longitude;

    [XmlIgnore]
    private GeoLocation myLocation = null;
    [XmlIgnore]
    public string description;
    [XmlIgnore]
    public List<RunwayInformation> runways;
    [XmlIgnore]
    public List<GateInformation> gates;

    public GeoLocation MyLocation
    {
      get
      {
        // Built once and then reused, so later edits to latitude or longitude are not reflected.
        if (myLocation == null)
        {
          myLocation = new GeoLocation(latitude, longitude);
        }
        return myLocation;
      }
    }
    /// <summary>
    /// Both bounds are inclusive, and the result is false when runways is null or empty.
    /// </summary>
    public Boolean HasRunwayLength(int min, int max)
    {
      if(runways != null)
      {
        foreach(RunwayInformation ri in runways)
        {
          if (ri.length >= min && ri.length <= max) return true;
        }
      }
      return false;
    }

    public Int32 CompareTo(AirportInformation comparePos)
    {
      if (comparePos == null)
      {
        return 1;
      }
      else
      {
        return this.icao.CompareTo(comparePos.icao);
      }
    }
  } // class AirportInformation

  public class GateInformation : IComparable<GateInformation>
  {
    public string guid;
    public double latitude, longitude;
    public double heading, radius;
    public string airport;
    public string name;

    [XmlIgnore]
    public Boolean occupied = false;
    [XmlIgnore]
    private GeoLocation myLocation = null;
    public GeoLocation MyLocation
    {
      get
      {
        if (myLocation == null)
        {
          myLocation = new GeoLocation(latitude, longitude);
          // The heading is cached together with the coordinates.
          myLocation.Heading = heading;
        }
        return myLocation;
      }
    }

    public Int32 CompareTo(GateInformation comparePos)
    {
      if (comparePos == null)
      {
        return 1;
      }
      else
      {
        return this.name.CompareTo(comparePos.name);
      }
    }

    /// <summary>
    /// Copies only the serialized fields, so the clone starts unoccupied and rebuilds its location
    /// cache when first read.
    /// </summary>
    public GateInformation Clone()
    {
      GateInformation g = new GateInformation();
      g.guid = guid;
      g.latitude = latitude;
      g.longitude = longitude;
      g.heading = heading;
      g.radius = radius;
      g.airport = airport;
      g.name = name;

      return g;
    }
  } // class GateInformation
} // namespace WhereAreMyAircraft.Database
