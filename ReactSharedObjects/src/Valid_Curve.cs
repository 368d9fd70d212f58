using System;

namespace ReactSharedObjects
{
    /// <summary>
    /// Valid_Curve is a class that represents a valid curve, which has a curve header struct and a array
    /// of curve pair structs
    /// </summary>
    public class Valid_Curve
    {
        /// <summary>
        /// Total Size of this structure in bytes
        /// </summary>
        public const UInt32 SizeOf = 110;
        public const UInt32 Max_Curve_Samples = 35;

        public CurveHeader Header = new CurveHeader();
        public CurvePair[] CurvePairs = new CurvePair[Max_Curve_Samples];
    }
}
