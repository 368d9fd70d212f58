using System;

namespace FtdiCommunitcationsLib
{
    /// <summary>
    /// Helpers for the React module's data.
    /// </summary>
    public static class React
    {
        #region Public Methods

        /// <summary>
        /// CRC-16/ARC: polynomial 0x8005 reflected (0xA001), initial value 0, no final XOR.
        /// The check value of the ASCII string "123456789" is 0xBB3D.
        /// </summary>
        public static ushort CalculateCRC16(ref byte[] data, int offset, int length)
        {
            ushort crc = 0;

            for (int i = offset; i < offset + length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x0001) != 0)
                    {
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    }
                    else
                    {
                        crc = (ushort)(crc >> 1);
                    }
                }
            }
            return crc;
        }

        #endregion
    }
}
