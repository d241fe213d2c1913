/*
 * Stores and queries airport, gate, runway, add-on airport, scenery area and last-update data in a
 * SQLite database, building SQL text and reading rows through helpers of its base class. The
 * constructor creates the tables if they are absent and then loads two cached, sorted ICAO lists:
 * every airport, and every airport with gates. Gate lists for each airport are cached on first
 * request. The add, clear and delete methods keep these caches in step with the tables, and
 * SetLastUpdate drops and reloads them all. Nearest-location searches first narrow rows with a
 * latitude/longitude box built at the search distance, then measure exact distances in code.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

namespace WhereAreMyAircraft.Database
{
	// Gate information database
	public class GateInformationDbHandler : SQLiteDbHandler
	{
		/// <summary>
		/// Cached list of airport ICAO codes, null until loaded; reset to null whenever the tables
		/// are refreshed so the next read reloads it, and kept in step with airports added and
		/// deleted.
		/// </summary>
		private List<string> icaos;
		/// <summary>
		/// Cached list of ICAO codes that have at least one gate; AddGate and ClearGates keep it in
		/// step.
		/// </summary>
		private List<string> icaosGates;
		/// <summary>
		/// Gate lists keyed by ICAO code. GetGatesForAirport fills an entry the first time it is
		/// asked for, and ClearGates and AddGate drop that airport's entry so the next read goes
		/// back to the table.
		/// </summary>
		private Dictionary<string, List<GateInformation>> gateDict;

		/// <summary>
		/// Tables are created before the two ICAO lists are loaded, because those loads select from
		/// tables that must already exist. Loading the lists here also means later Add, Delete and
		/// Clear calls always find non-null lists to update.
		/// </summary>
		public GateInformationDbHandler(SQLiteConnection dbConnection) : base(dbConnection)
		{
			CreateGateTables();//just in case this hasn't been run before 
			icaos = null;
			icaosGates = null;
			gateDict = new Dictionary<string, List<GateInformation>>();
			GetAllAirports();
			GetAllAirportsWithGates(); //populates the icaos list, which can save a lot of time
		}

        /// <summary>
        /// Deletes all gates from the database. 
        /// </summary>
        public void ClearGateDatabase()
		{
			// All three tables are emptied in one transaction so gates, airports and runways never
			// disagree. The in-memory caches are emptied with them.
			BeginTransaction();
			string sql = "delete from gate";
			ExectueNonQuery(sql);

            sql = "delete from airport";
            ExectueNonQuery(sql);

            sql = "delete from runway";
            ExectueNonQuery(sql);

            CommitTransaction();
            // The lists are cleared rather than set to null, so AddGate and AddAirport can still
            // binary-search and insert into them afterwards without a reload.
            icaos.Clear();
            icaosGates.Clear();
            gateDict.Clear();
		}

        /// <summary>
        /// Deletes all the airports from the database. 
        /// </summary>
        public void ClearAirports()
        {
            // Only airport rows go. Gates, runways, the gate cache and the list of airports with
            // gates are left as they are.
            BeginTransaction();
            string sql = "delete from airport";
            ExectueNonQuery(sql);

            CommitTransaction();
            // Empties the cached airport list the same way ClearGateDatabase does, so it stays
            // non-null for later inserts.
            icaos.Clear();
        }
        /// <summary>
        /// Removes the airport row, its cache entry, its gates and its runways. The airport delete
        /// and ClearGates and ClearRunways each commit in their own transaction.
        /// </summary>
        public void ClearSingleAirport(string icao)
        {
            BeginTransaction();
            string sql = "delete from airport WHERE icao = @icao";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@icao", icao);
            command.ExecuteNonQuery();
            CommitTransaction();
            // RemoveAll, not Remove, so the cache loses every copy of the code if it was listed
            // more than once.
            icaos.RemoveAll(i => i == icao);

            ClearGates(icao);
            ClearRunways(icao);
        }
        /// <summary>
        /// Keeps the airport row and its place in the airport list, but removes its gates and
        /// runways through the same two calls ClearSingleAirport uses.
        /// </summary>
        public void ClearAirportData(string icao)
        {
            ClearGates(icao);
            ClearRunways(icao);
        }
		/// <summary>
		/// Deletes all gates of an airport from the database. 
		/// </summary>
		public void ClearGates(string icao)
		{
			BeginTransaction();
			string sql = "delete from gate WHERE icao = @icao";
			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			command.Parameters.AddWithValue("@icao", icao);
			command.ExecuteNonQuery();

			CommitTransaction();

			// Drops the cached gate list so a later GetGatesForAirport reloads the now empty set.
			// The airport also leaves the list of airports with gates.
			if (gateDict.ContainsKey(icao))
				gateDict.Remove(icao);

			if (icaosGates.Contains(icao))
				icaosGates.Remove(icao);
        }

        /// <summary>
        /// Deletes all runways of an airport from the database. 
        /// </summary>
        public void ClearRunways(string icao)
        {
            BeginTransaction();
            string sql = "delete from runway WHERE icao = @icao";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@icao", icao);
            command.ExecuteNonQuery();
            CommitTransaction();
        }

		/// <summary>
		/// Creates the gates table
		/// </summary>
		private void CreateGateTables()
		{
			// Each statement uses "if not exists", so running this on every construction leaves
			// existing tables and their rows untouched.
			string sql = "create table if not exists gate (guid varchar(36), latitude real, longitude real, heading real, icao varchar(10), gatename varchar(36))";
			ExectueNonQuery(sql);

			sql = "create table if not exists airport (icao varchar(10), latitude real, longitude real)";
			ExectueNonQuery(sql);

			sql = "create table if not exists lastupdates (datatype varchar(36), timestamp datetime)";
			ExectueNonQuery(sql);

			sql = "create table if not exists addonairport (icao varchar(10), description varchar(128), latitude real, longitude real)";
			ExectueNonQuery(sql);

			sql = "create table if not exists runway (icao varchar(10), latitude real, longitude real, altitude real, heading real, length real, width real, rwnum INT, rwid varchar(10))";
			ExectueNonQuery(sql);

			sql = "create table if not exists sceneryarea (title varchar(128), included int(1))";
			ExectueNonQuery(sql);
		}

		/// <summary>
		/// Returns the latest update time. 
		/// </summary>
		/// <returns></returns>
		public DateTime GetLastUpdate()
		{
			// If no row matches, the loop never runs and the value already held in lastUpdate is
			// returned. If several rows matched, the last one read would win. SetLastUpdate keeps
			// the table at one row for this datatype.
			string sql = "SELECT timestamp FROM lastupdates where datatype = 'gateinfo'";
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
		/// Sets the time of the last update
		/// </summary>
		/// <param name="now"></param>
		public void SetLastUpdate(DateTime now)
		{
			// The old row is deleted before the insert, so the table holds only one gateinfo
			// timestamp. The time is written as "yyyy-MM-dd HH:mm:ss" text, for example 2:05:09 pm
			// becomes "14:05:09".
			lastUpdate = now;
			string sql = "DELETE FROM lastupdates where datatype = 'gateinfo'";
			ExectueNonQuery(sql);

			sql = "insert into lastupdates (datatype, timestamp) values ('gateinfo','" + lastUpdate.ToString("yyyy-MM-dd HH:mm:ss") + "')";
			ExectueNonQuery(sql);

			// Both ICAO lists are set to null and the gate cache is emptied, so the GetAll calls
			// that follow reload everything from the tables as they are now.
			icaos = null;
			icaosGates = null;
			gateDict.Clear();
			GetAllAirports();
			GetAllAirportsWithGates(); //populates the icaos list, which can save a lot of time
		}

		/// <summary>
		/// Returns the cached list itself, not a copy. The query runs only while the cache is null,
		/// so rows written by other means are seen only after the next reset.
		/// </summary>
		public List<string> GetAllAirports()
		{
			if (icaos == null)
			{
				icaos = new List<string>();
				string sql = "SELECT icao FROM airport order by icao";
				SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
				SQLiteDataReader reader = command.ExecuteReader();

				while (reader.Read())
				{
					string ic = getStringField(reader, "icao");
					// Rows with an empty ICAO code are skipped and never enter the cache.
					if (ic.Length > 0)
						icaos.Add(ic);
				}
				reader.Close();
			}

			return icaos;
		}

		/// <summary>
		/// Same lazy loading as GetAllAirports, but over the gate table. DISTINCT lists an airport
		/// once however many gates it has.
		/// </summary>
		public List<string> GetAllAirportsWithGates()
		{
			if (icaosGates == null)
			{
				icaosGates = new List<string>();
				// The rows come back sorted by SQLite's byte-wise ordering, which matches the
				// ordinal order that AddGate's BinarySearch expects for plain ASCII codes.
				string sql = "SELECT distinct(icao) FROM gate order by icao";
				SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
				SQLiteDataReader reader = command.ExecuteReader();

				while (reader.Read())
				{
					string ic = getStringField(reader, "icao");
					if (ic.Length > 0)
						icaosGates.Add(ic);
				}
				reader.Close();
			}

			return icaosGates;
		}

		/// <summary>
		/// Returns null for a null code or when no row matches. If several rows share the code, the
		/// fields come from the last row read.
		/// </summary>
		public AirportInformation GetAirport(string icao)
		{
			if (icao != null)
			{
				AirportInformation airport = null;
				string sql = "SELECT latitude, longitude FROM airport WHERE icao=@icao";
				SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
				command.Parameters.AddWithValue("@icao", icao);
				SQLiteDataReader reader = command.ExecuteReader();

				while (reader.Read())
				{
					airport = new AirportInformation();
					airport.icao = icao;
					airport.latitude = getDoubleField(reader, "latitude");
					airport.longitude = getDoubleField(reader, "longitude");
				}
				reader.Close();
				return airport;
			}
			else
				return null;
		}

		/// <summary>
		/// Looks up one gate by its guid text. It returns null for a null guid or when no row
		/// matches, and the last row read wins if several match.
		/// </summary>
		public GateInformation GetGate(string guid)
		{
			if (guid != null)
			{
				GateInformation gateInfo = null;
				string sql = "SELECT latitude, longitude, heading, icao, gatename FROM gate WHERE guid=@guid";
				SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
				command.Parameters.AddWithValue("@guid", guid);
				SQLiteDataReader reader = command.ExecuteReader();

				while (reader.Read())
				{
					gateInfo = new GateInformation();
					gateInfo.guid = guid;
					gateInfo.latitude = getDoubleField(reader, "latitude");
					gateInfo.longitude = getDoubleField(reader, "longitude");
					gateInfo.heading = getDoubleField(reader, "heading");
					gateInfo.airport = getStringField(reader, "icao");
					gateInfo.name = getStringField(reader, "gatename");
				}
				reader.Close();
				return gateInfo;
			}
			else
				return null;
		}


		/// <summary>
		/// count(guid) counts only rows whose guid is not null.
		/// </summary>
		public int GetGateCount()
		{
			int count = 0;
			string sql = "SELECT count(guid) FROM gate";
			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);

			count = Convert.ToInt32(command.ExecuteScalar());

			return count;
		}

		/// <summary>
		/// Finds the nearest gate within a square box around pos. The box edges lie distanceFeet
		/// away to the south (180), north (0), west (270) and east (90). Corners of the box lie
		/// farther out than the sides, so with 500 ft a gate 500 ft north and 500 ft east, about
		/// 707 ft away, can still be returned.
		/// </summary>
		public GateInformation GetClosestGate(GeoLocation pos, double distanceFeet)
		{
			// Feet are divided by Definitions.NmInFeet because FindPointAtDistanceFrom takes the
			// same distance unit that GetClosestAirport passes through unchanged.
			GeoLocation p1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceFeet / Definitions.NmInFeet);
			GeoLocation p2 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceFeet / Definitions.NmInFeet);
			GeoLocation p3 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceFeet / Definitions.NmInFeet);
			GeoLocation p4 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceFeet / Definitions.NmInFeet);

			GateInformation closestGate = null;

			// Each bound is rounded and written with ten decimals using the culture held by
			// Definitions, not the thread's current culture, so the numeric text in the SQL is
			// formatted the same way every time.
			string sql = "SELECT guid, latitude, longitude, heading, icao, gatename FROM gate WHERE latitude >= " + Math.Round(p1.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and latitude <= " + Math.Round(p2.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and longitude >= " + Math.Round(p3.Longitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and longitude <= " + Math.Round(p4.Longitude, 10).ToString("F10", Definitions.Instance.culture);
			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			SQLiteDataReader reader = command.ExecuteReader();

			// A value of -1 marks that no gate has been seen yet. The first row always becomes the
			// candidate, and after that only a strictly shorter distance replaces it, so on a tie
			// the earlier row is kept. The method returns null when the box holds no gates.
			double distance = -1;

			while (reader.Read())
			{
				GateInformation gateInfo = new GateInformation();
				gateInfo.guid = getStringField(reader, "guid");
				gateInfo.latitude = getDoubleField(reader, "latitude");
				gateInfo.longitude = getDoubleField(reader, "longitude");
				gateInfo.heading = getDoubleField(reader, "heading");
				gateInfo.airport = getStringField(reader, "icao");
				gateInfo.name = getStringField(reader, "gatename");

				double dist = GeoCalc.distanceFeet(pos, gateInfo.MyLocation);

				if (distance < 0)
				{
					distance = dist;
					closestGate = gateInfo;
				}
				else if (dist < distance)
				{
					distance = dist;
					closestGate = gateInfo;
				}

			}
			reader.Close();

			return closestGate;
		}

		/// <summary>
		/// Works like GetClosestGate over the airport table, but distanceMiles goes straight to
		/// FindPointAtDistanceFrom without conversion.
		/// </summary>
		public AirportInformation GetClosestAirport(GeoLocation pos, double distanceMiles)
		{
			GeoLocation p1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles);
			GeoLocation p2 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles);
			GeoLocation p3 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles);
			GeoLocation p4 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles);

			AirportInformation closestAp = null;

			string sql = "SELECT icao, latitude, longitude FROM airport WHERE latitude >= " + Math.Round(p1.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and latitude <= " + Math.Round(p2.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and longitude >= " + Math.Round(p3.Longitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and longitude <= " + Math.Round(p4.Longitude, 10).ToString("F10", Definitions.Instance.culture);
			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			SQLiteDataReader reader = command.ExecuteReader();

			double distance = -1;

			while (reader.Read())
			{
				AirportInformation apInfo = new AirportInformation();
				apInfo.icao = getStringField(reader, "icao");
				apInfo.latitude = getDoubleField(reader, "latitude");
				apInfo.longitude = getDoubleField(reader, "longitude");
				// The display name comes from Definitions, not from the table, which holds only
				// the code and position.
				apInfo.description = Definitions.Instance.GetAirportNameForIcao(apInfo.icao);

				double dist = GeoCalc.distanceFeet(pos, apInfo.MyLocation);

				if (distance < 0)
				{
					distance = dist;
					closestAp = apInfo;
				}
				else if (dist < distance)
				{
					distance = dist;
					closestAp = apInfo;
				}

			}
			reader.Close();

			return closestAp;
		}
        /// <summary>
        /// Returns every airport whose exact distance lies between the two limits, inclusive, in
        /// reader order and not sorted by distance. For example, with 10 and 50, an airport 30 away
        /// is kept, one 5 away is dropped, and one in a box corner 60 away is dropped too.
        /// </summary>
        public List<AirportInformation> GetClosestAirports(GeoLocation pos, double minDistanceMiles, double maxDistanceMiles)
        {
            List<AirportInformation> nearbyAps = new List<AirportInformation>();

            List<string> nearbyApIcaos = new List<string>();

            GeoLocation p1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, maxDistanceMiles);
            GeoLocation p2 = GeoCalc.FindPointAtDistanceFrom(pos, 0, maxDistanceMiles);
            GeoLocation p3 = GeoCalc.FindPointAtDistanceFrom(pos, 270, maxDistanceMiles);
            GeoLocation p4 = GeoCalc.FindPointAtDistanceFrom(pos, 90, maxDistanceMiles);

			// The box is built from maxDistanceMiles alone. The minimum limit is applied only
			// after the exact distance is computed below.
			string sql = "SELECT aap.icao, aap.latitude, aap.longitude FROM airport aap WHERE aap.latitude >= ";
			sql += Math.Round(p1.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.latitude <= " + Math.Round(p2.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.longitude >= " + Math.Round(p3.Longitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.longitude <= " + Math.Round(p4.Longitude, 10).ToString("F10", Definitions.Instance.culture);

			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			SQLiteDataReader reader = command.ExecuteReader();

			while (reader.Read())
			{
				AirportInformation apInfo = new AirportInformation();
				apInfo.icao = getStringField(reader, "icao");

				// The first row for a code decides. Later rows with the same code are skipped even
				// if their coordinates differ, and even if the first row fell outside the distance
				// limits.
				if (nearbyApIcaos.Contains(apInfo.icao))
					continue;
				else
				{
					nearbyApIcaos.Add(apInfo.icao);
					apInfo.latitude = getDoubleField(reader, "latitude");
					apInfo.longitude = getDoubleField(reader, "longitude");
					apInfo.description = Definitions.Instance.GetAirportNameForIcao(apInfo.icao);

					// distanceFeet divided by NmInFeet gives the same unit the limits and the box
					// use.
					double dist = GeoCalc.distanceFeet(pos, apInfo.MyLocation) / Definitions.NmInFeet; //convert to miles
					if (dist >= minDistanceMiles && dist <= maxDistanceMiles)
						nearbyAps.Add(apInfo);
				}
			}
			reader.Close();

			return nearbyAps;
		}

		/// <summary>
		/// Same search as the three-argument overload, but an airport is returned only if it has at
		/// least one runway whose length lies between minRwLen and maxRwLen, inclusive. An airport
		/// with no runway rows never appears.
		/// </summary>
		public List<AirportInformation> GetClosestAirports(GeoLocation pos, double minDistanceMiles, double maxDistanceMiles, int minRwLen, int maxRwLen)
		{
			List<AirportInformation> nearbyAps = new List<AirportInformation>();

            List<string> nearbyApIcaos = new List<string>();

            GeoLocation p1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, maxDistanceMiles);
			GeoLocation p2 = GeoCalc.FindPointAtDistanceFrom(pos, 0, maxDistanceMiles);
			GeoLocation p3 = GeoCalc.FindPointAtDistanceFrom(pos, 270, maxDistanceMiles);
			GeoLocation p4 = GeoCalc.FindPointAtDistanceFrom(pos, 90, maxDistanceMiles);

			// The join returns one row for each matching runway. An airport with three runways in
			// range comes back three times, which is why codes are de-duplicated below.
			string sql = "SELECT aap.icao, aap.latitude, aap.longitude FROM airport aap, runway rwy ";
			sql += " WHERE aap.latitude >= " + Math.Round(p1.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.latitude <= " + Math.Round(p2.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.longitude >= " + Math.Round(p3.Longitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.longitude <= " + Math.Round(p4.Longitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.icao = rwy.icao and rwy.length >= " + minRwLen.ToString() + " and rwy.length <= " + maxRwLen.ToString();

			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			SQLiteDataReader reader = command.ExecuteReader();

			while (reader.Read())
			{
				AirportInformation apInfo = new AirportInformation();
				apInfo.icao = getStringField(reader, "icao");

                // Keeps only the first row of each airport from the join.
                if (nearbyApIcaos.Contains(apInfo.icao))
                    continue;
                else
                {
                    nearbyApIcaos.Add(apInfo.icao);
                    apInfo.latitude = getDoubleField(reader, "latitude");
                    apInfo.longitude = getDoubleField(reader, "longitude");
                    apInfo.description = Definitions.Instance.GetAirportNameForIcao(apInfo.icao);

                    double dist = GeoCalc.distanceFeet(pos, apInfo.MyLocation) / Definitions.NmInFeet; //convert to miles
                    if (dist >= minDistanceMiles && dist <= maxDistanceMiles)
                        nearbyAps.Add(apInfo);
				}
			}
			reader.Close();

			return nearbyAps;
		}


		/// <summary>
		/// Searches the addonairport table instead of airport. The runway filter still joins the
		/// shared runway table on the ICAO code, so an add-on airport appears only if runway rows
		/// exist under its code.
		/// </summary>
		public List<AirportInformation> GetClosestAddonAirports(GeoLocation pos, double minDistanceMiles, double maxDistanceMiles, int minRwLen, int maxRwLen)
		{
			List<AirportInformation> nearbyAps = new List<AirportInformation>();
            List<string> nearbyApIcaos = new List<string>();

            GeoLocation p1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, maxDistanceMiles);
			GeoLocation p2 = GeoCalc.FindPointAtDistanceFrom(pos, 0, maxDistanceMiles);
			GeoLocation p3 = GeoCalc.FindPointAtDistanceFrom(pos, 270, maxDistanceMiles);
			GeoLocation p4 = GeoCalc.FindPointAtDistanceFrom(pos, 90, maxDistanceMiles);

			string sql = "SELECT aap.icao, aap.description, aap.latitude, aap.longitude FROM addonairport aap, runway rwy";
			sql += " WHERE aap.latitude >= " + Math.Round(p1.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.latitude <= " + Math.Round(p2.Latitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.longitude >= " + Math.Round(p3.Longitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.longitude <= " + Math.Round(p4.Longitude, 10).ToString("F10", Definitions.Instance.culture);
			sql += " and aap.icao = rwy.icao and rwy.length >= " + minRwLen.ToString() + " and rwy.length <= " + maxRwLen.ToString();

			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			SQLiteDataReader reader = command.ExecuteReader();

			while (reader.Read())
			{
				AirportInformation apInfo = new AirportInformation();
				apInfo.icao = getStringField(reader, "icao");

                if (nearbyApIcaos.Contains(apInfo.icao))
                    continue;
                else
                {
                    nearbyApIcaos.Add(apInfo.icao);

                    // Unlike the other searches, the description comes from the addonairport row
                    // itself, not from Definitions.
                    apInfo.description = getStringField(reader, "description");
                    apInfo.latitude = getDoubleField(reader, "latitude");
                    apInfo.longitude = getDoubleField(reader, "longitude");

                    double dist = GeoCalc.distanceFeet(pos, apInfo.MyLocation) / Definitions.NmInFeet; //convert to miles
                    if (dist >= minDistanceMiles && dist <= maxDistanceMiles)
                        nearbyAps.Add(apInfo);
                }
			}
			reader.Close();

			return nearbyAps;
		}


		/// <summary>
		/// Returns the cached list itself, so a caller that changes it changes what later calls for
		/// the same code see, until AddGate or ClearGates drops the entry. A null code gets a new
		/// empty list that is not cached.
		/// </summary>
		public List<GateInformation> GetGatesForAirport(string icao)
		{
			if (icao == null)
				return new List<GateInformation>();

			List<GateInformation> gates;
			// On a miss, the gates are read sorted by name and stored under the code even if there
			// are none. An airport without gates is therefore queried only once.
			if (gateDict.TryGetValue(icao, out gates))
			{
				return gates;
			}
			else
			{
				gates = new List<GateInformation>();

				if (icao != null)
				{
					string sql = "SELECT guid, latitude, longitude, heading, icao, gatename FROM gate WHERE icao=@icao order by gatename";
					SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
					command.Parameters.AddWithValue("@icao", icao);
					SQLiteDataReader reader = command.ExecuteReader();

					while (reader.Read())
					{
						GateInformation gateInfo = new GateInformation();
						gateInfo.guid = getStringField(reader, "guid");
						gateInfo.latitude = getDoubleField(reader, "latitude");
						gateInfo.longitude = getDoubleField(reader, "longitude");
						gateInfo.heading = getDoubleField(reader, "heading");
						gateInfo.airport = getStringField(reader, "icao");
						gateInfo.name = getStringField(reader, "gatename");

						gates.Add(gateInfo);
					}
					reader.Close();

					gateDict.Add(icao, gates);
				}
				return gates;
			}
		}

		/// <summary>
		/// Changes the caller's object: a new upper-case GUID string replaces whatever guid it
		/// held, before the row is written.
		/// </summary>
		public void AddGate(GateInformation entry)
		{
			entry.guid = Guid.NewGuid().ToString().ToUpper();

			string sql = "insert into gate (guid, latitude, longitude, heading, icao, gatename) values ('" + entry.guid + "',";
			sql += Math.Round(entry.latitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += Math.Round(entry.longitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += Math.Round(entry.heading, 10).ToString("F10", Definitions.Instance.culture) + ",'";
			sql += escStr(entry.airport) + "','" + escStr(entry.name) + "')";

			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			command.ExecuteNonQuery();

			// The airport's cached gate list is dropped, and the airport joins the sorted list of
			// airports with gates.
			gateDict.Remove(entry.airport);
			// BinarySearch returns the bitwise complement of the insertion point when the code is
			// missing. With ["EDDF","EGLL"] and "EDDM" it returns ~1, and inserting at ~(~1) = 1
			// gives ["EDDF","EDDM","EGLL"]. A code already present gives a non-negative index and
			// is not added twice.
			int at = icaosGates.BinarySearch(entry.airport, StringComparer.Ordinal);
			if (at < 0) icaosGates.Insert(~at, entry.airport);
		}

		/// <summary>
		/// The code is upper-cased both in the row and in the cache, so the cached list keeps the
		/// same form as the table. It is inserted into the sorted list the same way AddGate does.
		/// </summary>
		public void AddAirport(AirportInformation entry)
		{
			string sql = "insert into airport (icao, latitude, longitude) values ('";
			sql += escStr(entry.icao).ToUpper() + "',";
			sql += Math.Round(entry.latitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += Math.Round(entry.longitude, 10).ToString("F10", Definitions.Instance.culture) + ")";

			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			command.ExecuteNonQuery();

			string upper = entry.icao.ToUpper();
			int at = icaos.BinarySearch(upper, StringComparer.Ordinal);
			if (at < 0) icaos.Insert(~at, upper);
		}

		/// <summary>
		/// Matches and removes the upper-cased code. Unlike ClearSingleAirport, the airport's gates
		/// and runways are left in place.
		/// </summary>
		public void DeleteAirport(string icao)
		{
			string sql = "delete from airport where icao = '" + escStr(icao).ToUpper() + "'";

			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			command.ExecuteNonQuery();
			string upper = icao.ToUpper();
			icaos.RemoveAll(i => i == upper);
		}

		/// <summary>
		/// Counts rows in the table, not distinct codes, and does not use the cached list.
		/// </summary>
		public int GetNumberOfAirports()
		{
			int count = 0;
			string sql = "SELECT count(icao) FROM airport";
			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);

			count = Convert.ToInt32(command.ExecuteScalar());

			return count;
		}

		/// <summary>
		/// Empties only the addonairport table. No cache is kept for add-on airports, so nothing
		/// else needs resetting.
		/// </summary>
		public void ClearAddonAirports()
		{
			string sql = "DELETE FROM addonairport";
			ExectueNonQuery(sql);
		}

		public int GetNumberOfAddonAirports()
		{
			int count = 0;
			string sql = "SELECT count(icao) FROM addonairport";
			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);

			count = Convert.ToInt32(command.ExecuteScalar());

			return count;
		}

		/// <summary>
		/// Add-on airports are only written, with no cache update. Both the code and the
		/// description are stored upper-cased.
		/// </summary>
		public void AddAddonAirport(AirportInformation entry)
		{
			string sql = "insert into addonairport (icao, description, latitude, longitude) values ('";
			sql += escStr(entry.icao).ToUpper() + "','";
			sql += escStr(entry.description).ToUpper() + "',";
			sql += Math.Round(entry.latitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += Math.Round(entry.longitude, 10).ToString("F10", Definitions.Instance.culture) + ")";

			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Changes the included flag of a title that already exists. An unknown title is left
		/// unstored, and any exception is logged instead of thrown.
		/// </summary>
		public void UpdateSceneryArea(string title, bool included)
		{
			try
			{
				bool found = false;
				string sql = "SELECT title FROM sceneryarea WHERE title='" + escStr(title) + "'";
				SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
				SQLiteDataReader reader = command.ExecuteReader();
				if (reader.Read())
				{
					found = true;
				}
				reader.Close();

				// The update runs only when the lookup found a row with this title.
				if (found)
				{
					sql = "update sceneryarea set included = " + (included ? "1" : "0") + " where title='" + escStr(title) + "'";
					command = new SQLiteCommand(sql, m_dbConnection);
					command.ExecuteNonQuery();
				}
			}
			catch (Exception er)
			{
				Definitions.Instance.logIt("SQL error with scenery area <" + title + ">: " + er.Message);
			}
		}

		/// <summary>
		/// Inserts the title with included set to 1 only when no row with that title exists, so
		/// repeated calls do not create duplicates or reset an earlier exclusion. Errors are
		/// logged, not thrown.
		/// </summary>
		public void AddSceneryArea(string title)
		{
			try
			{
				bool found = false;
				string sql = "SELECT title FROM sceneryarea WHERE title='" + escStr(title) + "'";
				SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
				SQLiteDataReader reader = command.ExecuteReader();
				if (reader.Read())
				{
					found = true;
				}
				reader.Close();

				if (found)
				{

				}
				else
				{
					sql = "insert into sceneryarea (title, included) values ('" + escStr(title) + "', 1)";
					command = new SQLiteCommand(sql, m_dbConnection);
					command.ExecuteNonQuery();
				}
			}
			catch (Exception er)
			{
				Definitions.Instance.logIt("SQL error with scenery area <" + title + ">: " + er.Message);
			}
		}

		/// <summary>
		/// Any stored included value other than 1 reads back as false.
		/// </summary>
		public List<SceneryArea> GetSceneryAreas()
		{
			List<SceneryArea> sceneryAreas = new List<SceneryArea>();

			string sql = "SELECT title, included FROM sceneryarea";
			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			SQLiteDataReader reader = command.ExecuteReader();
			while (reader.Read())
			{
				SceneryArea area = new SceneryArea();
				area.title = getStringField(reader, "title");
				int included = getIntField(reader, "included");
				area.included = included == 1;
				sceneryAreas.Add(area);
			}
			reader.Close();

			return sceneryAreas;
		}

		/// <summary>
		/// Upper-cases the code before comparing, matching how AddRunway stores it.
		/// </summary>
		public int GetRwunwayCount(string icao)
		{
			int count = 0;
			string sql = "SELECT count(icao) FROM runway where icao = '" + escStr(icao).ToUpper() + "'";
			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);

			count = Convert.ToInt32(command.ExecuteScalar());

			return count;
		}

		/// <summary>
		/// Every numeric field except rwnum is rounded and written with ten decimals in the culture
		/// held by Definitions. The code and runway id are stored upper-cased.
		/// </summary>
		public void AddRunway(RunwayInformation entry)
		{
			string sql = "insert into runway (icao, latitude, longitude, altitude, heading, length, width, rwnum, rwid) values ('";
			sql += escStr(entry.icao).ToUpper() + "',";
			sql += Math.Round(entry.latitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += Math.Round(entry.longitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += Math.Round(entry.altitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += Math.Round(entry.heading, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += Math.Round(entry.length, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += Math.Round(entry.width, 10).ToString("F10", Definitions.Instance.culture) + ",";
			sql += entry.rwnum.ToString() + ",'";
			sql += escStr(entry.rwid).ToUpper() + "')";

			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Fills the given airport instead of returning a list, using its upper-cased code.
		/// </summary>
		public void GetRunways(AirportInformation ap)
		{
			// Any runway list the airport already had is replaced, not added to. An airport with
			// no runway rows ends up with an empty list, not null.
			ap.runways = new List<RunwayInformation>();

			string sql = "select latitude, longitude, altitude, heading, length, width, rwnum, rwid from runway where icao = '" + escStr(ap.icao).ToUpper() + "'";
			SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
			SQLiteDataReader reader = command.ExecuteReader();
			while (reader.Read())
			{
				RunwayInformation rwy = new RunwayInformation();
				rwy.latitude = getDoubleField(reader, "latitude");
				rwy.longitude = getDoubleField(reader, "longitude");
				rwy.altitude = getDoubleField(reader, "altitude");
				rwy.heading = getDoubleField(reader, "heading");
				rwy.length = getDoubleField(reader, "length");
				rwy.width = getDoubleField(reader, "width");
				rwy.rwnum = getIntField(reader, "rwnum");
				rwy.rwid = getStringField(reader, "rwid");
				ap.runways.Add(rwy);
			}
			reader.Close();
		}
	}
}
