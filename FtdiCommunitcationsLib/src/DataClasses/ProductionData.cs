/*
 * Converts a device's production record between a 32-char raw form and separate fields.
 * ParseRawData slices RawDataChars into firmware version, bootloader version, tune id, serial
 * number and part number (6, 6, 6, 8 and 6 chars). GenerateRawDataForWrite lays the same fields
 * out in a 35-byte write packet with a 16-bit checksum and the write command. The three version
 * fields have no setters, so a packet can only be built after a successful parse has filled them;
 * serial and part number can be changed in between. The display properties drop leading zeros.
 */
using System;

namespace FtdiCommunitcationsLib.DataClasses
{
	public class ProductionData
	{
        /// <summary>
        /// These lengths match the 8-char serial number field and the 6-char part number field.
        /// </summary>
        public string Default_Serial_Number = "????????";
        public string Default_Part_Number = "??????";



        /// <summary>
        /// Input to ParseRawData; it must be exactly 32 chars to parse.
        /// </summary>
        private char[] mRawDataChars = new char[0];

        private string mFirmwareVersion = "";
        private string mTuneId = "";
        private string mSerialNumber = "";    //8 characters
        
        private ulong mSerialNumberLong = 0;

        private string mPartNumber = "";    //6 characters
        private string mBootloaderVersion = "";
        private bool mParseSuccess = false;

        private Enums.ReadProductionDataReturnCodes mReturnCode = Enums.ReadProductionDataReturnCodes.NotSet;

        /// <summary>
        /// Output of GenerateRawDataForWrite; it stays empty until that method runs.
        /// </summary>
        private byte[] mRawDataBytes = new byte[0];

        /// <summary>
        /// ResetDataMembers does not touch this, so it survives a new parse.
        /// </summary>
        public Enums.ConnectedDeviceTypes ConnectedDeviceType = Enums.ConnectedDeviceTypes.NotSet;



        public byte[] RawDataBytes
        {
            get { return (mRawDataBytes); }
        }
        public Enums.ReadProductionDataReturnCodes ReturnCode
        {
            get { return (mReturnCode); }
            set { mReturnCode = value; }
        }
        /// <summary>
        /// True only after ParseRawData received 32 chars and sliced them; every reset clears it.
        /// </summary>
        public bool ParseSuceess
        {
            get { return (mParseSuccess); }
        }
        public string BootloaderVersion
        {
            get { return (mBootloaderVersion); }
        }
        public string PartNumber
        {
            get { return (mPartNumber); }
            set { mPartNumber = value; }
        }
        public ulong SerialNumberLong
        {
            get { return (mSerialNumberLong); }
        }
        public string SerialNumber
        {
            get { return (mSerialNumber); }
            set { mSerialNumber = value; }
        }
        public string SerialNumberForDisplay
        {
            get
            {
                string LocalSerialNumber = "";

                // Zeros are skipped only until the first other char is kept, so "00012030" shows
                // as "12030" and an all-zero serial shows as empty text.
                for (int i = 0; i < mSerialNumber.Length; i++)
                {
                    if ((mSerialNumber[i] == '0') && (LocalSerialNumber == ""))
                    {
                    }
                    else
                    {
                        LocalSerialNumber += mSerialNumber[i].ToString();
                    }
                }

                return (LocalSerialNumber);
            }
        }
        public string PartNumberForDisplay
        {
            get
            {
                string LocalPartNumber = "";

                // Same leading-zero stripping as SerialNumberForDisplay, applied to the part
                // number, so "000042" shows as "42".
                for (int i = 0; i < mPartNumber.Length; i++)
                {
                    if ((mPartNumber[i] == '0') && (LocalPartNumber == ""))
                    {
                    }
                    else
                    {
                        LocalPartNumber += mPartNumber[i].ToString();
                    }
                }

                return (LocalPartNumber);
            }
        }
        public string TuneId
        {
            get { return (mTuneId); }
        }
        public string FirmwareVersion
        {
            get { return (mFirmwareVersion); }
        }
        public char[] RawDataChars
        {
            get
            {
                return (mRawDataChars);
            }
            set
            {
                mRawDataChars = value;
            }
        }


        /// <summary>
        /// Clears the parsed fields and the return code but leaves the raw arrays and
        /// ConnectedDeviceType alone.
        /// </summary>
        private void ResetDataMembers()
        {
            mFirmwareVersion = "";
            mTuneId = "";
            mSerialNumber = "";
            mPartNumber = "";
            mBootloaderVersion = "";

            mSerialNumberLong = 0;

            mParseSuccess = false;
            mReturnCode = Enums.ReadProductionDataReturnCodes.NotSet;
        }


