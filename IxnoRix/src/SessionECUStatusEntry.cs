/*
 * Decodes one 56-byte module status record from a buffer: module type, hardware id, an id file
 * offset, request and response node ids, and a word of status flags. The factory reads the fields
 * in that order, advancing the offset after each one. It returns null for an offset out of range
 * or a zero type word.
 */
using System;

namespace IxnoRix
{
	public class SessionECUStatusEntry
	{
		public ECUType ModuleType = ECUType.GenericModule;
		public string HardwareID = "";

		public UInt32 IDFileOffset = 0;
		public UInt32 NodeRequestID = 0;
		public UInt32 NodeResponseID = 0;

		public bool ModuleMarried = false;
		public bool TuneRequested = false;
		public bool StockRequested = false;
		public bool ProgrammingStarted = false;
		public bool ProgrammingFinished = false;

		public SessionECUStatusEntry()
		{
		}

		public static SessionECUStatusEntry CreateFromME20ECUStatusEntry(ref byte[] buffer, int offset)
		{
			SessionECUStatusEntry newentry = null;

			// The offset must be positive and leave more than 56 bytes after it.
			if((offset <= 0) ||
				(offset >= (buffer.Length - 56)) ||
				MemoryHandler.GetUInt32FromBuffer(ref buffer, offset) == 0)
			{
				return(newentry);
			}

			newentry = new SessionECUStatusEntry();
			
			newentry.ModuleType = (ECUType)MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
			offset += 4;
			newentry.HardwareID = MemoryHandler.GetStringFromBuffer(ref buffer, offset);
			// The id takes 32 bytes plus 4 more that are skipped.
			offset += (32+4);
			newentry.IDFileOffset = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
			offset += 4;
			newentry.NodeRequestID = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
			offset += 4;
			newentry.NodeResponseID = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
			offset += 4;

			UInt32 statflags = MemoryHandler.GetUInt32FromBuffer(ref buffer, offset);
			// Bits 0x80 down to 0x08 map to married, tune, stock, started and finished.
			newentry.ModuleMarried = ((statflags & 0x00000080) != 0) ? true : false;
			newentry.TuneRequested = ((statflags & 0x00000040) != 0) ? true : false;
			newentry.StockRequested = ((statflags & 0x00000020) != 0) ? true : false;
			newentry.ProgrammingStarted = ((statflags & 0x00000010) != 0) ? true : false;
			newentry.ProgrammingFinished = ((statflags & 0x00000008) != 0) ? true : false;

			return(newentry);
		}
	}
}
