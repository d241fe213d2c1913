using System;

namespace WhereAreMyAircraft.Logbook
{
    /// <summary>
    /// A comment on a moment of a flight (departure, arrival or a screenshot), keyed by the log
    /// entry guid and the moment's timestamp. Sorting orders comments by that time.
    /// </summary>
    public class LogComment : IComparable<LogComment>
    {
        public string leguid;
        public DateTime scTimestamp;
        public string comment;

        /// <summary>
        /// The screenshot taken at scTimestamp, if any; set by the exports, not stored.
        /// </summary>
        public ScreenShot shot;

        public LogComment(string leguid, DateTime scTimestamp, string comment)
        {
            this.leguid = leguid;
            this.scTimestamp = scTimestamp;
            this.comment = comment;
        }

        public int CompareTo(LogComment other)
        {
            return other == null ? 1 : scTimestamp.CompareTo(other.scTimestamp);
        }
    }
}
