/*
 * Holds a 32-bit loader status word and exposes its low bits as named boolean properties. The
 * whole word can be loaded at once from an image word and read back raw through MaskValue. Each
 * property setter changes only its own bit through one shared helper, so setters never disturb one
 * another. Bits without a property, such as Unused01_00 and anything above it, are kept exactly as
 * loaded and still appear in MaskValue.
 */
using System;

namespace IxnoRix
{
	public class LoaderStatusFlags
	{
		/// <summary>
		/// Each member is a single bit, so several can be combined in one word.
		/// </summary>
		[Flags]
		public enum LoaderStatus : uint
		{
			None = 0,
			CalReader = 0x0001,
			AllowBTS = 0x0002,
			ForceReInit = 0x0004,
			FullReads = 0x0008,
			ProgramPCM1 = 0x0010,
			ProgramPCM2 = 0x0020,
			ProgramPCM3 = 0x0040,
			ProgramPCM4 = 0x0080,
			ProgramTCM1 = 0x0100,
			ProgramTCM2 = 0x0200,
			ProgramTCM3 = 0x0400,
			ProgramTCM4 = 0x0800,
			Unused01_00 = 0x1000
		}

		/// <summary>
		/// Backing word shared by all properties; starts with every bit clear, so every property
		/// reads false until set or loaded.
		/// </summary>
		private UInt32 lMaskValue = 0x00000000;

		public bool CalReader
		{
			get { return ((lMaskValue & (uint)LoaderStatus.CalReader) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.CalReader); }
		}

		public bool AllowBTS
		{
			get { return ((lMaskValue & (uint)LoaderStatus.AllowBTS) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.AllowBTS); }
		}

		public bool ForceReInit
		{
			get { return ((lMaskValue & (uint)LoaderStatus.ForceReInit) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.ForceReInit); }
		}

		public bool FullReads
		{
			get { return ((lMaskValue & (uint)LoaderStatus.FullReads) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.FullReads); }
		}

		public bool ProgramPCM1
		{
			get { return ((lMaskValue & (uint)LoaderStatus.ProgramPCM1) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.ProgramPCM1); }
		}

		public bool ProgramPCM2
		{
			get { return ((lMaskValue & (uint)LoaderStatus.ProgramPCM2) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.ProgramPCM2); }
		}

		public bool ProgramPCM3
		{
			get { return ((lMaskValue & (uint)LoaderStatus.ProgramPCM3) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.ProgramPCM3); }
		}

		public bool ProgramPCM4
		{
			get { return ((lMaskValue & (uint)LoaderStatus.ProgramPCM4) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.ProgramPCM4); }
		}

		public bool ProgramTCM1
		{
			get { return ((lMaskValue & (uint)LoaderStatus.ProgramTCM1) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.ProgramTCM1); }
		}

		public bool ProgramTCM2
		{
			get { return ((lMaskValue & (uint)LoaderStatus.ProgramTCM2) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.ProgramTCM2); }
		}

		public bool ProgramTCM3
		{
			get { return ((lMaskValue & (uint)LoaderStatus.ProgramTCM3) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.ProgramTCM3); }
		}

		public bool ProgramTCM4
		{
			get { return ((lMaskValue & (uint)LoaderStatus.ProgramTCM4) != 0 ? true : false); }
			set { lUpdateMaskValue(value, LoaderStatus.ProgramTCM4); }
		}

		public uint MaskValue { get { return lMaskValue; } }

		public LoaderStatusFlags()
		{
		}

		/// <summary>
		/// Replaces the whole word, so every property reflects the given bits afterwards, including
		/// bits that have no property.
		/// </summary>
		public void SetFromPCLImageWord(UInt32 pcliword)
		{
			lMaskValue = pcliword;
		}

		/// <summary>
		/// Clears the bit, then sets it again only when value is true. E.g. mask 0x0013 with
		/// AllowBTS set false gives 0x0011, and ProgramTCM1 set true then gives 0x0111.
		/// </summary>
		private void lUpdateMaskValue(bool value, LoaderStatus maskval)
		{
			lMaskValue = (lMaskValue & ~(uint)maskval) | (uint)(value ? maskval : 0);
		}
	}
}
