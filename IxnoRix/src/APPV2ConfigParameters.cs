/*
 * Holds the device's conversion limits and fills them from a packed 34-byte record in a byte
 * buffer. The limits are the raw input and output value ranges, their voltage ranges, an output
 * delta and the signal voltage bounds.
 */
namespace IxnoRix
{
    public class APPV2ConfigParameters
    {
        /// <summary>
        /// Byte length of the packed record: five 16-bit values and six 32-bit floats, 5*2 + 6*4 =
        /// 34.
        /// </summary>
        public static readonly uint ConfigParametersStructureSize = 34;

        /// <summary>
        /// Declared as uint but filled from 16-bit reads, so after a load these hold 0..65535.
        /// </summary>
        public uint InputValueMax = 0;
        public uint InputValueMin = 0;

        public float InputVoltageMax = 0.0f;
        public float InputVoltageMin = 0.0f;

        public uint OutputValueMax = 0;
        public uint OutputValueMin = 0;

        public float OutputVoltageMax = 0.0f;
        public float OutputVoltageMin = 0.0f;

        public uint OutputDelta = 0;

        public float APPSignalVoltageMin = 0.0f;
        public float APPSignalVoltageMax = 0.0f;

        public APPV2ConfigParameters()
        {
        }

        /// <summary>
        /// Returns false and leaves every field unchanged when the buffer is null or fewer than 34
        /// bytes remain from offset. A 40-byte buffer, for example, accepts offsets up to 6.
        /// </summary>
        public bool SetParametersFromBuffer(byte[] inbuffer, int offset)
        {
            bool success = false;
            if(inbuffer != null && (inbuffer.Length - offset >= ConfigParametersStructureSize))
            {
                // Fields sit at fixed positions relative to offset, min before max in each pair:
                // 0, 2, 4, 8, 12, 14, 16, 20, 24, 26, 30.
                InputValueMin = MemoryHandler.GetUInt16FromBuffer(ref inbuffer, offset);
                InputValueMax = MemoryHandler.GetUInt16FromBuffer(ref inbuffer, offset + 2);

                InputVoltageMin = MemoryHandler.GetFloat32FromBuffer(ref inbuffer, offset + 4);
                InputVoltageMax = MemoryHandler.GetFloat32FromBuffer(ref inbuffer, offset + 8);

                OutputValueMin = MemoryHandler.GetUInt16FromBuffer(ref inbuffer, offset + 12);
                OutputValueMax = MemoryHandler.GetUInt16FromBuffer(ref inbuffer, offset + 14);

                OutputVoltageMin = MemoryHandler.GetFloat32FromBuffer(ref inbuffer, offset + 16);
                OutputVoltageMax = MemoryHandler.GetFloat32FromBuffer(ref inbuffer, offset + 20);

                // Only 16 bits wide, so the two signal voltage floats after it start at 26 and 30.
                OutputDelta = MemoryHandler.GetUInt16FromBuffer(ref inbuffer, offset + 24);

                APPSignalVoltageMin = MemoryHandler.GetFloat32FromBuffer(ref inbuffer, offset + 26);
                APPSignalVoltageMax = MemoryHandler.GetFloat32FromBuffer(ref inbuffer, offset + 30);

                success = true;
            }
            return success;
        }

    }
}
