/*
 * Flash addresses, backed by uint so each casts straight to the uint address that BuildProgPacket
 * takes.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum InlineSpeedoFlashAddresses : uint
	{
		NotSet = 0x00000000,
        PartSerial = 0x00002000,
		MasterParm = 0x00001000,
		Application = 0x00010000
	}
}
