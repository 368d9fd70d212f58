using System;
using System.Security.Cryptography;
using System.Security;

namespace ReactSharedObjects
{
    /// <summary>
    /// CurveClass is a class that represents a CurveClass, which has a Crc and a ValidCurve struct
    /// </summary>
    public class CurveClass
    {
        /// <summary>
        /// Total Size of this structure in bytes
        /// </summary>
        public const UInt32 SizeOf = 112;

        public UInt16 Crc = 0;
        public Valid_Curve Curve = new Valid_Curve();     
    }
}
