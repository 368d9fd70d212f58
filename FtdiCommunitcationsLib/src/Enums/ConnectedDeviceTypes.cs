/*
 * Values run from 0 to 4; Unknown is fixed at 7, so 5 and 6 have no name.
 */
namespace FtdiCommunitcationsLib.Enums
{
	public enum ConnectedDeviceTypes
	{
        NotSet,
        //I1
		MapBootLoader,
        AppBootloader,
		
        //I2
        MapApplication,
        AppApplication,
		
        Unknown = 7
	}
}
