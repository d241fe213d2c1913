using System;
using System.Data.SQLite;
using System.Globalization;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// Base of the SQLite table handlers (logbook, gate information). All handlers share the one
    /// connection that Definitions opens and closes; this class never opens or closes it.
    /// </summary>
    public class SQLiteDbHandler
    {
        protected SQLiteConnection m_dbConnection;

        /// <summary>
        /// Time of the last refill of the handler's tables, as read from or written to the
        /// lastupdates table. DateTime.MinValue until one is known.
        /// </summary>
        protected DateTime lastUpdate = DateTime.MinValue;

        private SQLiteTransaction transaction;

        public SQLiteDbHandler(SQLiteConnection dbConnection)
        {
            m_dbConnection = dbConnection;
        }

        /// <summary>
        /// Runs one statement on the shared connection, inside the open transaction if there is
        /// one. Errors reach the caller.
        /// </summary>
        protected int ExectueNonQuery(string sql)
        {
            using (SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Starts a transaction on the shared connection. A call while one is open does nothing.
        /// </summary>
        public void BeginTransaction()
        {
            if (transaction == null)
                transaction = m_dbConnection.BeginTransaction();
        }

        /// <summary>
        /// Commits the open transaction. A call with none open does nothing.
        /// </summary>
        public void CommitTransaction()
        {
            if (transaction != null)
            {
                transaction.Commit();
                transaction.Dispose();
                transaction = null;
            }
        }

        /// <summary>
        /// Escapes a value for a single-quoted SQL literal; null gives "".
        /// </summary>
        protected string escStr(string s)
        {
            return s == null ? "" : s.Replace("'", "''");
        }

        /// <summary>
        /// The column as text, "" for NULL.
        /// </summary>
        protected string getStringField(SQLiteDataReader reader, string column)
        {
            return getStringField(reader, reader.GetOrdinal(column));
        }

        protected string getStringField(SQLiteDataReader reader, int ordinal)
        {
            object value = reader.GetValue(ordinal);
            return value == DBNull.Value ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The column as a double, 0 for NULL.
        /// </summary>
        protected double getDoubleField(SQLiteDataReader reader, string column)
        {
            object value = reader[column];
            return value == DBNull.Value ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The column as an int, 0 for NULL.
        /// </summary>
        protected int getIntField(SQLiteDataReader reader, string column)
        {
            object value = reader[column];
            return value == DBNull.Value ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The column as a DateTime, DateTime.MinValue for NULL. The handlers store datetimes as
        /// text "yyyy-MM-dd HH:mm:ss", which the provider returns as DateTime.
        /// </summary>
        protected DateTime getDateTimeField(SQLiteDataReader reader, string column)
        {
            object value = reader[column];
            if (value == DBNull.Value)
                return DateTime.MinValue;
            if (value is DateTime)
                return (DateTime)value;
            return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
    }
}
