/*
 * Describes one calibration slot in a session: its name, segment number and owning module type. It
 * also records whether the slot is required, supported, preloaded, readable, writable or stored,
 * and where it sits in storage. Entries are built either directly through the constructors or by
 * two static factories. The factories decode different binary layouts and return null when the
 * buffer is null or too short. The ME20 factory derives access rights from the module type, while
 * the PP4HT factory derives them from a byte of PCLCalStatus flags.
 */
using System;

namespace IxnoRix
{
	public class SessionCalEntry
	{
		/// <summary>
		/// Bit values of the status byte read by CreateFromPP4HTStatusStructure; several can be set
		/// at once.
		/// </summary>
		[Flags]
		public enum PCLCalStatus : byte
		{
			None = 0x00,
			Stored = 0x01,  // Calibration is stored in Boot Manager
			CalHasTuning = 0x02,
			CalSupported = 0x04,  // Is the Platform amenable to editing this data
			TCMCal = 0x8,  // Is calibration also mapped within the TCM address space
			StaticPreload = 0x10   // Preload buildup to go straigt into the image
		};


		public string CalibrationName = "";

		public bool CalibrationRequired = false;
		public bool CalibrationSupported = false;
		public bool Preloaded = false;
		public bool Readable = false;
		public bool Writable = false;
		public bool Stored = false;

		public UInt32 SegmentNumberID = 0;
		public ECUType ModuleType = ECUType.GenericModule;

		public byte StorageSegment = 0;
		public UInt32 StorageOffset = 0;
		public UInt32 StorageSize = 0;

		public SessionCalEntry()
		{
		}

		/// <summary>
		/// Short form: the entry is not preloaded and is both readable and writable.
		/// </summary>
		public SessionCalEntry(string name, uint segmentno, ECUType module, bool required,
			bool supported)
		{
			CalibrationName = name;
			SegmentNumberID = segmentno;
			ModuleType = module;
			CalibrationRequired = required;
			CalibrationSupported = supported;
			Preloaded = false;
			Readable = true;
			Writable = true;
		}

		public SessionCalEntry(string name, uint segmentno, ECUType module, bool required,
			bool supported, bool preloaded, bool readable, bool writable)
		{
			CalibrationName = name;
			SegmentNumberID = segmentno;
			ModuleType = module;
			CalibrationRequired = required;
			CalibrationSupported = supported;
			Preloaded = preloaded;
			Readable = readable;
			Writable = writable;
		}

		public static SessionCalEntry CreateFromME20CalStructure(ref byte[] buffer, int offset)
		{
			SessionCalEntry newentry = null;

			// Layout: name at offset, module type word at +36 and segment word at +40, 44 bytes in
			// all.
			if(buffer != null && (buffer.Length - offset) >= 44)
			{
				const int ECU_TYPE_OFFSET				= 36;
				const int ECU_CAL_SEGNUM_OFFSET			= 40;

				UInt32 ecutype = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset + ECU_TYPE_OFFSET);
				UInt32 segmentno = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset + ECU_CAL_SEGNUM_OFFSET);
				// The high half of the segment word carries flags and the low half the segment
				// number; 0x00010005 gives segment 5 with bit 0 set.
				UInt32 calreqflags = (segmentno >> 16) & 0x0000FFFF;

				newentry = new SessionCalEntry();

				newentry.CalibrationName = MemoryHandler.GetStringFromBuffer(ref buffer, offset);

				newentry.SegmentNumberID = segmentno & 65535;

				// Either way the entry is marked required; bit 0 only decides whether it is
				// supported.
				if((calreqflags & 1) == 1)
				{
					newentry.CalibrationSupported = true;
					newentry.CalibrationRequired = true;
				}
				else
				{
					newentry.CalibrationSupported = false;
					newentry.CalibrationRequired = true;
				}

				newentry.Readable = true;
				newentry.Writable = true;

				try
				{
					// Values not defined in ECUType fall back to GenericModule, which keeps both
					// access rights below.
					newentry.ModuleType = Enum.IsDefined(typeof(ECUType), ecutype) ? (ECUType)ecutype : ECUType.GenericModule;
				}
				catch(Exception)
				{
					newentry.ModuleType = ECUType.GenericModule;
				}

				// Engine and transmission modules stay writable but not readable; the reserved,
				// unknown and PCL engine types are neither; all other types keep both.
				switch(newentry.ModuleType)
				{
					case ECUType.EngineECU:
					case ECUType.TrnCtlModl:
					{
						newentry.Readable = false;
						break;
					}
					case ECUType.Reserved06:
					case ECUType.Reserved07:
					case ECUType.UnknownType:
					case ECUType.PCLEngineECU:
					{
						newentry.Readable = false;
						newentry.Writable = false;
						break;
					}
					case ECUType.GenericModule:
					default:
					{
						break;
					}
				}
			}

			return(newentry);
		}

		public static SessionCalEntry CreateFromPP4HTStatusStructure(ref byte[] buffer, int offset)
		{
			SessionCalEntry newentry = null;

			// Layout: 15-byte name, flags byte at +15, storage segment at +16, storage offset at
			// +17 and size at +21, 25 bytes in all.
			if( buffer!=null && (buffer.Length - offset) >= 25)
			{
				byte sflags			= buffer[offset + 15];
				byte[] calname		= new Byte[16];
				newentry = new SessionCalEntry();

				newentry.Writable = true;

				// The name is copied into a 16-byte array whose last byte is set to zero, and the
				// string is read from that copy rather than from the source buffer.
				System.Array.Copy(buffer, offset, calname, 0, 15);
				calname[15]			= 0;

				newentry.CalibrationName = MemoryHandler.GetStringFromBuffer(ref calname, 0);

				newentry.Stored		= (sflags & (byte)PCLCalStatus.Stored) !=0 ? true : false;
				newentry.CalibrationRequired = (sflags & (byte)PCLCalStatus.CalHasTuning) !=0 ? true : false;
				newentry.CalibrationSupported = (sflags & (byte)PCLCalStatus.CalSupported) !=0 ? true : false;

				// A calibration without tuning is always treated as supported, whatever the
				// CalSupported bit says.
				if(!newentry.CalibrationRequired)
				{
					newentry.CalibrationSupported = true;
				}

				// Flags 0x0A, for instance, give a TCM entry that is required, not stored, not
				// supported, not preloaded and therefore readable.
				newentry.ModuleType = (sflags & (byte)PCLCalStatus.TCMCal) !=0 ? ECUType.PCLTrnCtlModl : ECUType.PCLEngineECU;
				newentry.Preloaded	= (sflags & (byte)PCLCalStatus.StaticPreload) !=0 ? true : false;

				newentry.Readable	= (newentry.Preloaded == true) ? false : true;

				newentry.StorageSegment = buffer[offset + 16];
				newentry.StorageOffset = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset + 17);
				newentry.StorageSize = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset + 21);
			}

			return(newentry);
		}
	}
}
