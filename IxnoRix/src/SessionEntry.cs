/*
 * Turns raw session-record bytes into SessionEntry objects that hold VINs, calibration IDs, DTCs,
 * errors, ECU status entries, preload IDs and selection options. There are two ways in.
 * CreateFromME20SessionRecord walks a directory of named blocks near the end of a whole image.
 * CreateFromPP4SessionRecord reads a version byte and hands the record to a per-layout parser that
 * reads fixed offsets from the given start. Each parser creates the entry and then appends
 * directly to its public lists, returning null when the size or version checks fail.
 * CompareBySessionNumber orders the parsed entries afterwards.
 */
using System;
using System.Collections.Generic;

// **************************************************************** //
// SessionEntry - An object with data from a session recording.    //
// This class contains data for a single session record.           //
// **************************************************************** //

namespace IxnoRix
{
  public class SessionEntry
  {
    /// <summary>
    /// Flags that pass through the PP4 dispatcher; only the DCv08 parser reads them, and DCv08JTEC
    /// switches it to the short DTC layout.
    /// </summary>
    public enum SessionExceptions
    {
      None = 0x0,
      DCv08JTEC = 0x1,
    }
    /// <summary>
    /// Filled only by the ME20 "MARRIED VIN" block; the PP4 parsers leave it empty.
    /// </summary>
    public string MarriedVIN = "";
    /// <summary>
    /// Filled only by the ME20 "MARRIED CAL_OBJECT" block.
    /// </summary>
    public List<SessionCalEntry> MarriedCalibrations = new List<SessionCalEntry>();
    /// <summary>
    /// The PP4 parsers other than the generic ones store "[INVALID VIN]" here when the 17-character
    /// check fails.
    /// </summary>
    public string CurrentVIN = "";
    public List<SessionCalEntry> CurrentCalibrations = new List<SessionCalEntry>();
    public List<SessionDTCEntry> DTCs = new List<SessionDTCEntry>();
    public List<SessionErrorEntry> Errors = new List<SessionErrorEntry>();
    public List<SessionECUStatusEntry> ECUStatusEntries = new List<SessionECUStatusEntry>();
    /// <summary>
    /// Filled only by the ME20 "PRELOAD TYPE" block, one 4-byte value per entry.
    /// </summary>
    public List<uint> PreloadIDs = new List<uint>();
    public uint SessionNumber = 0;
    public uint Version = 0;
    /// <summary>
    /// Each set bit marks a selected option. Most PP4 parsers add one SelectionOptions value per
    /// set bit they examine, over 24, 32, 48 or 64 bits depending on the layout. GMv03 instead
    /// reads a fixed 16 option bytes.
    /// </summary>
    public ulong SelectionMask = 0;
    public List<uint> SelectionOptions = new List<uint>();
    /// <summary>
    /// Stays -1 unless a constructor sets it. The PP4 parsers pass their record length here, and
    /// GMv03 computes it from the record.
    /// </summary>
    public int StructureSize = -1;

    #region Constructor/Copy Constructor
    public SessionEntry()
    {
    }
    /// <summary>
    /// Used by the PP4 parsers to record how many bytes their layout spans.
    /// </summary>
    public SessionEntry(int structsize)
    {
      StructureSize = structsize;
    }
    #endregion // Constructor/Copy Constructor

