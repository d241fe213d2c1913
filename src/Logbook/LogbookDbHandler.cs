/*
 * Keeps a flight logbook in SQLite and rebuilds LogEntry objects from it. The constructor creates
 * the tables and adds any missing logentry columns, so later calls can rely on the schema. A
 * flight is one logentry row plus logset rows under the same guid (id 0 departure, id 1 arrival,
 * other ids route points), and recordings, screenshots and comments point to it through leguid.
 * AddEntryToLogbook rewrites a flight's rows and stamps the lastupdates table, GetEntryFromLog and
 * GetEntries read flights back, and the path methods find and rewrite the folder prefix of stored
 * file names.
 */
using LockheedMartin.Prepar3D.SimConnect;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace WhereAreMyAircraft.Logbook
{
    /// <summary>
    /// Every query builds its own SQLiteCommand on the inherited m_dbConnection and reads columns
    /// through the inherited getStringField, getDoubleField, getIntField and getDateTimeField
    /// helpers. Times are written as text in the fixed-width form yyyy-MM-dd HH:mm:ss, so comparing
    /// or sorting the text gives the same order as the times.
    /// </summary>
    public class LogbookDbHandler : SQLiteDbHandler
    {
        /// <summary>
        /// Building the schema here means an instance is ready for the other methods as soon as it
        /// exists.
        /// </summary>
        public LogbookDbHandler(SQLiteConnection dbConnection) : base(dbConnection)
        {
            CreateLogbookTables();
        }

        /// <summary>
        /// The six tables are created only if missing, so an existing database keeps its old
        /// logentry layout. The AddColumnIfNotExist calls that follow bring that layout up to date,
        /// and they must run after the create statements because they read the table's column list.
        /// </summary>
        private void CreateLogbookTables()
        {
            string sql = "create table if not exists logentry (guid varchar(36), aircraft varchar(128), milestraveled real, durationsim real, verticalspeed real, lateralspeed real, longitudinalspeed real, fuelburn real, pitch real, bank real, heading real, payload real)";
            ExectueNonQuery(sql);

            // Holds several rows per flight; GetEntryFromLog treats id 0 as departure, id 1 as
            // arrival and any other id as a route point.
            sql = "create table if not exists logset (guid varchar(36), id int, timestamp datetime, location varchar(24), latitude real, longitude real, altitude real)";
            ExectueNonQuery(sql);

            // Holds one row per datatype, since SetLastUpdate deletes before it inserts; this
            // class uses only the 'logbook' row.
            sql = "create table if not exists lastupdates (datatype varchar(36), timestamp datetime)";
            ExectueNonQuery(sql);

            // This table and the next two link to logentry through leguid, which holds the
            // flight's guid.
            sql = "create table if not exists recordings (leguid varchar(36), filename varchar(256))";
            ExectueNonQuery(sql);

            sql = "create table if not exists screenshots (leguid varchar(36), latitude real, longitude real, altitude real, timestamp datetime, filename varchar(256))";
            ExectueNonQuery(sql);

            sql = "create table if not exists comments (leguid varchar(36), sctimestamp datetime, comment varchar(1024))";
            ExectueNonQuery(sql);

            // The first nine columns are also in the create statement above, so these calls change
            // only a logentry table that was created without them. The columns wind to pressure
            // exist only through these calls. Rows already in the table get NULL in any newly
            // added column.
            AddColumnIfNotExist("logentry", "durationsim", "real");
            AddColumnIfNotExist("logentry", "verticalspeed", "real");
            AddColumnIfNotExist("logentry", "lateralspeed", "real");
            AddColumnIfNotExist("logentry", "longitudinalspeed", "real");
            AddColumnIfNotExist("logentry", "fuelburn", "real");
            AddColumnIfNotExist("logentry", "pitch", "real");
            AddColumnIfNotExist("logentry", "bank", "real");
            AddColumnIfNotExist("logentry", "heading", "real");
            AddColumnIfNotExist("logentry", "payload", "real");
            AddColumnIfNotExist("logentry", "wind", "varchar(16)");
            AddColumnIfNotExist("logentry", "temperature", "varchar(16)");
            AddColumnIfNotExist("logentry", "precipitation", "varchar(16)");
            AddColumnIfNotExist("logentry", "visibility", "varchar(16)");
            AddColumnIfNotExist("logentry", "pressure", "varchar(16)");
        }

        private void AddColumnIfNotExist(string table, string columnname, string columntype)
        {
            string sql = "SELECT COUNT(*) AS CNTREC FROM pragma_table_info('" + table + "') WHERE name='" + columnname + "'";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();
            bool add = false;
            if (reader.Read())
            {
                int cnt = getIntField(reader, "CNTREC");
                if (cnt == 0)
                    add = true;
            }
            // The reader is closed before the ALTER so that no reader is open on the connection
            // while the schema changes.
            reader.Close();

            if (add)
            {
                sql = "alter table " + table + " add column " + columnname + " " + columntype;
                ExectueNonQuery(sql);
            }
        }

        private void ExecuteGuidNonQuery(string sql, string guid)
        {
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@guid", guid);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the 'logbook' row of lastupdates. If several rows exist, the last one read wins.
        /// If none exists, lastUpdate keeps the value it held before the call.
        /// </summary>
        public DateTime GetLastUpdate()
        {
            string sql = "SELECT timestamp FROM lastupdates where datatype = 'logbook'";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                lastUpdate = getDateTimeField(reader, "timestamp");
            }

            reader.Close();

            return lastUpdate;
        }

        /// <summary>
        /// Sets the lastUpdate field first, then deletes and reinserts the 'logbook' row so the
        /// table holds one row for it. The time is stored to the second, so GetLastUpdate returns
        /// it without fractions of a second.
        /// </summary>
        public void SetLastUpdate(DateTime now)
        {
            lastUpdate = now;

            string sql = "DELETE FROM lastupdates where datatype = 'logbook'";
            ExectueNonQuery(sql);

            // Insert new update time
            sql = "insert into lastupdates (datatype, timestamp) values ('logbook','" + lastUpdate.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            ExectueNonQuery(sql);

        }

        /// <summary>
        /// Saves a flight by replacing it: the logentry and logset rows with its guid are deleted
        /// and written again, so saving the same guid twice leaves one copy. Recordings and
        /// comments are left alone. Screenshot rows are replaced only when entry.screenshots is not
        /// null; otherwise the stored ones stay. A null guid is stored as the empty string. The
        /// method ends by stamping the logbook's last update with DateTime.Now.
        /// </summary>
        public void AddEntryToLogbook(LogEntry entry)
        {
            string sql;
            SQLiteCommand command;

            string query = "delete from logset where guid = @guid";
            SQLiteCommand deleteCommand = new SQLiteCommand(query, m_dbConnection);
            deleteCommand.Parameters.AddWithValue("@guid", entry.guid ?? "");
            deleteCommand.ExecuteNonQuery();

            query = "delete from logentry where guid = @guid";
            deleteCommand = new SQLiteCommand(query, m_dbConnection);
            deleteCommand.Parameters.AddWithValue("@guid", entry.guid ?? "");
            deleteCommand.ExecuteNonQuery();

            // Numbers are formatted with Definitions.Instance.culture rather than the thread
            // culture, so the decimal separator stays valid in SQL. Values rounded to 0 digits
            // are printed with "F1" and get ".0"; pitch, bank and heading keep their 2 decimals.
            sql = "insert into logentry (guid, aircraft, milestraveled, durationsim, verticalspeed, lateralspeed, longitudinalspeed, fuelburn, pitch, bank, heading, payload, wind, temperature, precipitation, visibility, pressure) values (@guid,@aircraft," + Math.Round(entry.milesTraveled, 1).ToString("F1", Definitions.Instance.culture) + "," +
                Math.Round(entry.durationsim, 1).ToString("F1", Definitions.Instance.culture) + "," + Math.Round(entry.verticalspeed, 0).ToString("F1", Definitions.Instance.culture) + "," + Math.Round(entry.lateralspeed, 0).ToString("F1", Definitions.Instance.culture) + "," + Math.Round(entry.longitudinalspeed, 0).ToString("F1", Definitions.Instance.culture) + "," + Math.Round(entry.fuelburn, 0).ToString("F1", Definitions.Instance.culture) + "," +
                Math.Round(entry.pitch, 2).ToString("F2", Definitions.Instance.culture) + "," + Math.Round(entry.bank, 2).ToString("F2", Definitions.Instance.culture) + "," + Math.Round(entry.heading, 2).ToString("F2", Definitions.Instance.culture) + "," + Math.Round(entry.payload, 0).ToString("F1", Definitions.Instance.culture) +
                ",@wind,@temperature,@precipitation,@visibility,@pressure)";
            // Text values go in as parameters, with null turned into ""; the numbers are already
            // part of the SQL text. Math.Round without a mode rounds halves to even, so a fuelburn
            // of 2.5 is stored as 2.0 and 3.5 as 4.0.
            command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@guid", entry.guid ?? "");
            command.Parameters.AddWithValue("@aircraft", entry.aircraft ?? "");
            command.Parameters.AddWithValue("@wind", entry.wind ?? "");
            command.Parameters.AddWithValue("@temperature", entry.temperature ?? "");
            command.Parameters.AddWithValue("@precipitation", entry.precipitation ?? "");
            command.Parameters.AddWithValue("@visibility", entry.visibility ?? "");
            command.Parameters.AddWithValue("@pressure", entry.pressure ?? "");
            command.ExecuteNonQuery();


            // Each LogSet is written with its own id. GetEntryFromLog sorts the rows back into
            // departure, arrival and route by that id, not by the field they came from.
            if (entry.departure != null)
            {
                command = GetLogSetCommand(entry.departure, entry.guid);
                command.ExecuteNonQuery();
            }

            if (entry.arrival != null)
            {
                command = GetLogSetCommand(entry.arrival, entry.guid);
                command.ExecuteNonQuery();
            }

            if (entry.route != null)
            {
                foreach (LogSet set in entry.route)
                {
                    command = GetLogSetCommand(set, entry.guid);
                    command.ExecuteNonQuery();
                }
            }

            // Clearing the flight's screenshot rows first makes the list passed in the full stored
            // set; an empty list leaves no rows.
            if (entry.screenshots != null)
            {
                string screenshotQuery = "delete from screenshots where leguid = @guid";
                SQLiteCommand screenshotCommand = new SQLiteCommand(screenshotQuery, m_dbConnection);
                screenshotCommand.Parameters.AddWithValue("@guid", entry.guid ?? "");
                screenshotCommand.ExecuteNonQuery();

                foreach (ScreenShot shot in entry.screenshots)
                {
                    AddScreenshotToLog(entry.guid, shot);
                }
            }

            SetLastUpdate(DateTime.Now);
        }

        /// <summary>
        /// Appends a row without removing earlier ones, so one guid can end up with several
        /// recordings; GetEntryFromLog reads only the first row returned.
        /// </summary>
        public void AddRecordingToLog(string guid, string filename)
        {
            string sql = "insert into recordings (leguid, filename) values (@guid,@filename)";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@guid", guid ?? "");
            command.Parameters.AddWithValue("@filename", filename ?? "");
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes every recordings row for the guid; only database rows change.
        /// </summary>
        public void RemoveRecordingFromLog(string guid)
        {
            string sql = "delete from recordings where leguid=@guid";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@guid", guid ?? "");
            command.ExecuteNonQuery();
        }


        /// <summary>
        /// Appends one screenshot row. Coordinates go into the SQL text with ten decimals in
        /// Definitions.Instance.culture and the time to the second, while guid and file name are
        /// passed as parameters. AddEntryToLogbook calls this for each shot after clearing the old
        /// rows.
        /// </summary>
        public void AddScreenshotToLog(string guid, ScreenShot shot)
        {
            string sql = "insert into screenshots (leguid, latitude, longitude, altitude, timestamp, filename) values (@guid," +
                Math.Round(shot.latitude, 10).ToString("F10", Definitions.Instance.culture) + "," + Math.Round(shot.longitude, 10).ToString("F10", Definitions.Instance.culture) + "," +
                Math.Round(shot.altitude, 10).ToString("F10", Definitions.Instance.culture) + ",'" + shot.timeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "',@filename)";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@guid", guid ?? "");
            command.Parameters.AddWithValue("@filename", shot.fileName ?? "");
            command.ExecuteNonQuery();
        }

        // ---------------
        // Comments
        // ---------------
        public List<LogComment> GetCommentsForLog(LogEntry entry)
        {
            // Comments are loaded separately from GetEntryFromLog. Each LogComment gets entry.guid
            // rather than the stored leguid, and the list is empty when the flight has no
            // comments.
            List<LogComment> comments = new List<LogComment>();

            // Ordering by the sctimestamp text gives time order because of the fixed yyyy-MM-dd
            // HH:mm:ss format.
            string sql = "SELECT leguid, sctimestamp, comment FROM comments where leguid = @guid order by sctimestamp";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@guid", entry.guid ?? "");
            SQLiteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                DateTime scTimestamp = getDateTimeField(reader, "sctimestamp");
                string comment = getStringField(reader, "comment");
                comments.Add(new LogComment(entry.guid, scTimestamp, comment));
            }

            reader.Close();

            return comments;
        }

        /// <summary>
        /// A flight's comment is identified by leguid plus sctimestamp at one-second resolution.
        /// Deleting first means a comment with the same second replaces the earlier one instead of
        /// adding a second row.
        /// </summary>
        public void AddCommentToLog(LogComment comment)
        {
            DeleteCommentFromLog(comment);

            string sql = "insert into comments (leguid, sctimestamp, comment) values (@guid,'" +
                comment.scTimestamp.ToString("yyyy-MM-dd HH:mm:ss") + "',@comment)";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@guid", comment.leguid ?? "");
            command.Parameters.AddWithValue("@comment", comment.comment ?? "");
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Matches the timestamp as text in the same format AddCommentToLog writes, so a LogComment
        /// carrying the stored scTimestamp finds its row.
        /// </summary>
        public void DeleteCommentFromLog(LogComment comment)
        {
            string sql = "delete from comments where leguid = @guid and sctimestamp = '" + comment.scTimestamp.ToString("yyyy-MM-dd HH:mm:ss") + "'";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@guid", comment.leguid ?? "");
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Builds the insert for one LogSet but does not run it; the caller executes it. The flight
        /// guid comes from the caller because LogSet has no guid field.
        /// </summary>
        private SQLiteCommand GetLogSetCommand(LogSet set, string guid)
        {
            string sql = "insert into logset (guid, id, timestamp, location, latitude, longitude, altitude) values (@guid," +
                set.id.ToString() + ",'" + set.timestamp.ToString("yyyy-MM-dd HH:mm:ss") + "',@location," +
                Math.Round(set.latitude, 10).ToString("F10", Definitions.Instance.culture) + "," + Math.Round(set.longitude, 10).ToString("F10", Definitions.Instance.culture) + "," + Math.Round(set.altitude, 10).ToString("F10", Definitions.Instance.culture) + ")";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@guid", guid ?? "");
            command.Parameters.AddWithValue("@location", set.location ?? "");
            return command;
        }

        /// <summary>
        /// A null guid does nothing. The rows that refer to the flight (logset, recordings,
        /// screenshots, comments) are deleted before its logentry row.
        /// </summary>
        public void RemoveEntryFromLog(string guid)
        {
            if (guid == null)
                return;

            string sql = "DELETE FROM logset WHERE guid=@guid";
            ExecuteGuidNonQuery(sql, guid);

            sql = "DELETE FROM recordings WHERE leguid=@guid";
            ExecuteGuidNonQuery(sql, guid);

            sql = "DELETE FROM screenshots WHERE leguid=@guid";
            ExecuteGuidNonQuery(sql, guid);

            sql = "DELETE FROM comments WHERE leguid=@guid";
            ExecuteGuidNonQuery(sql, guid);


            sql = "DELETE FROM logentry WHERE guid=@guid";
            ExecuteGuidNonQuery(sql, guid);
        }

        /// <summary>
        /// Returns each distinct aircraft name in SQLite's sort order. Empty names, which
        /// AddEntryToLogbook writes for a null aircraft, are left out.
        /// </summary>
        public List<string> GetAllAircraft()
        {
            List<string> allAircraft = new List<string>();

            string sql = "SELECT distinct aircraft FROM logentry order by aircraft";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                string aircraft = getStringField(reader, "aircraft");
                if (aircraft.Length > 0)
                    allAircraft.Add(aircraft);
            }

            reader.Close();

            return allAircraft;
        }

        /// <summary>
        /// Returns null for a null guid or when no logentry row has that guid; if several rows
        /// share it, the last one read fills the entry. Each later query runs only once an entry
        /// exists. Logset rows are split into departure, arrival and route, the first recording
        /// becomes RecordedLanding, and screenshots are added through AddScreenshot. Route stays
        /// null when there are no route rows, and comments are not loaded here.
        /// </summary>
        public LogEntry GetEntryFromLog(string guid)
        {
            if (guid != null)
            {
                LogEntry entry = null;
                string sql = "SELECT guid, aircraft, milestraveled, durationsim, verticalspeed, lateralspeed, longitudinalspeed, fuelburn, pitch, bank, heading, payload, wind, temperature, precipitation, visibility, pressure FROM logentry WHERE guid=@guid";
                SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                command.Parameters.AddWithValue("@guid", guid);
                SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    entry = new LogEntry();
                    entry.guid = guid;
                    entry.aircraft = getStringField(reader, "aircraft");
                    entry.milesTraveled = getDoubleField(reader, "milestraveled");
                    entry.durationsim = getDoubleField(reader, "durationsim");
                    entry.verticalspeed = getDoubleField(reader, "verticalspeed");
                    entry.lateralspeed = getDoubleField(reader, "lateralspeed");
                    entry.longitudinalspeed = getDoubleField(reader, "longitudinalspeed");
                    entry.fuelburn = getDoubleField(reader, "fuelburn");
                    entry.pitch = getDoubleField(reader, "pitch");
                    entry.bank = getDoubleField(reader, "bank");
                    entry.heading = getDoubleField(reader, "heading");
                    entry.payload = getDoubleField(reader, "payload");
                    entry.wind = getStringField(reader, "wind");
                    entry.temperature = getStringField(reader, "temperature");
                    entry.precipitation = getStringField(reader, "precipitation");
                    entry.visibility = getStringField(reader, "visibility");
                    entry.pressure = getStringField(reader, "pressure");
                }
                reader.Close();

                if (entry != null)
                {
                    // Sorted by the timestamp text, so route points come back in time order
                    // whatever their ids are.
                    sql = "SELECT id, timestamp, location, latitude, longitude, altitude FROM logset WHERE guid=@guid order by timestamp";
                    command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@guid", guid);
                    reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        LogSet set = new LogSet();
                        set.id = getIntField(reader, "id");
                        set.timestamp = getDateTimeField(reader, "timestamp");
                        set.location = getStringField(reader, "location");
                        set.latitude = getDoubleField(reader, "latitude");
                        set.longitude = getDoubleField(reader, "longitude");
                        set.altitude = getDoubleField(reader, "altitude");

                        // Example: rows with ids 0, 2, 5, 1 in time order give departure id 0,
                        // arrival id 1 and route [2, 5].
                        if (set.id == 0)
                        {
                            entry.departure = set;
                        }
                        else if (set.id == 1)
                        {
                            entry.arrival = set;
                        }
                        else
                        {
                            if (entry.route == null)
                                entry.route = new List<LogSet>();

                            entry.route.Add(set);
                        }
                    }

                    reader.Close();
                }

                if (entry != null)
                {
                    sql = "SELECT filename FROM recordings WHERE leguid=@guid";
                    command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@guid", guid);
                    reader = command.ExecuteReader();

                    if (reader.Read())
                    {
                        entry.RecordedLanding = getStringField(reader, "filename");
                    }

                    reader.Close();
                }

                if (entry != null)
                {
                    sql = "SELECT latitude, longitude, altitude, timestamp, filename FROM screenshots WHERE leguid=@guid";
                    command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@guid", guid);
                    reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        entry.AddScreenshot(getDoubleField(reader, "latitude"), getDoubleField(reader, "longitude"), getDoubleField(reader, "altitude"),
                            getDateTimeField(reader, "timestamp"), getStringField(reader, "filename"));
                    }

                    reader.Close();
                }

                return entry;
            }
            else
                return null;
        }

        /// <summary>
        /// Each filter is off when it holds its default: null for aircraft, origin and destination,
        /// DateTime.MinValue for timeFrom and DateTime.MaxValue for timeTo. The aircraft filter
        /// picks guids from logentry, the other filters are combined into one logset query, and the
        /// two lists are intersected. Every guid left is loaded through GetEntryFromLog, which runs
        /// a set of queries for each flight.
        /// </summary>
        public List<LogEntry> GetEntries(string aircraft, DateTime timeFrom, DateTime timeTo, string origin, string destination)
        {
            List<string> guids = new List<string>();

            if ((aircraft == null) && (timeFrom == DateTime.MinValue) && (timeTo == DateTime.MaxValue) && (origin == null) && (destination == null))
            {
                string sql = "SELECT guid FROM logentry";
                SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    guids.Add(getStringField(reader, "guid"));
                }

                reader.Close();
            }
            else
            {
                // Set once guids holds the aircraft matches, so the logset results narrow that
                // list instead of filling it.
                bool doneAircraft = false;

                if (aircraft != null)
                {
                    string sql = "SELECT guid FROM logentry WHERE aircraft=@aircraft";
                    SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@aircraft", aircraft);
                    SQLiteDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        guids.Add(getStringField(reader, "guid"));
                    }
                    doneAircraft = true;

                    reader.Close();
                }

                // An aircraft filter that matched nothing already decides the result, so the
                // logset query is skipped and the list stays empty.
                if ((!doneAircraft || (guids.Count > 0)))
                {
                    List<string> guidsForLocation = new List<string>();
                    bool needComparison = false;

                    // needComparison records that a logset query ran; without one, the aircraft
                    // matches are returned unchanged.
                    if ((timeFrom != DateTime.MinValue) || (timeTo != DateTime.MaxValue) || (origin != null) || (destination != null))
                    {
                        needComparison = true;

                        // anddone is true while no condition has been written, so the next
                        // condition needs no leading "and". Example: with timeFrom and destination
                        // set, the SQL is "... WHERE timestamp >= '<timeFrom>' and id = 1 and
                        // location = @destination". All conditions apply to the same logset row.
                        // Alone, the time bounds match any departure, arrival or route row; with
                        // origin they test the departure row, and with only destination they test
                        // the arrival row.
                        string sql = "SELECT distinct guid FROM logset WHERE";
                        bool anddone = true;

                        if (timeFrom != DateTime.MinValue)
                        {
                            anddone = false;
                            sql += " timestamp >= '" + timeFrom.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        }

                        if (timeTo != DateTime.MaxValue)
                        {
                            if (!anddone)
                                sql += " and";
                            anddone = false;
                            sql += " timestamp <= '" + timeTo.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        }

                        if (origin != null)
                        {
                            if (!anddone)
                                sql += " and";
                            anddone = false;

                            if (destination == null)
                            {
                                sql += " id = 0 and location = @origin";
                            }
                            else
                            {
                                // With both ends given, the departure row must match origin, and
                                // the subquery must find another logset row of the same guid that
                                // is an arrival at destination.
                                sql += " (id = 0 and location = @origin) and guid in (select guid from logset where id = 1 and location = @destination)";
                            }
                        }
                        else
                        {
                            if (destination != null)
                            {
                                if (!anddone)
                                    sql += " and";
                                anddone = false;

                                sql += " id = 1 and location = @destination";
                            }
                        }

                        SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                        if (origin != null)
                            command.Parameters.AddWithValue("@origin", origin);
                        if (destination != null)
                            command.Parameters.AddWithValue("@destination", destination);
                        SQLiteDataReader reader = command.ExecuteReader();

                        // With an aircraft filter, only guids also in that list are kept, so
                        // guidsForLocation already holds the intersection.
                        while (reader.Read())
                        {
                            string guid = getStringField(reader, "guid");
                            if (!doneAircraft)
                            {
                                guidsForLocation.Add(guid);
                            }
                            else
                            {
                                if (guids.Contains(guid))
                                    guidsForLocation.Add(guid);
                            }
                        }

                        reader.Close();
                    }

                    if (!doneAircraft)
                    {
                        guids.AddRange(guidsForLocation);
                    }
                    else
                    {
                        // Removes aircraft matches that are missing from the logset result and
                        // keeps the order of the aircraft query. The removals are collected first
                        // because removing from a List<T> while a foreach walks it throws
                        // InvalidOperationException.
                        if (needComparison)
                        {
                            List<string> guidsToRemove = new List<string>();
                            foreach (string guid in guids)
                            {
                                if (!guidsForLocation.Contains(guid))
                                    guidsToRemove.Add(guid);
                            }

                            foreach (string guid in guidsToRemove)
                            {
                                guids.Remove(guid);
                            }
                        }
                    }
                }
            }

            List<LogEntry> entries = new List<LogEntry>();

            foreach (string guid in guids)
            {
                entries.Add(GetEntryFromLog(guid));
            }

            return entries;
        }

        /// <summary>
        /// Lists each distinct location of a departure (id 0) row in sorted order; the using block
        /// closes the reader when the loop ends.
        /// </summary>
        public List<string> GetAllDepartures()
        {
            List<string> departures = new List<string>();

            string sql = "SELECT distinct(location) as icao FROM logset where id = 0 order by icao";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);

            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    departures.Add(getStringField(reader, "icao"));
                }
            }

            return departures;
        }

        /// <summary>
        /// Works like GetAllDepartures, but for arrival rows (id 1).
        /// </summary>
        public List<string> GetAllArrivals()
        {
            List<string> arrivals = new List<string>();

            string sql = "SELECT distinct(location) as icao FROM logset where id = 1 order by icao";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);

            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    arrivals.Add(getStringField(reader, "icao"));
                }
            }

            return arrivals;
        }

        /// <summary>
        /// Only the first recording whose name does not start with accountPath is inspected. The
        /// method returns null when every name starts with accountPath or the table is empty.
        /// </summary>
        public string GetWrongRecordingPath(string accountPath)
        {
            string wrongPath = null;

            // Looks for the first recording path not starting with accountPath and returns the
            // part before "WhereAreMyAircraft" minus one character (the separator). Example:
            // "D:\X\WhereAreMyAircraft\a.fsr" gives "D:\X". In SQLite, substr(x,0,n) returns only
            // n-1 characters, hence length + 1.
            string sql = "SELECT filename FROM recordings WHERE substr(filename,0," + (accountPath.Length + 1).ToString() + ") != @accountPath";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@accountPath", accountPath);
            SQLiteDataReader reader = command.ExecuteReader();

            if (reader.Read())
            {
                wrongPath = getStringField(reader, "filename");

                // The name must contain "WhereAreMyAircraft" at index 1 or later. If it is at
                // index 0 or missing, pos - 1 is negative and Substring throws
                // ArgumentOutOfRangeException.
                int pos = wrongPath.IndexOf("WhereAreMyAircraft");
                wrongPath = wrongPath.Substring(0, pos - 1);
            }

            reader.Close();

            return wrongPath;
        }

        public string GetWrongScreenShotPath(string accountPath)
        {
            string wrongPath = null;

            // Uses length + 1 so that substr starting at 0 yields exactly accountPath.Length
            // characters to compare. As in GetWrongRecordingPath, the differing path is returned
            // up to the separator before "WhereAreMyAircraft".
            string sql = "SELECT filename FROM screenshots WHERE substr(filename,0," + (accountPath.Length + 1).ToString() + ") != @accountPath";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@accountPath", accountPath);
            SQLiteDataReader reader = command.ExecuteReader();

            if (reader.Read())
            {
                // Reads column 0, which is filename, the only selected column. The same
                // requirement on the position of "WhereAreMyAircraft" applies as in
                // GetWrongRecordingPath.
                wrongPath = getStringField(reader, 0);
                wrongPath = wrongPath.Substring(0, wrongPath.IndexOf("WhereAreMyAircraft") - 1);
            }

            reader.Close();

            return wrongPath;
        }

        /// <summary>
        /// Replaces the oldPath prefix with newPath in both recordings and screenshots names.
        /// SQLite substr is 1-based, so substr(filename, oldPath.Length + 1) is everything after
        /// the prefix. With oldPath "D:\X" and newPath "E:\Y", "D:\X\WhereAreMyAircraft\a.fsr"
        /// keeps "\WhereAreMyAircraft\a.fsr" from position 5 and becomes
        /// "E:\Y\WhereAreMyAircraft\a.fsr". A null newPath becomes "", which strips the prefix. By
        /// default SQLite's LIKE ignores ASCII case, so a prefix that differs only in letter case
        /// also matches.
        /// </summary>
        public void UpdateAccountPath(string oldPath, string newPath)
        {
            string sql = "update recordings set filename = @newPath || substr(filename," + (oldPath.Length + 1).ToString() + ") where filename like @oldPath || '%'";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@newPath", newPath ?? "");
            command.Parameters.AddWithValue("@oldPath", oldPath);
            command.ExecuteNonQuery();

            sql = "update screenshots set filename = @newPath || substr(filename," + (oldPath.Length + 1).ToString() + ") where filename like @oldPath || '%'";
            command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@newPath", newPath ?? "");
            command.Parameters.AddWithValue("@oldPath", oldPath);
            command.ExecuteNonQuery();
        }
    }
}
