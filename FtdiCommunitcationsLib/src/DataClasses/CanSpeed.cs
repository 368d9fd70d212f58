/*
 * Holds one CAN speed setting whose fields add up to SizeOf: 4 + 2 + 2 + 2 + 2 = 12 bytes.
 */
using System;


namespace FtdiCommunitcationsLib.DataClasses
{
	public class CanSpeed
	{
        public const uint SizeOf = 12;	// Used for Interceptor and Master Parm

        public uint Speed = 0;
        public UInt16 Bpr = 0;
        public UInt16 Tseg1 = 0;
        public UInt16 Tseg2 = 0;
        public UInt16 Sjw = 0;
    }
}