        /// <summary>
        /// Returns false when a field is null or too short to index (each version field needs 6
        /// chars); the catch swallows the exception, and RawDataBytes keeps the new, partly filled
        /// array.
        /// </summary>
        public bool GenerateRawDataForWrite()
        {
            int ArrayIndex = 0;
            int LoopIndex = 0;
            ushort Checksum = 0;

            try
            {
				//The packet size is 32 characters + 2 checksum bytes + 1 command byte = 35 bytes
                mRawDataBytes = new byte[35];

                //Set the command
                mRawDataBytes[34] = (byte)Enums.InterceptorCommands.WriteProductionData;

                //Firmware Version (6)
                for (LoopIndex = 0; LoopIndex < 6; LoopIndex++, ArrayIndex++)
                {
                    // Bytes 0 to 5; each char is cast to byte, keeping only its low 8 bits, and
                    // added to the running sum.
                    mRawDataBytes[ArrayIndex] = (byte)mFirmwareVersion[LoopIndex];
                    Checksum += mRawDataBytes[ArrayIndex];
                }

                //Bootloader Version (6)
                for (LoopIndex = 0; LoopIndex < 6; LoopIndex++, ArrayIndex++)
                {
                    // Bytes 6 to 11, the bootloader version, also summed.
                    mRawDataBytes[ArrayIndex] = (byte)mBootloaderVersion[LoopIndex];
                    Checksum += mRawDataBytes[ArrayIndex];
                }

                //Tune ID (6)
                for (LoopIndex = 0; LoopIndex < 6; LoopIndex++, ArrayIndex++)
                {
                    // Bytes 12 to 17; the checksum covers all 32 data bytes but not the command
                    // byte at index 34.
                    mRawDataBytes[ArrayIndex] = (byte)mTuneId[LoopIndex];
                    Checksum += mRawDataBytes[ArrayIndex];
                }

                //Serial Number (8)
                if (mSerialNumber.Length != 8)
                {
                    if (mSerialNumber.Length > 8)
                    {
                        // The normalized value is written back to the field, so SerialNumber
                        // returns the 8-char form afterwards; longer input keeps its first 8
                        // chars.
                        mSerialNumber = mSerialNumber.Substring(0, 8);
                    }
                    else
                    {
                        // Short input is padded on the left with '0', so "1234" becomes
                        // "00001234".
                        mSerialNumber = mSerialNumber.PadLeft(8, '0');
                    }
                }


                for (LoopIndex = 0; LoopIndex < 8; LoopIndex++, ArrayIndex++)
                {
                    // Bytes 18 to 25, the serial number.
                    mRawDataBytes[ArrayIndex] = (byte)mSerialNumber[LoopIndex];
                    Checksum += mRawDataBytes[ArrayIndex];
                }

                //Part Number (6)
                if (mPartNumber.Length != 6)
                {
                    if (mPartNumber.Length > 6)
                    {
                        // Same rule as the serial number but for 6 chars: "12345678" becomes
                        // "123456" and "42" becomes "000042".
                        mPartNumber = mPartNumber.Substring(0, 6);
                    }
                    else
                    {
                        mPartNumber = mPartNumber.PadLeft(6, '0');
                    }
                }

                for (LoopIndex = 0; LoopIndex < 6; LoopIndex++, ArrayIndex++)
                {
                    // Bytes 26 to 31, the part number.
                    mRawDataBytes[ArrayIndex] = (byte)mPartNumber[LoopIndex];
                    Checksum += mRawDataBytes[ArrayIndex];
                }

                //add checksum
                mRawDataBytes[ArrayIndex] = (byte)(Checksum & 0x00FF);
                // The low byte of the checksum goes at index 32 and the high byte at 33; 32 bytes
                // of at most 255 each sum to at most 8160, so the ushort never wraps.
                mRawDataBytes[ArrayIndex + 1] = (byte)((Checksum >> 8) & 0x00FF);

                return (true);
            }
            catch
            {
                return (false);
            }
        }

        
        /// <summary>
        /// ResetDataMembers runs first, so a wrong length or null input leaves every field empty
        /// and ParseSuceess false; ReturnCode is not set here.
        /// </summary>
        public bool ParseRawData()
        {
            int ArrayIndex = 0;
            int LoopIndex = 0;

            try
            {
                //Clear out old data that may have been there
                ResetDataMembers();

                if (mRawDataChars.Length != 32)
                {
                    return (false);
                }

                //firmware version (6)
                for (ArrayIndex = 0; ArrayIndex < 6; ArrayIndex++, LoopIndex++)
                {
                    // ArrayIndex counts chars within one field, while LoopIndex walks the raw
                    // array and carries over from field to field.
                    mFirmwareVersion += mRawDataChars[LoopIndex].ToString();
                }

                //bootloader version (6)
                for (ArrayIndex = 0; ArrayIndex < 6; ArrayIndex++, LoopIndex++)
                {
                    // Chars 6 to 11 hold the bootloader version.
                    mBootloaderVersion += mRawDataChars[LoopIndex].ToString();
                }

                //tuneID (6)
                for (ArrayIndex = 0; ArrayIndex < 6; ArrayIndex++, LoopIndex++)
                {
                    // Chars 12 to 17 hold the tune id.
                    mTuneId += mRawDataChars[LoopIndex].ToString();
                }

                //serial number (8)
                for (ArrayIndex = 0; ArrayIndex < 8; ArrayIndex++, LoopIndex++)
                {
                    // Chars 18 to 25 hold the serial number.
                    mSerialNumber += mRawDataChars[LoopIndex].ToString();
                }

                //part number (6)
                for (ArrayIndex = 0; ArrayIndex < 6; ArrayIndex++, LoopIndex++)
                {
                    // Chars 26 to 31 hold the part number, which is the same layout
                    // GenerateRawDataForWrite writes.
                    mPartNumber += mRawDataChars[LoopIndex].ToString();
                }


                mParseSuccess = true;

                return (true);
            }
            catch
            {
                return (false);
            }
        }
	}
}
