using System;

namespace ReactSharedObjects
{
    public class SignalLimits
    {
        /// <summary>
        /// SizeOf  is the total Size of this structure in bytes
        /// </summary>
        public const UInt32 SizeOf = 16;

        public UInt16 SlCRC = 0;
        public UInt16 FutureUse = 0;
        public UInt16 ADinMin = 0;
        public UInt16 ADinMax = 0;
        public float InMin = 0.0f;
        public float InMax = 0.0f;
    }
}
