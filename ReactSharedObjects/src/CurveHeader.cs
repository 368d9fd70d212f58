using System;

namespace ReactSharedObjects
{
    /// <summary>
    /// CurveHeader is a class that represnts the curve header ref struct used by the react software
    /// </summary>
    public class CurveHeader
    {
        /// <summary>
        /// Total Size of this structure in bytes
        /// </summary>
        public const UInt32 SizeOf = 40;
        public const UInt32 Max_Name_Size = 16;
        public const UInt32 Futuer_Use_Size = 12;

        public Byte[] Name = new Byte[Max_Name_Size];
        public float GainPotScaler = 0.0f;
        public Byte CurveDataPointCount = 0;   // CurveDataPointCount = number of CurvePairs
        public Byte validFlag = 0;
        public UInt16 PostFilterWidth = 0;
        public float DampFactor = 0.0f;
        public Byte[] futureUse = new Byte[Futuer_Use_Size];
    }
}
