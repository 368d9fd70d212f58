/*
 * Declares the shared data types for the passthrough link. PCLStatus is a bit set of progress and
 * state notices. PP4MemoryLayoutType and PCLImageWordIndices are plain numbered lists.
 * PCCommLinkDirent describes one directory entry. PassthroughMessageArgs is the payload type that
 * PassthroughMessageCallback passes to its handlers.
 */
using System;

namespace IxnoRix
{
	using ubyte			= System.Byte;
	using uword			= System.UInt16;
	using udword		= System.UInt32;

	using ubptr			= System.Byte[];

	/// <summary>
	/// Each member other than None is its own bit, so several can be combined. For example,
	/// ProgramStarted | ProgramFinished gives 0x000C. Because Started and Finished are separate
	/// bits, both can be set at the same time.
	/// </summary>
	[Flags]
	public enum PCLStatus : ushort
	{
		//None
		None				= 0x0000,

		//General Verboses
		DevUnused			= 0x0001,
		CalNotFound			= 0x0002,

		//Flash Writer Load Status Notifications
		ProgramStarted		= 0x0004,
		ProgramFinished		= 0x0008,
		BTSStarted			= 0x0010,
		BTSFinished			= 0x0020,

		//Cal Load Status Notifications
		CalReadStarted		= 0x0040,
		CalReadFinished		= 0x0080,

		//SecondStage model flag
		Preload				= 0x0100
	}

    public enum PP4MemoryLayoutType : int
    {
        /// <summary>
        /// NotSet is 0, which is the default value of an unassigned field of this type.
        /// </summary>
        NotSet = 0x00000000,
        FordPP3HC11 = 0x00000001,
        FordPP32129 = 0x00000002,
        FordPP42368 = 0x00000003,
        FordPP42129 = 0x00000004,
        DCPP42368 = 0x00000005,
        Unknown = 0x00000006
    }


    /// <summary>
	/// PCL image indices.
	/// </summary>
	public enum PCLImageWordIndices : int
	{
		/// <summary>
		/// The indices run without gaps from 0.
		/// </summary>
		PCLI_STRUCT_VERS		= 0x00000000,
		PCLI_USE_TYPE			= 0x00000001,
		PCLI_USE_COUNT			= 0x00000002,
		PCLI_CAL_COUNT			= 0x00000003,
		PCLI_CALINFO_MEMSEG		= 0x00000004,
		PCLI_ERROR_COUNT		= 0x00000005,
		PCLI_ERRINFO_MEMSEG		= 0x00000006,
		PCLI_CODEINFO_MEMSEG	= 0x00000007,
		PCLI_MEMSEG_COUNT		= 0x00000008,
		PCLI_INIT_FLAG			= 0x00000009,
		PCLI_APP_VERSION		= 0x0000000A,
		PCLI_LDR_PCMIMAGE_CKSM	= 0x0000000B,
		PCLI_LDR_TCMIMAGE_CKSM	= 0x0000000C,
		PCLI_SESSION_COUNT		= 0x0000000D,
		PCLI_SEED1				= 0x0000000E,
		PCLI_SEED2				= 0x0000000F,
		PCLI_KEY1				= 0x00000010,
		PCLI_KEY2				= 0x00000011,
		PCLI_KEY3				= 0x00000012,
		PCLI_KEY4				= 0x00000013,
		PCLI_AFR_CALIBRATED		= 0x00000014,
		PCLI_AFR_DESIRED_1		= 0x00000015,
		PCLI_KPD_SHUTOFF		= 0x00000016,
		PCLI_NITR_PARAM1		= 0x00000017,
		PCLI_NITR_USER1			= 0x00000018,
		PCLI_AFR_DESIRED_2		= 0x00000019,
		PCLI_AFR_DESIRED_3		= 0x0000001A,
		PCLI_AFR_DESIRED_4		= 0x0000001B,
		PCLI_AFR_DESIRED_5		= 0x0000001C,
		PCLI_NITR_SPARK_ADJ		= 0x0000001D,
		PCLI_AFR_FUEL_ADJ_TARGET	= 0x0000001E,
		PCLI_AFR_FUEL_CALIBRATED = 0x0000001F,
		PCLI_LOCKBLOCK_WORD		= 0x00000020,
		/// <summary>
		/// PCLI_LAST_WORD (0x21 = 33) equals the number of words listed before it.
		/// </summary>
		PCLI_LAST_WORD			= 0x00000021
	}

	/// <summary>
	/// PCCommLinkDirent structure.
	/// </summary>
	public struct PCCommLinkDirent
	{
		/// <summary>
		/// As a struct, a default instance has IsDirectory false, Size 0 and Name null.
		/// </summary>
		public bool IsDirectory;
		public udword Size;
		public string Name;
	};

	/// <summary>
	/// PCM Passthrough message passed to the message callback.
	/// </summary>
	public class PassthroughMessageArgs
	{
	}
}
