using System;

namespace ReactSharedObjects
{
    public class DeviceConfig
    {
        /// <summary>
        /// SizeOf  is the total Size of this structure in bytes
        /// </summary>
        public const UInt32 SizeOf = 12;

        public UInt16 mapMode = 0;
        public UInt16[] mapGain = new UInt16[5];    //NUM_PLATFORMS    
    }
}
