/*
 * Device kinds; UnkownDevice is 0, the default that ConnectedDeviceInfo also sets explicitly.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum PrirovikDeviceTypes
	{
		UnkownDevice,
		PP4,
		InterceptorApp,
		InterceptorMap,
		InlineSpeedoCalV1,
		InlineSpeedoCalV2,
        A1,
        ReactApp,
        Spectrum
	}
}
