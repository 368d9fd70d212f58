using System;
using FtdiCommunitcationsLib.Enums;
using FtdiCommunitcationsLib.DataClasses;

namespace FtdiCommunitcationsLib
{
    /// <summary>
    /// Data helpers of the inline speedometer protocol.
    ///
    /// Encoding: the protocol's encoding is a plain XOR of every byte with ENCODE_KEY (0xA5);
    /// Encode and Decode are the same operation.
    ///
    /// Checksum: a 32 bit sum of the bytes of the block, stored little endian in the block's
    /// last 4 bytes; those last 4 bytes (the checksum itself) are not summed, so the sum
    /// verifies once it is stored.
    ///
    /// Programming packet (before encoding), for a data block of N bytes (N = 1024):
    ///   bytes 0..3      flash address, u32 little endian
    ///   bytes 4..N+3    data
    ///   bytes N+4..N+7  checksum, u32 little endian = sum of bytes 0..N+3
    /// </summary>
    public static class InlineSpeedometer
    {
        private const byte ENCODE_KEY = 0xA5;

        #region Public Methods

        /// <summary>
        /// Encodes or decodes the data in place (XOR with ENCODE_KEY).
        /// </summary>
        public static bool EncodeDecodeData(ref byte[] data, EncDecMode mode)
        {
            if (data == null || (mode != EncDecMode.Encode && mode != EncDecMode.Decode))
            {
                return false;
            }

            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= ENCODE_KEY;
            }
            return true;
        }

        /// <summary>
        /// Sums every byte but the last 4 (where the checksum is stored).
        /// </summary>
        public static UInt32 GetCheckSum(ref byte[] data)
        {
            UInt32 sum = 0;

            for (int i = 0; i < data.Length - 4; i++)
            {
                sum += data[i];
            }
            return sum;
        }

        /// <summary>
        /// True when the last 4 bytes of the decoded master parm hold the checksum of the rest.
        /// </summary>
        public static bool VerifyCheksumForMasterParm(ref byte[] data)
        {
            if (data == null || data.Length != MasterParm.SizeOf)
            {
                return false;
            }

            return GetCheckSum(ref data) == BitConverter.ToUInt32(data, data.Length - 4);
        }

        /// <summary>
        /// Fills a MasterParm from its 448 raw bytes (the layout of ConvertMasterParamToRawData).
        /// </summary>
        public static bool CreateMasterParmStructFromRawData(ref byte[] data, ref MasterParm masterParmOut)
        {
            int offSet = 0;

            try
            {
                MasterParm mp = new MasterParm();

                mp.MagicNumber = BitConverter.ToUInt32(data, offSet);
                offSet += 4;
                Array.Copy(data, offSet, mp.Name, 0, mp.Name.Length);
                offSet += mp.Name.Length;
                mp.Flags = BitConverter.ToUInt32(data, offSet);
                offSet += 4;
                mp.CANSpeed.Speed = BitConverter.ToUInt32(data, offSet);
                offSet += 4;
                mp.CANSpeed.Bpr = BitConverter.ToUInt16(data, offSet);
                offSet += 2;
                mp.CANSpeed.Tseg1 = BitConverter.ToUInt16(data, offSet);
                offSet += 2;
                mp.CANSpeed.Tseg2 = BitConverter.ToUInt16(data, offSet);
                offSet += 2;
                mp.CANSpeed.Sjw = BitConverter.ToUInt16(data, offSet);
                offSet += 2;
                mp.AltCnt = BitConverter.ToUInt32(data, offSet);
                offSet += 4;
                for (int i = 0; i < mp.AltTab.Length; i++)
                {
                    mp.AltTab[i] = new MsgAlter();
                    mp.AltTab[i].Id = BitConverter.ToUInt32(data, offSet);
                    offSet += 4;
                    mp.AltTab[i].Start = BitConverter.ToUInt32(data, offSet);
                    offSet += 4;
                    mp.AltTab[i].Len = BitConverter.ToUInt32(data, offSet);
                    offSet += 4;
                    mp.AltTab[i].Mask = BitConverter.ToUInt32(data, offSet);
                    offSet += 4;
                    mp.AltTab[i].Flags = BitConverter.ToUInt32(data, offSet);
                    offSet += 4;
                    mp.AltTab[i].Scaler = BitConverter.ToUInt32(data, offSet);
                    offSet += 4;
                    for (int u = 0; u < mp.AltTab[i].util.Length; u++)
                    {
                        mp.AltTab[i].util[u] = BitConverter.ToUInt32(data, offSet);
                        offSet += 4;
                    }
                    mp.AltTab[i].ChecksumType = BitConverter.ToUInt32(data, offSet);
                    offSet += 4;
                    mp.AltTab[i].ChecksumMagicNumber = BitConverter.ToUInt32(data, offSet);
                    offSet += 4;
                }
                mp.Pad[0] = BitConverter.ToUInt32(data, offSet);
                offSet += 4;
                mp.Checksum = BitConverter.ToUInt32(data, offSet);
                offSet += 4;

                masterParmOut = mp;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the programming packet: address (u32 LE), data, checksum (u32 LE).
        /// </summary>
        public static bool BuildProgPacket(byte[] data, out byte[] packet, uint address)
        {
            packet = null;

            if (data == null || data.Length == 0)
            {
                return false;
            }

            packet = new byte[data.Length + 8];
            Array.Copy(BitConverter.GetBytes(address), 0, packet, 0, 4);
            Array.Copy(data, 0, packet, 4, data.Length);
            Array.Copy(BitConverter.GetBytes(GetCheckSum(ref packet)), 0, packet, packet.Length - 4, 4);
            return true;
        }

        public static bool BuildProgPacket(byte[] data, out byte[] packet, InlineSpeedoFlashAddresses address)
        {
            return BuildProgPacket(data, out packet, (uint)address);
        }

        /// <summary>
        /// Sets every byte of the array to value.
        /// </summary>
        public static void InitArray(ref byte[] data, byte value)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = value;
            }
        }

        #endregion
    }
}
