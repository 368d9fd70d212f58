using System;


namespace FtdiCommunitcationsLib.DataClasses
{
	public class MsgAlter
	{

        // This class is used by the MasterParm Class
		public const uint SizeOf = 48;	// Used for Interceptor and Master Parm

        public System.UInt32 Id = 0;
        public System.UInt32 Start = 0;
        public System.UInt32 Len = 0;
        public System.UInt32 Mask = 0;
        public System.UInt32 Flags = 0;
        public System.UInt32 Scaler = 0;
        public System.UInt32[] util = new System.UInt32[4];
        public System.UInt32 ChecksumType = 0;
        public System.UInt32 ChecksumMagicNumber = 0;
    }
}
