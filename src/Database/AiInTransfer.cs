using System;

namespace WhereAreMyAircraft.Database
{
  /// <summary>
  /// Tracks one AI object while it moves between gates; departed and arrived both start false.
  /// </summary>
  public class AiInTransfer
  {
    // guid for tracing back to AIP database
    public string guid;
    // associated object id
    public uint objectId;
    // id of flight plan associated with the simobject
    public AiFlightPlan fplan;
    // object departed - stop updating database position
    public Boolean departed = false;
    // object arrived and cleanup needed
    public Boolean arrived = false;
    // safety cleanup interval
    public DateTime deleteTimer;
  }
}
