using System;

namespace ReactSharedObjects
{
    /// <summary>
    /// ParametersDatabase is a class that represents the paramiters database structure, all of these values are
    /// reported from the react serial commands
    /// </summary>
    public class ParametersDatabase
    {

        ///////////////////////////////////////////////////////////////////////////////////
        // constant sections removed - see the react parameters db header for clarity 
        ///////////////////////////////////////////////////////////////////////////////////

        public const UInt32 CURVE_CLASS_ORIGIN = 128; 
        public const UInt32 FutureUseSize = 92;
	    public const UInt32 SizeOf = 720;

        public UInt32 DbVersion = 0;
        public UInt32 InitFlag = 0;
        public DeviceConfig deviceConfig = new DeviceConfig();
        public SignalLimits SignalLimits = new SignalLimits(); 
        public Byte[] FutureUse = new Byte[FutureUseSize];
        public CurveClassMaster CurveMaster = new CurveClassMaster();
    }

    /// <summary>
    /// ImageMembersStartAddresses is a class that stores the parameter database 
    /// </summary>
    public class ImageMembersStartAddresses
    {
        private const UInt32 offset = 0;
        public const UInt32 DbVersion = 0 + offset;
        public const UInt32 InitFlag = 4 + offset;

        public const UInt32 DeviceConfig_MapMode = 8 + offset;
        public const UInt32 DeviceConfig_MapGain0 = 10 + offset;
        public const UInt32 DeviceConfig_MapGain1 = 12 + offset;
        public const UInt32 DeviceConfig_MapGain2 = 14 + offset;
        public const UInt32 DeviceConfig_MapGain3 = 16 + offset;
        public const UInt32 DeviceConfig_MapGain4 = 18 + offset;

        public const UInt32 SignalLimits_SlCrc = 20 + offset;
        public const UInt32 SignalLimits_FutureUse = 22 + offset;
        public const UInt32 SignalLimits_AdMin = 24 + offset;
        public const UInt32 SignalLimits_AdMax = 26 + offset;
        public const UInt32 SignalLimits_InMin = 28 + offset;
        public const UInt32 SignalLimits_InMax = 32 + offset;

        public const UInt32 FutureUse = 36 + offset;

        public const UInt32 CurveClassMaster = 128 + offset; 
    }
}
