/*
 * Holds a fixed 448-byte parameter block and turns it into a byte array field by field, using
 * BitConverter's host byte order. The constructor fills every alteration-table slot, so
 * serialization can read each entry without null checks. Both public properties call the same
 * private builder. One returns the fields as they are stored. The other replaces the last four
 * bytes with the value returned by InlineSpeedometer.GetCheckSum for the built buffer.
 */
using System;

namespace FtdiCommunitcationsLib.DataClasses
{
	public class MasterParm
	{
		public const uint SizeOf = 448;	//4 + 32 + 4 + 12 + 4 + (48 * 8) + 4 + 4
										//MagicNumber + Name + Flags + CANSpeed + AltCnt + AltTab + Pad + Checksum

		public const uint Max_Name_Size = 32;
		public const uint Max_AltTab_Size = 8;

		public UInt32 MagicNumber = 0;
		/// <summary>
		/// Serialization copies Name.Length bytes, so this array must stay 32 bytes long for the
		/// layout to fill exactly SizeOf.
		/// </summary>
		public byte[] Name = new byte[Max_Name_Size];
		public UInt32 Flags = 0;
		public CanSpeed CANSpeed = new CanSpeed();
		public UInt32 AltCnt = 0;
		/// <summary>
		/// All eight slots are written whatever AltCnt holds, so the table always takes 8 × 48 =
		/// 384 bytes of the block.
		/// </summary>
		public MsgAlter[] AltTab = new MsgAlter[Max_AltTab_Size];
		public UInt32[] Pad = new UInt32[1];
		public UInt32 Checksum = 0;

		public MasterParm()
		{
			// Every slot gets an object here because the builder reads all fields of every entry.
			for (int i = 0; i < AltTab.Length; i++)
				AltTab[i] = new MsgAlter();
		}


        public byte[] ToRawByteArray
        {
            get { return ConvertToByteArray(false); }
        }
        public byte[] ToByteArrayWithChecksum
        {
            get { return ConvertToByteArray(true); }
        }


        /// <summary>
        /// Writes fields in declaration order at a running offset. With the default array sizes the
        /// offset ends at exactly 448, matching SizeOf.
        /// </summary>
        private byte[] ConvertToByteArray(bool ApplyChecksum)
        {
            byte[] LocalByteAr = new byte[SizeOf];

            int index = 0;



            //Copy each data member into the byte array at the correct location

            //Master Parm Header
            Array.Copy(BitConverter.GetBytes(MagicNumber), 0, LocalByteAr, index, 4);
            index += 4;

            Array.Copy(Name, 0, LocalByteAr, index, Name.Length);
            index += Name.Length;

            Array.Copy(BitConverter.GetBytes(Flags), 0, LocalByteAr, index, 4);
            index += 4;

            //CAN Speed Structure
            Array.Copy(BitConverter.GetBytes(CANSpeed.Speed), 0, LocalByteAr, index, 4);
            index += 4;

            // Only the first two bytes of BitConverter's output are copied for each of these four
            // fields. With the 4-byte Speed this gives the 12-byte speed block, which ends at
            // offset 56.
            Array.Copy(BitConverter.GetBytes(CANSpeed.Bpr), 0, LocalByteAr, index, 2);
            index += 2;

            Array.Copy(BitConverter.GetBytes(CANSpeed.Tseg1), 0, LocalByteAr, index, 2);
            index += 2;

            Array.Copy(BitConverter.GetBytes(CANSpeed.Tseg2), 0, LocalByteAr, index, 2);
            index += 2;

            Array.Copy(BitConverter.GetBytes(CANSpeed.Sjw), 0, LocalByteAr, index, 2);
            index += 2;


            //Alt Count and Alt Table
            Array.Copy(BitConverter.GetBytes(AltCnt), 0, LocalByteAr, index, 4);
            index += 4;

            for (int i = 0; i < AltTab.Length; i++)
            {
                // Each entry takes twelve 4-byte words (48 bytes), and util must have at least
                // four elements. Entry i starts at offset 56 + 48*i, so entry 7 starts at 392 and
                // the table ends at 440.
                Array.Copy(BitConverter.GetBytes(AltTab[i].Id), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].Start), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].Len), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].Mask), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].Flags), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].Scaler), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].util[0]), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].util[1]), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].util[2]), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].util[3]), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].ChecksumType), 0, LocalByteAr, index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(AltTab[i].ChecksumMagicNumber), 0, LocalByteAr, index, 4);
                index += 4;
            }

            // Pad occupies offsets 440 to 443.
            Array.Copy(BitConverter.GetBytes(Pad[0]), 0, LocalByteAr, index, 4);
            index += 4;

            // The stored Checksum lands at offset 444, the final four bytes of the block.
            Array.Copy(BitConverter.GetBytes(Checksum), 0, LocalByteAr, index, 4);
            index += 4;




            //calculate check sum and replace the last four bytes of the array with the checksum

            if (ApplyChecksum)
            {
                // The whole buffer is passed to GetCheckSum while its last four bytes still hold
                // the stored Checksum field. The returned value then overwrites offset 444.
                UInt32 CalculatedChecksum = InlineSpeedometer.GetCheckSum(ref LocalByteAr);
                byte[] LocalChecksumAr = new byte[4];

                LocalChecksumAr = BitConverter.GetBytes(CalculatedChecksum);


                Array.Copy(LocalChecksumAr, 0, LocalByteAr, LocalByteAr.Length - 4, 4);
            }



            return (LocalByteAr);
        }

	}

}
