using System;

namespace ReactSharedObjects
{
    /// <summary>
    /// CurveClassMaster is a class that represents the curve class master structure
    /// </summary>
    public class CurveClassMaster
    {
        /// <summary>
        /// SizeOf  is the total Size of this structure in bytes
        /// </summary>
        public const UInt32 SizeOf = 592;   //CurveClass[REACT_NUM_CURVE_CLASSES]
        public const UInt32 Max_Curve_Classes = 5;
        public const UInt32 Max_Name_Size = 16;
        public const UInt32 Future_Use_Size = 14;


        public Byte[] Name = new Byte[Max_Name_Size];       
        public UInt16 CurveType = 0;     
        public Byte[] futureUse = new Byte[Future_Use_Size];
        public CurveClass[] Curves = new CurveClass[Max_Curve_Classes];
       
    }
}
