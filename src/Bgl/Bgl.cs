/*
 * Parses a binary scenery file into airport and waypoint objects by following offsets stored in
 * the file itself. Header reads the fixed file header and then the section table, keeping only
 * sections of type 3. Each kept Section seeks to its subsection table, reads every subsection
 * header, and only then lets each SubSection seek to its records and build AirportSubSection or
 * WayPointSubSection objects. An airport record is walked child by child, and runways, starts,
 * coms, parking, taxiway points, paths and names each decode their own slice. All readers share
 * one FileStream, and every constructor reads from its current position, so the order of the seeks
 * and reads matters.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Text;
using WhereAreMyAircraft;

namespace WhereAreMyAircraft.Bgl
{
	/// <summary>
	/// Root of the parse; constructing it with a stream opened at offset 0 parses the whole file.
	/// </summary>
	public class Header
	{
		public uint magicNumber;
		public uint headerSize;  // 56
		public uint lowDateTime;
		public uint highDateTime;
		public uint magicNumber2;
		public uint numSections;
		/// <summary>
		/// Eight dwords taken from header offsets 24 to 52.
		/// </summary>
		public uint[] qmids = new uint[8];
		/// <summary>
		/// Holds only the sections whose type is 3; the others are read and dropped.
		/// </summary>
		public List<Section> sections = new List<Section>();

		/// <summary>
		/// Expects the stream at the start of the file; afterwards its position is wherever the
		/// last subsection read left it.
		/// </summary>
		public Header(FileStream fsSource)
		{

			byte[] info = new byte[56];

			// Read the source file into a byte array.
			int bytesRead = fsSource.Read(info, 0, 56);
			magicNumber = BitConverter.ToUInt32(info, 0);
			headerSize = BitConverter.ToUInt32(info, 4);
			// If the size field is not 56, only the first two fields are set and no sections are
			// read.
			if (headerSize == 56)
			{
				lowDateTime = BitConverter.ToUInt32(info, 8);
				highDateTime = BitConverter.ToUInt32(info, 12);
				magicNumber2 = BitConverter.ToUInt32(info, 16);
				numSections = BitConverter.ToUInt32(info, 20);
				// If the count is 1000 or more, the sections list stays empty.
				if (numSections < 1000)
				{
					for (int i = 0; i < 8; i++)
						qmids[i] = BitConverter.ToUInt32(info, 24 + 4 * i);
					// Section headers follow the 56-byte header back to back, so all of them must
					// be read before AddSubSections seeks away.
					AddSections(fsSource);
					foreach (Section sec in sections)
						sec.AddSubSections(fsSource);
				}
			}
		}

		public void AddSections(FileStream fsSource)
		{
			// Each iteration consumes one 20-byte entry, even for sections that are not kept, so
			// the next entry stays aligned.
			for (int i = 0; i < numSections; i++)
			{
				Section sec = new Section(fsSource);
				if (sec.type == 3)
					sections.Add(sec);
			}
		}
	}

	/// <summary>
	/// One 20-byte entry of the section table, plus the subsections read later from fileOffset.
	/// </summary>
	public class Section
	{
		public uint type;        // SectionType
		public uint subSectionSize;
		public uint numSubSections;
		public uint fileOffset;  // file offset of first subsection
		public uint dataSize;  // complete size of all subsections
		public List<SubSection> subSections = new List<SubSection>();

		public Section(FileStream fsSource)
		{

			byte[] info = new byte[20];

			// Read the source file into a byte array.
			int bytesRead = fsSource.Read(info, 0, 20);
			type = BitConverter.ToUInt32(info, 0);
			// Only bit 16 of the dword counts. With the bit set, (65536 | 262144) >> 14 = 327680
			// >> 14 = 20; without it, 262144 >> 14 = 16.
			subSectionSize = ((BitConverter.ToUInt32(info, 4) & 65536) | 262144) >> 14;
			numSubSections = BitConverter.ToUInt32(info, 8);
			fileOffset = BitConverter.ToUInt32(info, 12);
			dataSize = BitConverter.ToUInt32(info, 16);
		}

		/// <summary>
		/// Reads the whole subsection table first and then each subsection's records, because
		/// ReadData seeks elsewhere and would lose the table position.
		/// </summary>
		public void AddSubSections(FileStream fsSource)
		{
			fsSource.Seek(fileOffset, SeekOrigin.Begin);
			for (int i = 0; i < numSubSections; i++)
			{
				// Table entries are 16 bytes by default; the section types listed below use
				// 20-byte entries with a second dword.
				int size = 16;
				switch (type)
				{
					case 0x67:
					case 0x68:
					case 0x69:
					case 0x6A:
					case 0x6C:
					case 0x6E:
					case 0x8c:
					case 0x8d:
					case 0x8e:
					case 0x8f:
					case 0x90:
					case 0x91:
					case 0x92:
					case 0x93:
					case 0x94:
					case 0x95:
					case 0x96:
					case 0x97:
					case 0x98:
						size = 20;
						break;
				}
				// Stops early if the file ends before a whole entry, so the list can hold fewer
				// than numSubSections items.
				if (fsSource.Length - fsSource.Position < size)
					break;
				SubSection subSect = new SubSection(fsSource, type, size);
				subSections.Add(subSect);
			}
			for (int i = 0; i < subSections.Count; i++)
			{
				// A failure in one subsection is logged and the next one is still read; records
				// added before the failure stay in its list.
				try
				{
					subSections[i].ReadData(fsSource);
				}
				catch (Exception ex)
				{
					Definitions.Instance.logIt("ex " + ex.Message);
				}
			}

		}


		public override string ToString()
		{
			string str = type.ToString();
			str += ("," + subSectionSize.ToString());
			str += ("," + numSubSections.ToString());
			str += ("," + fileOffset.ToString());
			str += ("," + dataSize.ToString());
			return str;
		}
	}

	/// <summary>
	/// One subsection table entry; its type is the section type passed in, not a value read from
	/// the entry.
	/// </summary>
	public class SubSection
	{
		public uint type;	// RecordType
		public uint qmidA;
		public uint qmidB;
		public uint numRecords;
		public uint fileOffset;
		public int dataSize;
		public List<SubSectionData> subSectionData;

		public SubSection(FileStream fsSource, uint type, int sizeInBytes)
		{
			this.type = type;
			byte[] info = new byte[sizeInBytes];

			// Read the source file into a byte array.
			int bytesRead = fsSource.Read(info, 0, sizeInBytes);
			qmidA = BitConverter.ToUInt32(info, 0);
			// A 16-byte entry has no qmidB, so it keeps the value 0.
			if (sizeInBytes == 16)
			{
				numRecords = BitConverter.ToUInt32(info, 4);
				fileOffset = BitConverter.ToUInt32(info, 8);
				dataSize = BitConverter.ToInt32(info, 12);
			}
			else
			{
				qmidB = BitConverter.ToUInt32(info, 4);
				numRecords = BitConverter.ToUInt32(info, 8);
				fileOffset = BitConverter.ToUInt32(info, 12);
				dataSize = BitConverter.ToInt32(info, 16);
			}
			subSectionData = new List<SubSectionData>();
		}
		
		/// <summary>
		/// Reads numRecords records laid out one after another from fileOffset, each record's own
		/// size field giving the step to the next.
		/// </summary>
		public void ReadData(FileStream fsSource)
		{
			uint offSet = fileOffset;
			for (int i = 0; i < numRecords; i++)
			{
				// A seek before each record is needed because child constructors may leave the
				// stream anywhere inside the record.
				fsSource.Seek(offSet, SeekOrigin.Begin);

				// Only airport (3) and waypoint (0x22) records are decoded; for any other type the
				// loop runs without reading or advancing.
				if (type == 0x3) // Airport
				{
					AirportSubSection apt = new AirportSubSection(fsSource);
					subSectionData.Add(apt);
					offSet += apt.size;
				}

				if (type == 0x22) // Waypoint
				{
					WayPointSubSection waypoint = new WayPointSubSection(fsSource);
					subSectionData.Add(waypoint);
					offSet += waypoint.size;
				}
			}
		}


        public override string ToString()
        {
            string str = qmidA.ToString();
            str += ("," + qmidB.ToString());
            str += ("," + numRecords.ToString());
            str += ("," + fileOffset.ToString());
            str += ("," + dataSize.ToString());
            return str;
        }
    }

    /// <summary>
    /// Common base that lets airport and waypoint records share one list.
    /// </summary>
    public abstract class SubSectionData
    {

    }

    /// <summary>
    /// Converts packed dword fields into degrees and identifier strings.
    /// </summary>
    public class BglCalc
    {
        public static double LongitudeFromDword(int dword)
        {
            // Linear scale with a -180 offset; a dword of 0 gives -180.0.
            return Convert.ToDouble(dword) * 4.470348358154297e-07 - 180.0;
        }

        public static double LatitudeFromDword(int dword)
        {
            // Inverted scale starting at 90; a dword of 0 gives 90.0, and larger values move
            // south.
            return 90.0 - Convert.ToDouble(dword) * 3.3527612686157227e-07;
        }

        /// <summary>
        /// Decodes a base-38 number into characters: 0 is a space, 2 to 11 are '0' to '9', and 12
        /// upward are 'A' onward. Airport-style dwords are shifted right 5 bits first.
        /// </summary>
        public static string IcaoFromDword(int dword, bool fromAirportRecord)
        {
            string result = "";
            int value = dword;
            if (fromAirportRecord)
                value = value >> 5;
            List<int> digits = new List<int>();
            // Builds the digits most significant first. Example with value 469: 469 % 38 = 13,
            // (469 - 13) / 38 = 12, which gives digits [12, 13] and "AB". A value of 37 or less,
            // or a negative value, produces an empty string.
            while (value > 37)
            {
                int digit = value % 38;
                digits.Insert(0, digit);
                value = (value - digit) / 38;
                if (value <= 37)
                    digits.Insert(0, value);
            }
            foreach (int digit in digits)
            {
                if (digit == 0)
                    result += " ";
                else if (digit > 1 && digit < 12)
                    result += Convert.ToChar('0' + digit - 2).ToString();
                else
                    result += Convert.ToChar('A' + digit - 12).ToString();
            }
            return result;
        }
    }

    /// <summary>
    /// Airport record: a header of 56, 60 or 68 bytes depending on the record type, followed by
    /// typed child records until the record's size is used up.
    /// </summary>
    public class AirportSubSection : SubSectionData
	{
		public Int16 type;
		public UInt32 size;
		public Byte numRunways;
		public Byte numCom;
		public Byte numStart;
		public Byte numApproach;
		public Byte numAprons;
		public Byte numHelipads;

		public double longitude;
		public double latitude;
		public double altitude;
		public double towerLongitude;
		public double towerLatitude;
		public double towerAltitude;
		public float magVar;
		public string icao;
		public string region;
		public UInt32 fuel;
		public Byte unknown;
		public Byte traffic;
		public Int16 zero;

		public List<RunwaySubSection> runways = new List<RunwaySubSection>();
		public List<RunwayStartSubSection> runwayStarts = new List<RunwayStartSubSection>();
		public List<HelipadSubSection> helipads = new List<HelipadSubSection>();
		public List<ParkingSubSection> parkings = new List<ParkingSubSection>();
		public List<TaxiwayPointSubSection> taxiPoints = new List<TaxiwayPointSubSection>();
		public List<TaxiwayPathSubSection> taxiPaths = new List<TaxiwayPathSubSection>();
		public List<WayPointSubSection> wayPoints = new List<WayPointSubSection>();

		public TaxiwayNameSubSection taxiNames;
		public NameRecord nameRec;

		public List<ComSubSection> comFreqs = new List<ComSubSection>();

		/// <summary>
		/// Expects the stream at the start of the record, which is where ReadData seeks before
		/// calling.
		/// </summary>
		public AirportSubSection(FileStream fsSource)
		{
			// read airport data
			// Read the source file into a byte array.
			byte[] info = new byte[6];
			int bytesRead = fsSource.Read(info, 0, 6);
			type = BitConverter.ToInt16(info, 0);
			size = BitConverter.ToUInt32(info, 2);
			int headerSize = 0;
			// Rewinds past the 6 bytes just read so the full header read below starts at the
			// record start.
			fsSource.Seek(-6, SeekOrigin.Current);
			// All three header sizes share the field offsets read below; the extra bytes of the
			// larger headers are consumed but not decoded.
			if (type == 3 || type == 60)
			{
				headerSize = 56;
				info = new byte[headerSize];
				bytesRead = fsSource.Read(info, 0, headerSize);
			}
			if (type == 171)
			{
				headerSize = 60;
				info = new byte[headerSize];
				bytesRead = fsSource.Read(info, 0, headerSize);
			}
			if (type == 86)
			{
				headerSize = 68;
				info = new byte[headerSize];
				bytesRead = fsSource.Read(info, 0, headerSize);
			}
			// For a type other than 3, 60, 171 or 86 the buffer is still 6 bytes, so this index
			// throws IndexOutOfRangeException and the caller logs it.
			numRunways = info[6];
			numCom = info[7];
			numStart = info[8];
			numApproach = info[9];
			numAprons = info[10];
			numHelipads = info[11];
			longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(info, 12));
			latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(info, 16));
			// The raw value is divided by 1000 and then by Definitions.FeetInMeters; the tower
			// altitude below uses the same scaling.
			altitude = BitConverter.ToInt32(info, 20) / 1000.0 / Definitions.FeetInMeters;
			towerLongitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(info, 24));
			towerLatitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(info, 28));
			towerAltitude = (double)BitConverter.ToInt32(info, 32) / 1000.0 / Definitions.FeetInMeters;
			magVar = BitConverter.ToSingle(info, 36);
			icao = BglCalc.IcaoFromDword(BitConverter.ToInt32(info, 40), true);
			region = BglCalc.IcaoFromDword(BitConverter.ToInt32(info, 44), true);
			fuel = BitConverter.ToUInt32(info, 48);
			unknown = info[52];
			traffic = info[53];
			zero = BitConverter.ToInt16(info, 54);
			if (size < headerSize)
				throw new InvalidDataException("Invalid airport record size");
			// The child records fill the rest of the record. Example: size 100 with a 56-byte
			// header leaves 44, and children of 20 and 24 bytes bring it to exactly 0, which ends
			// the loop.
			uint bytesRemaining = size - Convert.ToUInt32(headerSize);
			int taxiIndex = 0;
			int parkingIndex = 0;
			while (bytesRemaining != 0)
			{
				info = new byte[6];
				bytesRead = fsSource.Read(info, 0, 6);
				Int16 stype = BitConverter.ToInt16(info, 0);
				UInt32 ssize = BitConverter.ToUInt32(info, 2);
				// A zero-size child ends parsing, since it would never reduce bytesRemaining.
				if(ssize==0)
				{
					return;
				}

				switch (stype)
				{
					case 0x0000:	// blank apparently does nothing

						// Only its 2 bytes are consumed, so the 4 read ahead are given back.
						fsSource.Seek(-4, SeekOrigin.Current);
						ssize = 2;
						break;

					case 0x0004: //runway v3
					case 0x003e: //runway v4

						// Each known child rewinds to its own header so its constructor can read
						// and check the size itself.
						fsSource.Seek(-6, SeekOrigin.Current);
						RunwaySubSection rwy = new RunwaySubSection(fsSource);
						runways.Add(rwy);
						break;


					case 0x0012:	// Com list

						fsSource.Seek(-6, SeekOrigin.Current);
						ComSubSection com = new ComSubSection(fsSource);
						comFreqs.Add(com);
						break;
					case 0x001a: //Taxipoint list v3
					case 0x00ac: //Taxipoint list v4

						fsSource.Seek(-6, SeekOrigin.Current);
						TaxiwayPointSubSection tp = new TaxiwayPointSubSection(fsSource,taxiIndex, stype);
						taxiPoints.Add(tp);
						break;
					case 0x001d: //Taxiname list v3-v4

						fsSource.Seek(-6, SeekOrigin.Current);
						taxiNames = new TaxiwayNameSubSection(fsSource);
						break;
					case 0x0019: //airport name record v3-v4

						fsSource.Seek(-6, SeekOrigin.Current);
						nameRec = new NameRecord(fsSource);
						break;
					case 0x003d: //parking v3 
					case 0x00ad: //parking v4
						fsSource.Seek(-6, SeekOrigin.Current);
						ParkingSubSection ps = new ParkingSubSection(fsSource,parkingIndex, stype);
						parkings.Add(ps);
						break;
					case 0x0011:	// runway start


						fsSource.Seek(-6, SeekOrigin.Current);
						runwayStarts.Add(new RunwayStartSubSection(fsSource));
						break;
					case 0x001c: //taxi path v3 
                    case 0x0040: //taxi path v3a
                    case 0x00ae: //taxi path v4
                        fsSource.Seek(-6, SeekOrigin.Current);
						taxiPaths.Add(new TaxiwayPathSubSection(fsSource,stype));
						break;
					case 0x0022:	
						fsSource.Seek(-6, SeekOrigin.Current);
						wayPoints.Add(new WayPointSubSection(fsSource));
						break;
					case 0x0026: // helipad

						fsSource.Seek(-6, SeekOrigin.Current);
						helipads.Add(new HelipadSubSection(fsSource));
						break;
					default:

						// Unknown children are skipped by their size, less the 6 header bytes
						// already read.
						fsSource.Seek(ssize - 6, SeekOrigin.Current);
						break;
				}
				// Stops before a child larger than what remains, which would make the unsigned
				// subtraction wrap around.
				if (ssize > bytesRemaining)
					return;
				bytesRemaining = bytesRemaining - ssize;
			}
		}

		/// <summary>
		/// Sums the counts stored in each parking record header rather than the lengths of the
		/// parsed lists.
		/// </summary>
		public int GetNumberOfParkings()
		{
			int num = 0;
			if (parkings != null)
			{
				foreach (ParkingSubSection p in parkings)
					num += p.numParkings;
			}
			return num;
		}
	}

	/// <summary>
	/// Runway defined by a center point, heading and length; the two end points are derived from
	/// these.
	/// </summary>
	public class RunwaySubSection
	{
		public GeoLocation startPoint;
		public GeoLocation endPoint;
		public double direction;
        public double reverese;
		public double length;
		public double width;
		public bool closed;
		public int rwnum;
		public string rwid;

		public RunwaySubSection()
		{
		}

		public RunwaySubSection(FileStream fsSource)
		{
			// read airport data
			// Read the source file into a byte array.
			byte[] info = new byte[6];
			int bytesRead = fsSource.Read(info, 0, 6);
			Int16 type = BitConverter.ToInt16(info, 0);
			uint size = BitConverter.ToUInt32(info, 2);
			// Rejects sizes below 6 or bodies longer than the rest of the stream before allocating
			// a buffer; the other child readers below make the same check.
			if (size < 6 || size - 6 > fsSource.Length - fsSource.Position)
				throw new InvalidDataException("Invalid runway record size");
			// Body offsets below are relative to the byte after the 6-byte header.
			info = new byte[size-6];
			bytesRead = fsSource.Read(info, 0, (int)size-6);
			// skip takeoff and landing items
			double longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(info, 14));
			double latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(info, 18));
			double altitude = (double)BitConverter.ToInt32(info, 22) / 1000.0 / Definitions.FeetInMeters;
			length = 0.0 + BitConverter.ToSingle(info, 26) * Definitions.MetersInFeet;
			width = 0.0 + BitConverter.ToSingle(info, 30) * Definitions.MetersInFeet;
			direction = BitConverter.ToSingle(info, 34);
			// Opposite heading kept within 360. For example, 270 gives 450 and then 90, while 180
			// gives exactly 360, which is kept.
			reverese = direction + 180;
			if (reverese > 360)
				reverese -= 360;
			Int16 ftype;
			ftype = BitConverter.ToInt16(info, 42); //1536
			Int32 strtest;
			// The runway counts as closed if either bit of the mask 1536 is set in the flags word.
			strtest = (Int32)ftype & 1536;
			if (strtest > 0)
				closed = true;
			else
				closed = false;
			GeoLocation geo = new GeoLocation(latitude, longitude, altitude);
			// Projects half the length from the center along each heading, after converting the
			// length with Definitions.NmInFeet.
			endPoint = GeoCalc.FindPointAtDistanceFrom(geo, direction, (length / 2.0 / Definitions.NmInFeet));
			startPoint = GeoCalc.FindPointAtDistanceFrom(geo, reverese, (length / 2.0 / Definitions.NmInFeet));
			// Packs number and designator into one value; number 9 with designator 1 gives 109,
			// and rwid gives "9L".
			rwnum = Convert.ToInt32(info[2]) + 100 * Convert.ToInt32(info[3]);
			rwid = GetRunwayNumber(info[2])+GetRunwayDesignator(info[3]);
		}

		/// <summary>
		/// Values 37 to 44 are compass names; any other byte is printed as its decimal number.
		/// </summary>
		string GetRunwayNumber(byte val)
		{
			switch (val)
			{
				case 37:
					return "n";
				case 38:
					return "ne";
				case 39:
					return "e";
				case 40:
					return "se";
				case 41:
					return "s";
				case 42:
					return "sw";
				case 43:
					return "w";
				case 44:
					return "nw";
				default:
					return Convert.ToInt32(val).ToString();
			}
		}

		string GetRunwayDesignator(byte val)
		{
			switch (val)
			{
                case 0:
                    return "";
                case 1:
					return "L";
				case 2:
					return "R";
				case 3:
					return "C";
				case 4:
					return "W";
				case 5:
					return "A";
				case 6:
					return "B";
				default:
					return "";
			}
		}
    }

	/// <summary>
	/// Runway start position, read from the body that follows its 6-byte header.
	/// </summary>
	public class RunwayStartSubSection
	{
		public int runwayNumber;
		public int runwayDesignator;
		public int startType;
		public double latitude;
		public double longitude;
		public double elevation;
		public double heading;
		public bool handled;
		
		public RunwayStartSubSection (FileStream fsSource)
		{
			// read airport data
			// Read the source file into a byte array.
			byte[] info = new byte[6];
			int bytesRead = fsSource.Read(info, 0, 6);
			Int16 type = BitConverter.ToInt16(info, 0);
			uint size = BitConverter.ToUInt32(info, 2);
			if (size < 6 || size - 6 > fsSource.Length - fsSource.Position)
				throw new InvalidDataException("Invalid runway start record size");
			info = new byte[size-6];
			bytesRead = fsSource.Read(info, 0, (int)size-6);
			runwayNumber = Convert.ToInt32(info[0]);
			// Byte 1 packs two nibbles; for example 0x21 gives designator 1 and start type 2.
			runwayDesignator = info[1] & 0x0F;
			startType = info[1] >> 4;
			longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(info, 2));
			latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(info, 6));
			elevation = (double)BitConverter.ToInt32(info, 10) / 1000.0 / Definitions.FeetInMeters;
			heading = BitConverter.ToSingle(info, 14);
		}
	}

	/// <summary>
	/// Waypoint record; it is read both as a top-level record and as an airport child. size is kept
	/// so ReadData can step to the next record.
	/// </summary>
	public class WayPointSubSection : SubSectionData
	{
		public uint size;
		public string ident;
		public double latitude;
		public double longitude;
		public byte type;
		public byte numRoute;
		public List<RouteSection> routes = new List<RouteSection>();

		public WayPointSubSection(FileStream fsSource)
		{
			// Read the source file into a byte array.
			byte[] info = new byte[6];
			int bytesRead = fsSource.Read(info, 0, 6);
			Int16 stype = BitConverter.ToInt16(info, 0);
			size = BitConverter.ToUInt32(info, 2);
			if (size < 6 || size - 6 > fsSource.Length - fsSource.Position)
				throw new InvalidDataException("Invalid waypoint record size");
			int siz = Convert.ToInt32(size);
			info = new byte[siz - 6];
			bytesRead = fsSource.Read(info, 0, siz-6);
			// The offsets below subtract 6 where they are written as record offsets, because the
			// buffer starts after the header.
			ident = BglCalc.IcaoFromDword(BitConverter.ToInt32(info, 14),true);
			longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(info, 2));
			latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(info, 6));
			type = info[0];
			numRoute = info[1];
			int base1 = 0;
			// Routes are 33-byte entries starting at body offset 22: a type byte, an 8-byte name,
			// the next-ident dword at 31 and the previous-ident dword at 43.
			for (int i = 0; i < numRoute; i++)
			{
				RouteSection rs = new RouteSection();
				rs.routeType = info[base1 + 28 - 6];
				byte[] byteArray = new byte[8];
				// Copy 8 bytes of data into the array.
				Array.Copy(info,base1 + 29 - 6, byteArray, 0,8);
				// Uses the platform's default encoding and removes every NUL, not only trailing
				// ones.
				rs.routeIdent = Encoding.Default.GetString(byteArray);
				rs.routeIdent = rs.routeIdent.Replace("\0", "");
				Int32 dw = BitConverter.ToInt32(info, base1 + 37 - 6);
				// Shifting by 5 here and passing false has the same effect as passing true.
				dw = dw>>5;
				rs.nextIdent = BglCalc.IcaoFromDword(dw, false);
				dw = BitConverter.ToInt32(info, base1 + 49 - 6);
				dw = dw >> 5;
				rs.previousIdent = BglCalc.IcaoFromDword(dw,false);
				routes.Add(rs);
				base1 = base1 + 33;
			}

		}

	}

	public class RouteSection
	{
		public byte routeType;
		public String routeIdent;
		public String previousIdent;
		public String nextIdent;
	}

	/// <summary>
	/// Com frequency record: a 2-byte type, a dword frequency, then a name filling the rest.
	/// </summary>
	public class ComSubSection
	{
		public Int16 type;
		public double frequency;
		public string name;

		public ComSubSection (FileStream fsSource)
		{
			// Read the source file into a byte array.
			byte[] info = new byte[6];
			int bytesRead = fsSource.Read(info, 0, 6);
			Int16 stype = BitConverter.ToInt16(info, 0);
			Int32 ssize = BitConverter.ToInt32(info, 2);
			if (ssize < 6 || ssize - 6 > fsSource.Length - fsSource.Position)
				throw new InvalidDataException("Invalid com record size");
			info = new byte[ssize - 6];
			bytesRead = fsSource.Read(info, 0, ssize-6);
			type = BitConverter.ToInt16(info, 0);
			// Divides by 1,000,000, so 118500000 becomes 118.5.
			frequency = BitConverter.ToInt32(info, 2) / 1000000.0;
			// The name length is the record size less the 6-byte header and 6 fixed body bytes; a
			// record shorter than 12 bytes gives a negative count, and GetString throws.
			name = Encoding.ASCII.GetString(info, 6, ssize - 12).TrimEnd((Char)0);
		}
	}

	/// <summary>
	/// The whole body after the header is taken as the ASCII name, with trailing NULs removed.
	/// </summary>
	public class NameRecord
	{
		public string name;
		public NameRecord(FileStream fsSource)
		{
			// Read the source file into a byte array.
			byte[] info = new byte[6];
			int bytesRead = fsSource.Read(info, 0, 6);
			Int16 type = BitConverter.ToInt16(info, 0);
			Int32 ssize = BitConverter.ToInt32(info, 2);
			if (ssize < 6 || ssize - 6 > fsSource.Length - fsSource.Position)
				throw new InvalidDataException("Invalid name record size");
			info = new byte[ssize - 6];
			bytesRead = fsSource.Read(info, 0, ssize-6);
			name = Encoding.ASCII.GetString(info, 0, ssize-6).TrimEnd((Char)0);
		}
	}

	public class HelipadSubSection
	{
		public GeoLocation location;
		public double length;
		public double width;
		public double heading;

		/// <summary>
		/// Reads a fixed 36 bytes, header included, so the offsets here count from the record
		/// start, unlike the runway reader.
		/// </summary>
		public HelipadSubSection(FileStream fsSource)
		{
			// read airport data
			// Read the source file into a byte array.
			byte[] info = new byte[36];
			int bytesRead = fsSource.Read(info, 0, 36);
			Int16 stype = BitConverter.ToInt16(info, 0);
			Int32 ssize = BitConverter.ToInt32(info, 2);
			double longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(info, 12));
			double latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(info, 16));
			double altitude = (double)BitConverter.ToInt32(info, 20) / 1000.0 / Definitions.FeetInMeters;
			location = new GeoLocation(latitude, longitude, altitude);
			length = Convert.ToDouble(BitConverter.ToSingle(info, 24));
			width = Convert.ToDouble(BitConverter.ToSingle(info, 28));
			heading = Convert.ToDouble(BitConverter.ToSingle(info, 32));
		}
	}

	/// <summary>
	/// One parking spot decoded from a parking record. altitude is left at 0 unless the caller sets
	/// it.
	/// </summary>
	public class TaxiwayParking
	{
		public int index;
		public int gateNameCode;
		public int gateNumber;
		public int gateTypeCode;
		public double latitude;
		public double longitude;
		public double altitude;
		public double heading;
		public double radius;
		public double teeOffset_1;
		public double teeOffset_2;
		public double teeOffset_3;
		public double teeOffset_4;
		public string append;
		public List<string> icaoCodes = new List<string>();

		public TaxiwayParking(int index, int gateNameCode, int gateNumber, int gateTypeCode, double latitude, double longitude,
			double heading, double radius, double teeOffset_1, double teeOffset_2, double teeOffset_3, double teeOffset_4)
		{
			this.index = index;
			this.gateNameCode = gateNameCode;
			this.gateNumber = gateNumber;
			this.gateTypeCode = gateTypeCode;
			this.latitude = latitude;
			this.longitude = longitude;
			this.heading = heading;
			this.radius = radius;
			this.teeOffset_1 = teeOffset_1;
			this.teeOffset_2 = teeOffset_2;
			this.teeOffset_3 = teeOffset_3;
			this.teeOffset_4 = teeOffset_4;
			append = "";
		}

		public string GateType
		{
			get
			{
				switch (gateTypeCode)
				{
					case 2:
						return "RAMP_GA_SMALL";
					case 3:
						return "RAMP_GA_MEDIUM";
					case 4:
						return "RAMP_GA_LARGE";
					case 5:
						return "RAMP_CARGO";
					case 6:
						return "RAMP_MIL_CARGO";
					case 7:
						return "RAMP_MIL_COMBAT";
					case 8:
						return "GATE_SMALL";
					case 9:
						return "GATE_MEDIUM";
					case 10:
						return "GATE_HEAVY";
					case 11:
						return "DOCK_GA";
					case 12:
						return "FUEL";
					case 13:
						return "VEHICLES";
					default:
						return "RAMP_GA";
				}
			}
		}

		/// <summary>
		/// Example: code 10 with number 5 gives "GATE 5". Codes above 11 map to a letter through
		/// char(53 + code), so code 12 gives "GATE_A 5".
		/// </summary>
		public string GateName
		{
			get
			{
				string number = gateNumber.ToString() + append;
				switch (gateNameCode)
				{
					case 0:
						return "";
					case 1:
						return "PARKING " + number;
					case 2:
						return "N_PARKING " + number;
					case 3:
						return "NE_PARKING " + number;
					case 4:
						return "E_PARKING " + number;
					case 5:
						return "SE_PARKING " + number;
					case 6:
						return "S_PARKING " + number;
					case 7:
						return "SW_PARKING " + number;
					case 8:
						return "W_PARKING " + number;
					case 9:
						return "NW_PARKING " + number;
					case 10:
						return "GATE " + number;
					case 11:
						return "DOCK " + number;
					default:
						return "GATE_" + ((char)(53 + gateNameCode)).ToString() + " " + number;
				}
			}
		}
	}

	/// <summary>
	/// Parking list record: a 2-byte count, then variable-length entries, each followed by its
	/// airline codes.
	/// </summary>
	public class ParkingSubSection
	{
		public Int16 numParkings;
		public List<TaxiwayParking> parkings = new List<TaxiwayParking>();

		public ParkingSubSection(FileStream fsSource, int parkingIndex, Int16 sType)
		{
			// Read the source file into a byte array.
			byte[] info = new byte[6];
			int bytesRead = fsSource.Read(info, 0, 6);
			Int16 stype = BitConverter.ToInt16(info, 0);
			Int32 ssize = BitConverter.ToInt32(info, 2);
			if (ssize < 6 || ssize - 6 > fsSource.Length - fsSource.Position)
				throw new InvalidDataException("Invalid parking record size");
			info = new byte[ssize - 6];
			bytesRead = fsSource.Read(info, 0, ssize-6);
			numParkings = BitConverter.ToInt16(info, 0);
			int pos = 2;
			try
			{
				for (int i = 0; i < numParkings; i++)
				{
					Int32 dw = BitConverter.ToInt32(info, pos);
					// Splits the packed dword. Example 0x0200530A: name code 10, type (0x020053 &
					// 0xF) = 3, number (0x2005 & 0xFFF) = 5 and 2 airline codes, which gives "GATE
					// 5" and RAMP_GA_MEDIUM.
					int gateNameCode = dw & 0x3F;
					int gateNumber = (dw >> 12) & 0xFFF;
					int gateTypeCode = (dw >> 8) & 0xF;
					int nAirlineCodes = dw >> 24;
					float radius = BitConverter.ToSingle(info, pos + 4);
					float heading = BitConverter.ToSingle(info, pos + 8);
					float teeOffset1 = BitConverter.ToSingle(info, pos + 12);
					float teeOffset2 = BitConverter.ToSingle(info, pos + 16);
					float teeOffset3 = BitConverter.ToSingle(info, pos + 20);
					float teeOffset4 = BitConverter.ToSingle(info, pos + 24);
					double longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(info, pos + 28));
					double latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(info, pos + 32));
					TaxiwayParking tp = new TaxiwayParking(parkingIndex++,gateNameCode, gateNumber, gateTypeCode,latitude,longitude,
						Convert.ToDouble(heading),Convert.ToDouble(radius),Convert.ToDouble(teeOffset1),Convert.ToDouble(teeOffset2),
						Convert.ToDouble(teeOffset3),Convert.ToDouble(teeOffset4));
					// The stride depends on the record type: 40 bytes with an altitude dword at
					// +36 for 173, 56 bytes with a suffix byte at +37 for 231, and 36 bytes
					// otherwise.
					if (sType == (Int16)173)
					{
						// p3dv 5
						tp.altitude = (double)BitConverter.ToUInt32(info, pos + 36) / 1000.0 / Definitions.FeetInMeters;
						pos = pos + 40;
					}
					else if (sType == (Int16)231)
					{
						byte sfx = info[pos + 37];
						if (sfx != 0)
						{
							// The suffix uses the same +53 letter mapping as GateName, so 12 gives
							// 'A'.
							tp.append = ((char)(sfx+53)).ToString();
						}
						pos = pos + 56;
					}
					else
					{
						pos = pos + 36;
					}
					if (nAirlineCodes > 0)
					{
						int j = 0;
						// Each airline code is 4 ASCII bytes placed right after the fixed entry,
						// so pos must move past them before the next entry.
						for(; j<nAirlineCodes; j++)
                        {
							string ic = Encoding.ASCII.GetString(info, pos, 4).TrimEnd((Char)0);
							tp.icaoCodes.Add(ic);
							pos = pos + 4;
                        }

					}
					parkings.Add(tp);
				}
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// The record header here is 8 bytes because the name count follows the type and size.
	/// </summary>
	public class TaxiwayNameSubSection
	{
		public int numTaxiNames;
		public List<String> names = new List<string>();

		public TaxiwayNameSubSection(FileStream fsSource)
		{
			// Read the source file into a byte array.
			byte[] info = new byte[8];
			int bytesRead = fsSource.Read(info, 0, 8);
			Int16 stype = BitConverter.ToInt16(info, 0);
			Int32 ssize = BitConverter.ToInt32(info, 2);
			numTaxiNames = BitConverter.ToInt16(info, 6);
			if (ssize < 8 || ssize - 8 > fsSource.Length - fsSource.Position)
				throw new InvalidDataException("Invalid taxiway name record size");
			info = new byte[ssize - 8];
			bytesRead = fsSource.Read(info, 0, ssize-8);
			int pos = 0;
			try
			{
				// Names are fixed 8-byte ASCII slots with trailing NULs trimmed. If the count runs
				// past the buffer, GetString throws, and the names read so far are kept.
				for (int i = 0; i < numTaxiNames; i++)
				{
					names.Add(Encoding.ASCII.GetString(info, pos, 8).TrimEnd((Char)0));
					pos = pos + 8;
				}
			}
			catch
			{
			}
		}
	}

	public class TaxiwayPoint
	{
		public int index;
		public byte type;
		public byte flag;
		public double latitude;
		public double longitude;
		public double altitude;
	}

	/// <summary>
	/// Taxiway point list; each point gets a running index that starts from the value passed in.
	/// </summary>
	public class TaxiwayPointSubSection
	{	
		public int numTaxiPoints;
		public List<TaxiwayPoint> points = new List<TaxiwayPoint>();

		public TaxiwayPointSubSection(FileStream fsSource,int index, Int16 sType)
		{
			// Read the source file into a byte array.
			byte[] info = new byte[6];
			int bytesRead = fsSource.Read(info, 0, 6);
			Int16 stype = BitConverter.ToInt16(info, 0);
			Int32 ssize = BitConverter.ToInt32(info, 2);
			if (ssize < 6 || ssize - 6 > fsSource.Length - fsSource.Position)
				throw new InvalidDataException("Invalid taxiway point record size");
			info = new byte[ssize - 6];
			bytesRead = fsSource.Read(info, 0, ssize-6);
			numTaxiPoints = BitConverter.ToInt16(info, 0);
			int pos = 2;
			try
			{
				for (int i = 0; i < numTaxiPoints; i++)
				{
					TaxiwayPoint tp = new TaxiwayPoint();
					tp.index = index++;
					tp.type = info[pos];
					tp.flag = info[pos + 1];
					tp.longitude = BglCalc.LongitudeFromDword(BitConverter.ToInt32(info, pos + 4));
					tp.latitude = BglCalc.LatitudeFromDword(BitConverter.ToInt32(info, pos + 8));
					// Entries are 16 bytes with an altitude dword at +12 for type 0xAC, and 12
					// bytes otherwise.
					if (sType == (Int16)0xAC)
					{
						tp.altitude = (double)BitConverter.ToUInt32(info, pos + 12) / 1000.0 / Definitions.FeetInMeters;
						pos = pos + 16;
					}
					else
					{
						pos = pos + 12;
					}
					points.Add(tp);
				}
			}
			catch
			{
			}
		}
    }

	public class TaxiwayPath
	{
		public Int16 startIndex;
		public Int16 endIndex;
		public Int16 runwayDesign;
		public byte type;
		public byte rwIndex;
		public double width;
		public double weightLimit;
	}

	/// <summary>
	/// Taxiway path list; the entry stride depends on the record type passed in.
	/// </summary>
	public class TaxiwayPathSubSection
	{
		public int numTaxiPaths;
		public List<TaxiwayPath> paths = new List<TaxiwayPath>();

		public TaxiwayPathSubSection(FileStream fsSource, int stype)
		{
			// Read the source file into a byte array.
			byte[] info = new byte[6];
			int bytesRead = fsSource.Read(info, 0, 6);
			Int16 stype1 = BitConverter.ToInt16(info, 0);
			Int32 ssize = BitConverter.ToInt32(info, 2);
			if (ssize < 6 || ssize - 6 > fsSource.Length - fsSource.Position)
				throw new InvalidDataException("Invalid taxiway path record size");
			info = new byte[ssize - 6];
			bytesRead = fsSource.Read(info, 0, ssize-6);
			numTaxiPaths = BitConverter.ToInt16(info, 0);
			int pos = 2;
			try
			{
				for (int i = 0; i < numTaxiPaths; i++)
				{
					TaxiwayPath tp = new TaxiwayPath();
					tp.startIndex = BitConverter.ToInt16(info, pos);
					Int16 tmp = BitConverter.ToInt16(info, pos + 2);
					// The word at +2 packs two fields; for example 0x1005 gives end index 5 and
					// runway designator 1. A negative word keeps its sign in the high part.
					tp.endIndex = Convert.ToInt16(Convert.ToInt32(tmp) & 0xFFF);
					tp.runwayDesign = Convert.ToInt16(Convert.ToInt32(tmp) >> 12);
					// Only the low nibble of the byte at +4 is kept as the path type.
					tp.type = Convert.ToByte(Convert.ToInt32(info[pos + 4]) & 0xF);
					tp.rwIndex = info[pos + 5];
					tp.width = Convert.ToDouble(BitConverter.ToSingle(info, pos + 8));
					tp.weightLimit = Convert.ToDouble(BitConverter.ToUInt32(info, pos + 12));
					paths.Add(tp);
					// The stride is 40 bytes for 0xAE, 20 for 0x1C and 36 for any other type, such
					// as 0x40. Fields are read at the same offsets in every case.
					if (stype == 0xAE)
					{
						pos += 40;
					}
					else if(stype == 0x1C)
                    {
						pos += 20;
                    }
					else
					{
						pos += 36;
					}
				}
			}
			catch
			{
			}
		}
	}

}
