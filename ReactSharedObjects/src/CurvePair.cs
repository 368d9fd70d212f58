using System;

namespace ReactSharedObjects
{
    /// <summary>
    /// CurvePair is a class that represents the react curve pair structure
    /// </summary>
    public class CurvePair
    {
        /// <summary>
        /// Total Size of this structure in bytes
        /// </summary>
        public const UInt32 SizeOf = 2;
        
        public SByte pedalDeflectionIn = 0;
        public SByte pedalDeflectionShifter = 0;
    }
}
