/*
 * Direction for EncodeDecodeData, which rejects NotSet and applies the same XOR for Encode and
 * Decode.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum EncDecMode
	{
        NotSet,
        Encode,
        Decode
	}
}