    /// <summary>
    /// Parses an ME20 image. A 768-byte directory of 48-byte entries sits at the end of the image,
    /// and each entry points to a named block elsewhere in the buffer. The block contents are
    /// dispatched on the part of the name before " START!!!".
    /// </summary>
    public static SessionEntry CreateFromME20SessionRecord(ref byte[] buffer)
    {
      SessionEntry sessionentry = null;
      // The image must be at least 1024 bytes long and a multiple of 512 (for example 2048 passes,
      // 1500 fails); otherwise null is returned.
      if ((buffer != null) && (buffer.Length >= 1024) && ((buffer.Length & 0x1FF) == 0))
      {
        bool headerfound;
        List<string> headers = new List<string>();
        List<uint> headeroffsets = new List<uint>();
        List<uint> headerlengths = new List<uint>();
        bool headererror = false;
        int offset;
        uint length;
        int tempint;

        // Created before any parsing, so an image with a bad header still returns whatever blocks
        // were read before it.
        sessionentry = new SessionEntry();
        // offset: the log structure starts 768 bytes before the end of the buffer...
        offset = buffer.Length - 768;

        // gather all header blocks
        do
        {
          string str;
          uint offsetdata;
          // Each directory entry is 36 bytes of name, a 4-byte block offset, a 4-byte block length
          // and 4 skipped bytes, 48 in all. The 768-byte directory therefore holds at most 16
          // entries before offset reaches the end of the buffer.
          str = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
          offset += 36;
          offsetdata = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
          offset += 4;
          length = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
          offset += 8;          
          headers.Add(str);
          headeroffsets.Add(offsetdata);
          headerlengths.Add(length);
          // A zero length ends the directory, but that terminating entry has already been appended
          // and is visited in the next loop like the others.
          headerfound = (offset < buffer.Length) && (length != 0);
        } while (headerfound);

        // go through each header block...
        tempint = 0;
        foreach (string str1 in headers)
        {
          int position;
          // A name needs at least one character before the marker. A name without the marker ends
          // processing of all remaining headers, not just this one.
          position = str1.IndexOf(" START!!!");
          if (position > 0)
          {
            string str = str1.Substring(0, position);
            uint headeroffest;
            headeroffest = headeroffsets[tempint];
            // The block must begin with a 36-byte copy of the same full marker string; the range
            // check keeps that read inside the buffer.
            if (IsRangeInBuffer(buffer, headeroffest, 36) && str1.Equals(MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest)))
            {
              // Block data starts after the 36-byte marker. The directory length counts the marker
              // too, which is why the loops below start currlength at 36.
              headeroffest += 36;
              length = headerlengths[tempint];
              // parse the data in the block...
              if (str.Equals("SESSION VIN"))
              {
                if (headeroffest < buffer.Length)
                  sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest);
              }
              else if (str.Equals("MARRIED VIN"))
              {
                if (headeroffest < buffer.Length)
                  sessionentry.MarriedVIN = MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest);
              }
              else if (str.Equals("CAL_OBJECT"))
              {
                uint currlength;
                // Example: a block length of 168 is 36 + 3 × 44, so three 44-byte calibration
                // slots are read before currlength reaches 168 and the loop stops.
                currlength = 36;
                do
                {
                  if (!IsRangeInBuffer(buffer, headeroffest, 44))
                    break;
                  // A slot whose first byte is zero is treated as empty; it is skipped but still
                  // consumes 44 bytes.
                  if (buffer[headeroffest] != 0)
                  {
                    SessionCalEntry calentry;
                    calentry = SessionCalEntry.CreateFromME20CalStructure(ref buffer, (int)headeroffest);
                    if (calentry != null)
                      sessionentry.CurrentCalibrations.Add(calentry);
                    else
                      headererror = true;
                  }
                  // The loop ends on the block length, the end of the buffer, or when the next
                  // slot starts with the block's END marker.
                  headeroffest += 44;
                  currlength += 44;
                } while ((currlength < length) && (headeroffest < buffer.Length) && (MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest).StartsWith("CAL_OBJECT END") == false));
              }
              else if (str.Equals("MARRIED CAL_OBJECT"))
              {
                // Same 44-byte slot walk as CAL_OBJECT, feeding MarriedCalibrations instead.
                uint currlength;
                currlength = 36;
                do
                {
                  if (!IsRangeInBuffer(buffer, headeroffest, 44))
                    break;
                  if (buffer[headeroffest] != 0)
                  {
                    SessionCalEntry calentry;
                    calentry = SessionCalEntry.CreateFromME20CalStructure(ref buffer, (int)headeroffest);
                    if (calentry != null)
                      sessionentry.MarriedCalibrations.Add(calentry);
                    else
                      headererror = true;
                  }
                  headeroffest += 44;
                  currlength += 44;
                } while ((currlength < length) && (headeroffest < buffer.Length) && (MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest).StartsWith("MARRIED CAL_OBJECT END") == false));
              }
              else if (str.Equals("DTC"))
              {
                // DTCs are stored as 36-byte string slots, with the same length and END-marker
                // rules as the calibration blocks.
                uint currlength;
                currlength = 36;
                do
                {
                  // Only the start offset is checked here; the string read is not range-checked
                  // like the 44-byte slots.
                  if (headeroffest >= buffer.Length)
                    break;
                  if (buffer[headeroffest] != 0)
                  {
                    SessionDTCEntry dtc;

                    dtc = new SessionDTCEntry(MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest));
                    sessionentry.DTCs.Add(dtc);
                  }
                  headeroffest += 36;
                  currlength += 36;
                } while ((currlength < length) && (headeroffest < buffer.Length) && (MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest).StartsWith("DTC END") == false));
              }
              else if (str.Equals("SESSION ERROR"))
              {
                // Same 36-byte string-slot walk as DTC, producing SessionErrorEntry objects.
                uint currlength;
                currlength = 36;
                do
                {
                  if (headeroffest >= buffer.Length)
                    break;
                  if (buffer[headeroffest] != 0)
                  {
                    SessionErrorEntry error;

                    error = new SessionErrorEntry(MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest));
                    sessionentry.Errors.Add(error);
                  }
                  headeroffest += 36;
                  currlength += 36;
                } while ((currlength < length) && (headeroffest < buffer.Length) && (MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest).StartsWith("SESSION ERROR END") == false));
              }
              else if (str.Equals("PRELOAD TYPE"))
              {
                // Unlike the other blocks, the directory length is not used here. Reading stops at
                // the buffer end, at the END marker, or once headererror has been set by an
                // earlier calibration block.
                do
                {
                  if (!IsRangeInBuffer(buffer, headeroffest, 4))
                    break;
                  sessionentry.PreloadIDs.Add(MemoryHandler.GetUInt32FromBuffer(ref buffer, (int)headeroffest));
                  headeroffest += 4;
                } while (!headererror && (headeroffest < buffer.Length) && (MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest).StartsWith("PRELOAD TYPE END") == false));
              }
              else if (str.Equals("STAT"))
              {
                uint currlength;
                currlength = 36;
                do
                {
                  // STAT blocks hold 56-byte status records. Records that fail to parse are
                  // dropped without setting headererror.
                  if (!IsRangeInBuffer(buffer, headeroffest, 56))
                    break;
                  SessionECUStatusEntry ecustatus;
                  ecustatus = SessionECUStatusEntry.CreateFromME20ECUStatusEntry(ref buffer, (int)headeroffest);
                  if (ecustatus != null)
                    sessionentry.ECUStatusEntries.Add(ecustatus);
                  headeroffest += 56;
                  currlength += 56;
                } while ((currlength < length) && (headeroffest < buffer.Length) && (MemoryHandler.GetStringFromBuffer(ref buffer, (int)headeroffest).StartsWith("STAT END") == false));
              }
            }
            else
              break; // invalid header data
          }
          else
            break; // invalid header data
          // Keeps the index aligned with headeroffsets and headerlengths. It is only reached when
          // the header was not rejected.
          tempint++;
        }
      }
      return sessionentry;
    }
    /// <summary>
    /// Widening to ulong stops offset + size from wrapping. For example, offset 0xFFFFFFF0 with
    /// size 44 would wrap to a small uint but stays above any buffer length as a ulong.
    /// </summary>
    private static bool IsRangeInBuffer(byte[] buffer, uint offset, uint size)
    {
      return ((ulong)offset + size) <= (ulong)buffer.Length;
    }
    /// <summary>
    /// Same as the three-argument overload with no exception flags.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecord(ref byte[] buffer, int offset)
    {
      return CreateFromPP4SessionRecord(ref buffer, offset, SessionExceptions.None);
    }
    public static SessionEntry CreateFromPP4SessionRecord(ref byte[] buffer, int offset, SessionExceptions sessionexc)
    {
      // The layout version is taken from the record's first byte.
      byte version;
      version = buffer[offset];
      return CreateFromPP4SessionRecord(ref buffer, offset, sessionexc, version);
    }
    public static SessionEntry CreateFromPP4SessionRecord(ref byte[] buffer, int offset, SessionExceptions sessionexc, byte sessvers)
    {
      SessionEntry sessionentry = null;
      // At least 128 bytes must remain from offset. Versions 0 and anything above 9 fall through
      // and return null.
      if ((buffer != null) && ((buffer.Length - offset) >= 128))
      {
        switch (sessvers)
        {
          case 0x00: // Version 0x00 is undefined...
            break;
          case 0x01: // Generic Version 1
            sessionentry = CreateFromPP4SessionRecordGenv01(ref buffer, offset);
            break;
          case 0x02: // Generic Version 2
            sessionentry = CreateFromPP4SessionRecordGenv02(ref buffer, offset);
            break;
          case 0x03: // GM Version 3
            sessionentry = CreateFromPP4SessionRecordGMv03(ref buffer, offset);
            break;
          case 0x04: // Daimler Chrysler or Ford v04 Info
            // Both version-4 layouts begin with a 2-byte test number and have no separate version
            // byte, so which one is used depends only on the record's offset.
            if (offset > 0x3F0000)
              sessionentry = CreateFromPP4SessionRecordDCv04(ref buffer, offset);
            else
              sessionentry = CreateFromPP4SessionRecordFordv04(ref buffer, offset);
            break;
          case 0x05: // Ford v05 Info
            sessionentry = CreateFromPP4SessionRecordFordv05(ref buffer, offset);
            break;
          case 0x06: // GM v06 Info
            sessionentry = CreateFromPP4SessionRecordGMv06(ref buffer, offset);
            break;
          case 0x07: // Ford v07 Info
            sessionentry = CreateFromPP4SessionRecordFordv07(ref buffer, offset);
            break;
          case 0x08: // Daimler Chrysler v08 Info
            sessionentry = CreateFromPP4SessionRecordDCv08(ref buffer, offset, sessionexc);
            break;
          case 0x09: // Ford v09 Info
            sessionentry = CreateFromPP4SessionRecordFordv09(ref buffer, offset);
            break;
        }
      }
      return sessionentry;
    }
    /// <summary>
    /// No fields are parsed, so the entry keeps Version 0, StructureSize -1 and empty lists.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecordGenv01(ref byte[] buffer, int offset)
    {
      SessionEntry sessionentry = null;
      if ((buffer != null) && ((buffer.Length - offset) >= 128))
      {
        sessionentry = new SessionEntry();
      }
      return sessionentry;
    }
    /// <summary>
    /// Same as Genv01: returns an empty default entry.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecordGenv02(ref byte[] buffer, int offset)
    {
      SessionEntry sessionentry = null;
      if ((buffer != null) && ((buffer.Length - offset) >= 128))
      {
        sessionentry = new SessionEntry();
      }
      return sessionentry;
    }
    /// <summary>
    /// Reads an 88-byte layout that starts directly with the test number, without checking any
    /// version byte. Fields are read in order by advancing offset.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecordDCv04(ref byte[] buffer, int offset)
    {
      SessionEntry sessionentry = null;
      if ((buffer != null) && ((buffer.Length - offset) >= 128))
      {
        ushort tempushort;
        int tempint;
        string str;
        ulong tempulong;
        sessionentry = new SessionEntry(88);
        sessionentry.Version = 0x04;

        // 000h-001h : Test Number
        sessionentry.SessionNumber = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset);
        offset += 2;

        // 002h-003h : Error ID
        sessionentry.Errors.Add(new SessionErrorEntry((uint)MemoryHandler.GetUInt16FromBuffer(ref buffer, offset)));
        offset += 2;

        // 004h-015h : VIN
        if (StringHandler.IsValidStringInArray(buffer, offset, false) == 17)
          sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
        else
          sessionentry.CurrentVIN = "[INVALID VIN]";
        // The VIN area is 18 bytes (004h-015h) even though a valid VIN is 17 characters.
        offset += 18;

        // 016h-023h : Cal ID
        if (StringHandler.IsValidStringInArray(buffer, offset, false) > 1)
        {
          str = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
          if (str.Length > 0)
            sessionentry.CurrentCalibrations.Add(new SessionCalEntry(str, 0, ECUType.PowertrainEngineControlModule, true, false));
        }
        // Skips the 14-byte calibration field whether or not a calibration was stored.
        offset += 14;

        // 024h-033h : DTCs
        tempint = 0;
        do
        {
          tempushort = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset);
          offset += 2;
          // Both 0 and 0xFFFF mark an unused DTC slot among the eight.
          if ((tempushort != 0) && (tempushort != 0xFFFF))
          {
            sessionentry.DTCs.Add(new SessionDTCEntry(SessionDTCEntry.UInt16ToDTCString(tempushort)));
          }
          tempint++;
        } while (tempint < 8);

        // 034h-037h : Selection Mask
        sessionentry.SelectionMask = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
        offset += 4;

        // 038h-057h : Option Results
        tempulong = 1;
        // Options are indexed by bit position, not packed. If bit 5 of the mask is set, the byte
        // at record offset 0x38 + 5 is stored. Unset bits leave their bytes unread.
        tempint = 0;
        do
        {
          if ((sessionentry.SelectionMask & tempulong) != 0)
          {
            sessionentry.SelectionOptions.Add(buffer[offset + tempint]);
          }
          tempulong <<= 1;
          tempint += 1;
        } while (tempint < 32);
      }
      return sessionentry;
    }
    /// <summary>
    /// Same as the DCv08 overload with no exception flags.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecordDCv08(ref byte[] buffer, int offset)
    {
      return CreateFromPP4SessionRecordDCv08(ref buffer, offset, SessionExceptions.None);
    }
    public static SessionEntry CreateFromPP4SessionRecordDCv08(ref byte[] buffer, int offset, SessionExceptions sessionexc)
    {
      SessionEntry sessionentry = null;
      // Unlike v04, this layout verifies its own version byte, which must be 0x08.
      if ((buffer != null) && ((buffer.Length - offset) >= 128) && (buffer[offset] == 0x08))
      {
        // The default layout has a DTC count byte and 3-byte DTC slots; the JTEC exception uses
        // 2-byte codes with no count.
        bool longdata = (sessionexc == SessionExceptions.DCv08JTEC) ? (false) : (true);
        ushort tempushort;
        byte tempdtcsubtype = 0;
        int tempint, tempselectcount;
        string str;
        ulong tempulong;
        int numdtcs;

        // Every field below sits at a fixed position; the two DTC layouts both end exactly at byte
        // 128.
        sessionentry = new SessionEntry(128);
        // 000h : Subtype/Version - Should be 08.
        sessionentry.Version = buffer[offset];
        offset++;

        // 001h : Test Number
        sessionentry.SessionNumber = buffer[offset];
        offset++;

        // 002h-003h : Error ID
        sessionentry.Errors.Add(new SessionErrorEntry((uint)MemoryHandler.GetUInt16FromBuffer(ref buffer, offset)));
        offset += 2;

        // 004h-015h : VIN
        if (StringHandler.IsValidStringInArray(buffer, offset, false) == 17)
          sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
        else
          sessionentry.CurrentVIN = "[INVALID VIN]";
        offset += 18;

        // 016h-023h : Cal ID
        if (StringHandler.IsValidStringInArray(buffer, offset, false) > 1)
        {
          str = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
          if (str.Length > 0)
            sessionentry.CurrentCalibrations.Add(new SessionCalEntry(str, 0, ECUType.PowertrainEngineControlModule, true, false));
        }
        offset += 14;

        // 024h-027h : Selection Mask
        sessionentry.SelectionMask = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
        offset += 4;
        
        // Only the low 24 bits of the 32-bit mask are counted, since there are 24 option bytes.
        tempulong = 1;
        tempint = 0;
        tempselectcount = 0;
        do
        {
          if ((sessionentry.SelectionMask & tempulong) != 0)
            tempselectcount++;
          tempulong <<= 1;
          tempint++;
        } while (tempint < 24);

        // Options here are packed. For mask 0x0B, three bits are set, so three bytes are read and
        // the other 21 skipped, which always puts the DTC area at 0x40.
        tempint = 0;
        while (tempint < tempselectcount)
        {
          sessionentry.SelectionOptions.Add((uint)buffer[offset]);
          offset += 1;
          tempint++;
        }
        offset += (24 - tempselectcount);

        
        if (longdata)
        {
          // The count byte sits at 0x40. Capping it at 21 keeps the 3-byte slots inside the
          // record: 0x41 + 21 × 3 = 0x80.
          numdtcs = buffer[offset];
          offset += 1;
          if (numdtcs > 21)
            numdtcs = 21;
        }
        else
        {
          // JTEC records have 32 two-byte codes from 0x40 to 0x80, and the subtype stays 0.
          numdtcs = 32;
          tempdtcsubtype = 0;
        }

        // DTCs
        tempint = 0;
        while (tempint < numdtcs)
        {
          if (longdata)
          {
            tempdtcsubtype = buffer[offset];
            offset += 1;
          }

          tempushort = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset);
          offset += 2;
          // The long layout keeps every counted slot, even a zero code; the short layout drops
          // zero codes.
          if ((longdata) || (tempushort != 0))
          {
            sessionentry.DTCs.Add(new SessionDTCEntry(SessionDTCEntry.UInt16ToDTCString(tempushort), tempdtcsubtype));
          }
          tempint++;
        }
        
      }
      return sessionentry;
    }
    /// <summary>
    /// Same first 0x38 bytes as the DC v04 layout. Its option handling is capped at 16 selected
    /// options.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecordFordv04(ref byte[] buffer, int offset)
    {
      SessionEntry sessionentry = null;
      if ((buffer != null) && ((buffer.Length - offset) >= 128))
      {
        ushort tempushort;
        int tempint;
        string str;
        ulong tempulong;
        int loopcount;
        sessionentry = new SessionEntry(72);
        sessionentry.Version = 0x04;

        // 000h-001h : Test Number
        sessionentry.SessionNumber = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset);
        offset += 2;

        // 002h-003h : Error ID
        sessionentry.Errors.Add(new SessionErrorEntry((uint)MemoryHandler.GetUInt16FromBuffer(ref buffer, offset)));
        offset += 2;

        // 004h-015h : VIN
        if (StringHandler.IsValidStringInArray(buffer, offset, false) == 17)
          sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
        else
          sessionentry.CurrentVIN = "[INVALID VIN]";
        offset += 18;

        // 016h-023h : Cal ID
        if (StringHandler.IsValidStringInArray(buffer, offset, false) > 1)
        {
          str = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
          if (str.Length > 0)
            sessionentry.CurrentCalibrations.Add(new SessionCalEntry(str, 0, ECUType.PowertrainEngineControlModule, true, false));
        }
        offset += 14;

        // 024h-033h : DTCs
        tempint = 0;
        do
        {
          tempushort = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset);
          offset += 2;
          if ((tempushort != 0) && (tempushort != 0xFFFF))
          {
            sessionentry.DTCs.Add(new SessionDTCEntry(SessionDTCEntry.UInt16ToDTCString(tempushort)));
          }
          tempint++;
        } while (tempint < 8);

        // 034h-037h : Selection Mask
        sessionentry.SelectionMask = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
        offset += 4;

        // 038h-057h : Option Results
        tempulong = 1;
        loopcount = 0;
        // Options are indexed by bit position within a 32-byte area, and scanning stops once 16
        // set bits have been stored.
        for (tempint = 0; (tempint < 32) && (loopcount < 16); tempint++)
        {
          if ((sessionentry.SelectionMask & tempulong) != 0)
          {
            sessionentry.SelectionOptions.Add(buffer[offset + tempint]);
            loopcount++;
          }
          tempulong <<= 1;
        }
      }
      return sessionentry;
    }
    public static SessionEntry CreateFromPP4SessionRecordFordv05(ref byte[] buffer, int offset)
    {
      SessionEntry sessionentry = null;
      // Requires the version byte 0x05. The byte after it is skipped without being read.
      if ((buffer != null) && ((buffer.Length - offset) >= 128) && (buffer[offset] == 0x05))
      {
        ushort tempushort;
        int tempint;
        string str;
        ulong tempulong;
        sessionentry = new SessionEntry(142);

        // 000h : Subtype/Version - Should be 05.
        sessionentry.Version = buffer[offset];
        // 001h : Reserved! - Should be 01
        offset += 2;
        // 002h-003h : Test Number
        sessionentry.SessionNumber = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset);
        offset += 2;
        // 004h-005h : Error ID
        sessionentry.Errors.Add(new SessionErrorEntry((uint)MemoryHandler.GetUInt16FromBuffer(ref buffer, offset)));
        offset += 2;

        // 006h-017h : VIN
        if (StringHandler.IsValidStringInArray(buffer, offset, false) == 17)
          sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
        else
          sessionentry.CurrentVIN = "[INVALID VIN]";
        offset += 18;

        // 018h-037h : Cal ID
        if (StringHandler.IsValidStringInArray(buffer, offset, false) > 1)
        {
          str = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
          if (str.Length > 0)
            sessionentry.CurrentCalibrations.Add(new SessionCalEntry(str, 0, ECUType.PowertrainEngineControlModule, true, false));
        }
        // The calibration field is 32 bytes here, which puts the DTCs at 0x38.
        offset += 32;

        // 038h-047h : DTCs
        tempint = 0;
        do
        {
          tempushort = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset);
          offset += 2;
          // Only 0xFFFF marks an empty slot, so zero codes are kept in this layout.
          if (tempushort != 0xFFFF)
          {
            sessionentry.DTCs.Add(new SessionDTCEntry(SessionDTCEntry.UInt16ToDTCString(tempushort)));
          }
          tempint++;
        } while (tempint < 8);

        // 048h-04Fh : Selection Mask
        sessionentry.SelectionMask = MemoryHandler.GetUInt64FromBuffer(ref buffer, offset);
        // The mask is 64 bits wide, and the options start at 0x50.
        offset += 8;
        tempulong = 1;
        tempint = 0;
        for (tempint = 0; tempint < 64; tempint++)
        {
          // Options are indexed by bit position. Bit 63 would read record byte 0x8F, so each read
          // is checked against the buffer end.
          if (((sessionentry.SelectionMask & tempulong) != 0) && (offset + tempint < buffer.Length))
          {
            sessionentry.SelectionOptions.Add(buffer[offset + tempint]);
          }
          tempulong <<= 1;
        }
      }
      return sessionentry;
    }
    /// <summary>
    /// Requires version byte 0x07. VIN and calibration are read at fixed distances from the start
    /// while offset stays put, and then offset jumps to the DTCs.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecordFordv07(ref byte[] buffer, int offset)
    {
      SessionEntry sessionentry = null;
      if ((buffer != null) && ((buffer.Length - offset) >= 128) && (buffer[offset] == 0x07))
      {
        ushort tempushort;
        int tempint;
        int tempselectcount;
        string str;
        ulong tempulong;
        sessionentry = new SessionEntry(128);

        // 000h : Subtype/Version - Should be 07.
        sessionentry.Version = buffer[offset];
        // 001h : Test Number
        sessionentry.SessionNumber = buffer[offset + 1];

        // 002h-003h : Error ID
        sessionentry.Errors.Add(new SessionErrorEntry((uint)MemoryHandler.GetUInt16FromBuffer(ref buffer, offset + 2)));

        // 004h-015h : VIN
        sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, offset + 4);
        // Overrides the VIN read just above with either the validated string or the invalid
        // marker.
        if (StringHandler.IsValidStringInArray(buffer, offset + 4, false) == 17)
          sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, offset + 4);
        else
          sessionentry.CurrentVIN = "[INVALID VIN]";

        // 016h-021h : Cal ID
        if (StringHandler.IsValidStringInArray(buffer, offset + 22, false) > 1)
        {
          str = MemoryHandler.GetStringFromBuffer(ref buffer, offset + 22);
          if (str.Length > 0)
            sessionentry.CurrentCalibrations.Add(new SessionCalEntry(str, 0, ECUType.PowertrainEngineControlModule, true, false));
        }

        // 022h-035h : Misc/Unknown
        // 036h-045h : DTCs
        offset += 54;
        // DTCs start at 0x36. The first 0xFFFF ends the list by forcing the counter to 8; zero
        // codes are kept.
        tempint = 0;
        do
        {
          tempushort = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset + tempint * 2);
          if (tempushort != 0xFFFF)
          {
            sessionentry.DTCs.Add(new SessionDTCEntry(SessionDTCEntry.UInt16ToDTCString(tempushort)));
            tempint++;
          }
          else
            tempint = 8;
        } while (tempint < 8);

        // 046h-04Dh : Selection Mask
        offset += 16;
        // The fixed 16-byte step puts the mask at 0x46 no matter how many DTCs were found.
        sessionentry.SelectionMask = MemoryHandler.GetUInt64FromBuffer(ref buffer, offset);
        offset += 8;
        tempulong = 1;
        tempint = 0;
        tempselectcount = 0;
        // Only the low 48 bits are counted. The packed options start at 0x4E, so at most 48 bytes
        // are read, up to 0x7E.
        do
        {
          if ((sessionentry.SelectionMask & tempulong) != 0)
            tempselectcount++;
          tempulong <<= 1;
          tempint++;
        } while (tempint < 48);

        tempint = 0;
        while (tempint < tempselectcount)
        {
          sessionentry.SelectionOptions.Add(buffer[offset]);
          offset += 1;
          tempint++;
        }
      }
      return sessionentry;
    }
    /// <summary>
    /// Requires version byte 0x09. It follows the v07 layout except that each DTC slot carries a
    /// subtype byte.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecordFordv09(ref byte[] buffer, int offset)
    {
      SessionEntry sessionentry = null;
      if ((buffer != null) && ((buffer.Length - offset) >= 128) && (buffer[offset] == 0x09))
      {
        ushort tempushort;
        byte tempdtcsubtype;
        int tempint;
        int tempselectcount;
        string str;
        ulong tempulong;
        sessionentry = new SessionEntry(128);

        // 000h : Subtype/Version - Should be 09.
        sessionentry.Version = buffer[offset];
        // 001h : Test Number
        sessionentry.SessionNumber = buffer[offset + 1];

        // 002h-003h : Error ID
        sessionentry.Errors.Add(new SessionErrorEntry((uint)MemoryHandler.GetUInt16FromBuffer(ref buffer, offset + 2)));

        // 004h-015h : VIN
        if (StringHandler.IsValidStringInArray(buffer, offset + 4, false) == 17)
          sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, offset + 4);
        else
          sessionentry.CurrentVIN = "[INVALID VIN]";

        // 016h-021h : Cal ID
        if (StringHandler.IsValidStringInArray(buffer, offset + 22, false) > 1)
        {
          str = MemoryHandler.GetStringFromBuffer(ref buffer, offset + 22);
          if (str.Length > 0)
            sessionentry.CurrentCalibrations.Add(new SessionCalEntry(str, 0, ECUType.PowertrainEngineControlModule, true, false));
        }
        // Skips to the DTC area at 0x2E.
        offset += 46;
        // 022h-02Dh : Misc/Unknown
        // 02Eh-045h : DTCs
        tempint = 0;
        do
        {
          // Each 3-byte slot is a subtype byte followed by the 16-bit code. A code of 0xFFFF ends
          // the list early.
          tempdtcsubtype = buffer[offset + tempint * 3];
          tempushort = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset + (tempint * 3) + 1);
          if (tempushort != 0xFFFF)
          {
            sessionentry.DTCs.Add(new SessionDTCEntry(SessionDTCEntry.UInt16ToDTCString(tempushort), tempdtcsubtype));
            tempint++;
          }
          else
            tempint = 8;
        } while (tempint < 8);

        // 046h-04Dh : Selection Mask
        offset += 24;
        // Eight 3-byte slots span 24 bytes, so the mask sits at 0x46, followed by up to 48 packed
        // option bytes.
        sessionentry.SelectionMask = MemoryHandler.GetUInt64FromBuffer(ref buffer, offset);
        offset += 8;
        tempulong = 1;
        tempint = 0;
        tempselectcount = 0;
        do
        {
          if ((sessionentry.SelectionMask & tempulong) != 0)
            tempselectcount++;
          tempulong <<= 1;
          tempint++;
        } while (tempint < 48);

        tempint = 0;
        while (tempint < tempselectcount)
        {
          sessionentry.SelectionOptions.Add(buffer[offset]);
          offset += 1;
          tempint++;
        }
      }
      return sessionentry;
    }
    /// <summary>
    /// Reads a variable-length record whose end position is derived from the 16-bit value at bytes
    /// 2-3. A value of 0xFFFF there means no record and null is returned.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecordGMv03(ref byte[] buffer, int offset)
    {
      SessionEntry sessionentry = null;
      // Min data length is 49 bytes (data length + 1byte of test data)
      if ((buffer != null) && ((buffer.Length - offset) >= 49) && ((((uint)buffer[offset + 3] << 8) | ((uint)buffer[offset + 2])) != 0xFFFF))
      {
        int tempint;
        int endoffset;

        // 002h-003h : Test Length
        endoffset = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset + 2);
        // Example: at offset 0x10 with value 0x170, the end becomes 0x70. At offset 0x1A30 with
        // value 0x180, the end becomes 0x180 + 0x100 + 0x1800 = 0x1A80.
        if (offset < endoffset)
          endoffset -= 0x100;
        else
          endoffset += 0x100 + (offset & ~0x7FF);

        // With the first example above, the record spans 0x70 - 0x10 = 96 bytes.
        sessionentry = new SessionEntry(endoffset - offset);
        sessionentry.Version = 0x03;
        // 000h : Test Number
        sessionentry.SessionNumber = buffer[offset];
        offset++;

        // 001h : Error ID
        sessionentry.Errors.Add(new SessionErrorEntry((uint)buffer[offset]));
        // Skips the error byte and the 2-byte length to reach the VIN at 004h.
        offset += 3;

        // 004h-014h : VIN
        if (StringHandler.IsValidStringInArray(buffer, offset, false) == 17)
        {
          sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
          // The VIN field is exactly 17 bytes with the mask right after it, so a longer string
          // read is trimmed to 17 characters.
          if (sessionentry.CurrentVIN.Length > 17)
            sessionentry.CurrentVIN = sessionentry.CurrentVIN.Remove(17);
        }
        else
          sessionentry.CurrentVIN = "[INVALID VIN]";
        offset += 17;

        // 015h-01Ch : Selection Mask
        sessionentry.SelectionMask = MemoryHandler.GetUInt64FromBuffer(ref buffer, offset);

        // 01Dh-02Ch : Option Results
        offset += 8;
        // Sixteen option bytes are read whatever the mask holds, putting the DTCs at 02Dh.
        for (tempint = 0; tempint < 16; tempint++)
        {
          sessionentry.SelectionOptions.Add(buffer[offset]);
          offset++;
        }

        // DTCs start at 02Dh
        while ((offset < endoffset) && (offset + 2 <= buffer.Length))
        {
          // Two-byte codes are read until the computed end or the buffer end. Zero and 0xFFFF
          // slots are skipped.
          ushort ushorttemp;
          ushorttemp = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset);
          offset += 2;
          if ((ushorttemp != 0) && (ushorttemp != 0xFFFF))
          {
            sessionentry.DTCs.Add(new SessionDTCEntry(SessionDTCEntry.UInt16ToDTCString(ushorttemp)));
          }
        }
      }
      return sessionentry;
    }
    /// <summary>
    /// Requires version byte 0x06 and a fixed 128-byte record. It uses 1-byte test and error fields
    /// and a 17-byte VIN.
    /// </summary>
    public static SessionEntry CreateFromPP4SessionRecordGMv06(ref byte[] buffer, int offset)
    {
      SessionEntry sessionentry = null;
      if ((buffer != null) && ((buffer.Length - offset) >= 128) && (buffer[offset] == 0x06))
      {
        ushort ushorttemp;
        int tempint, selectcount;
        ulong tempulong;
        int endoffset;
        endoffset = offset + 128;
        sessionentry = new SessionEntry(128);
        // 000h : Subtype/Version - Should be 06.
        sessionentry.Version = buffer[offset];
        offset++;
        // 001h : Test Number
        sessionentry.SessionNumber = buffer[offset];
        offset++;

        // 002h : Error ID
        sessionentry.Errors.Add(new SessionErrorEntry((uint)buffer[offset]));
        offset++;

        // 003h-013h : VIN
        if (StringHandler.IsValidStringInArray(buffer, offset, false) == 17)
          sessionentry.CurrentVIN = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
        else
          sessionentry.CurrentVIN = "[INVALID VIN]";
        offset += 17;

        // 014h-01Bh : Selection Mask
        sessionentry.SelectionMask = MemoryHandler.GetUInt64FromBuffer(ref buffer, offset);
        offset += 8;
        tempulong = 1;
        tempint = 0;
        selectcount = 0;
        // Counting stops at 32 set bits because the option area is 32 bytes.
        for (tempint = 0; tempint < 64 && selectcount < 32; tempint++)
        {
          if ((sessionentry.SelectionMask & tempulong) != 0)
          {
            selectcount++;
          }
          tempulong <<= 1;
        }

        tempint = 0;
        while (tempint < selectcount)
        {
          sessionentry.SelectionOptions.Add(buffer[offset]);
          offset += 1;
          tempint++;
        }
        // Skips the unused option bytes so the DTCs always start at 0x3C. That leaves 34 two-byte
        // slots before the 128-byte end.
        offset += (32 - selectcount);

        while (offset < endoffset)
        {
          ushorttemp = MemoryHandler.GetUInt16FromBuffer(ref buffer, offset);
          offset += 2;
          if ((ushorttemp != 0) && (ushorttemp != 0xFFFF))
          {
            sessionentry.DTCs.Add(new SessionDTCEntry(SessionDTCEntry.UInt16ToDTCString(ushorttemp)));
          }
        }
      }
      return sessionentry;
    }
    #region Global Declarations

    /// <summary>
    /// Fits Comparison&lt;SessionEntry&gt; for List.Sort. The unsigned difference is cast to int,
    /// so 3 - 5 wraps to 0xFFFFFFFE and becomes -2.
    /// </summary>
    public static int CompareBySessionNumber(SessionEntry entry1, SessionEntry entry2)
    {
      return (int)(entry1.SessionNumber - entry2.SessionNumber);
    }
    #endregion // Global Declarations
  }
}
