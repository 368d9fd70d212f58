/*
 * What a data write carries; NotSet is the zero default.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum InlineSpeedoDataWriteTypes
	{
        NotSet,
        MasterParm,
        Firmware,
        Core,
        Serialization
	}
}
