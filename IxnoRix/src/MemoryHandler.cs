using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Permissions;

namespace IxnoRix
{
    /// <summary>
    /// This class implements memory handling functionality used by HardwareTriage
    /// </summary>
    public class MemoryHandler
    {
        public static byte[] NullByteArray = null;

        /// <summary>
        /// This method calculates an 8-bit checksum for a section of a buffer.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static uint CalculateArrayChecksum(ref byte[] inbuffer, int offset, int size)
        {
            uint checksum = 0;
            int endoffset = offset + size;
            int i;

            if (endoffset > inbuffer.Length)
                endoffset = inbuffer.Length;
            for (i = offset; i < endoffset; i++)
            {
                checksum += inbuffer[i];
            }

            return checksum;
        }



        /// <summary>
        /// This method calculates a CRC32 checksum over a sub-section of the data array.
        /// </summary>
        /// <param name="inbuffer">The array containing section to have its CRC checksum calculated.</param>
        /// <param name="offset">The offset into the input buffer of where to start the calculation.</param>
        /// <param name="size">The number of bytes to calculate the CRC over.</param>
        /// <param name="crcarray">A pre-built CRC array, calculated using the standard CRC32 polynomial.</param>
        /// <returns></returns>
        public static uint CalculateArrayCRC(byte[] inbuffer, int offset, int size, uint[] crcarray)
        {
            uint crc = 0xFFFFFFFF;
            int endoffset = (offset + size);

            if (inbuffer != null && offset >= 0 && size > 0 && crcarray != null && crcarray.Length == (64 * 4))
            {
                if (((offset + size) <= inbuffer.Length))
                {
                    while (offset < endoffset)
                    {
                        uint index = crcarray[(int)(crc ^ (inbuffer[offset])) & 0xff];
                        crc = ((crc >> 8) & 0xFFFFFF) ^ index;
                        offset++;
                    }

                    crc ^= 0xFFFFFFFF;
                }
            }
            return crc;
        }



        /// <summary>
        /// This method takes a buffer and checks to see if all the bytes within the buffer are set to the specified passed in 
        /// value. If so then TRUE is returned, otherwise FALSE is returned.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="fillvalue"></param>
        /// <returns></returns>
        public static bool CheckArray(ref byte[] buffer, int offset, int length, byte fillvalue)
        {
            bool retval = false;
            if (buffer != null && (length + offset) <= buffer.Length)
            {
                while (length > 0 && buffer[offset] == fillvalue) {
                    offset++;
                    length--;
                }
                if (length == 0) {
                    retval = true;
                }
            }
            return retval;
        }



        /// <summary>
        /// This method compares the two passed in arrays and returns TRUE if the contents of the arrays
        /// are the same over the specified ranges, else returns FALSE.
        /// </summary>
        /// <param name="srcarray"></param>
        /// <param name="srcoffset"></param>
        /// <param name="cmparray"></param>
        /// <param name="cmpoffset"></param>
        /// <param name="cmpsize"></param>
        /// <returns></returns>
        public static bool CompareArrays(ref byte[] srcarray, int srcoffset, ref byte[] cmparray, int cmpoffset, int cmpsize)
        {
            bool retval = true;
            int srcindex;
            int cmpindex;

            if (srcarray == null || cmparray == null || cmpsize == 0 || (cmpsize == -1 && ((srcarray.Length - srcoffset) != (cmparray.Length - cmpoffset))))
            {
                retval = false;
            }
            else if (cmpsize > 0 && ((srcarray.Length < (srcoffset + cmpsize)) || (cmparray.Length < (cmpoffset + cmpsize))))
            {
                retval = false;
            }
            else
            {
                srcindex = srcoffset;
                cmpindex = cmpoffset;

                while (retval == true && cmpsize != 0 && srcindex < srcarray.Length && cmpindex < cmparray.Length)
                {
                    if (srcarray[srcindex] != cmparray[cmpindex])
                    {
                        retval = false;
                    }
                    else
                    {
                        srcindex++;
                        cmpindex++;
                        cmpsize--;
                    }
                }
            }

            return (retval);
        }



        /// <summary>
        /// This method converts an ASCII buffer to a string.
        /// </summary>
        /// <param name="bytearray"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string ConvertByteArrayToDisplayableASCII(byte[] bytearray, int offset, int length)
        {
            string retstring = null;
            int index;

            if (bytearray != null && offset >= 0)
            {
                if (length < 0 || length > (bytearray.Length - offset))
                {
                    length = bytearray.Length - offset;
                }
                byte[] tempbuffer = new byte[length];
                for (index = 0; index < length; index++)
                {
                    tempbuffer[index] = bytearray[offset];
                    if (tempbuffer[index] < 0x20 || tempbuffer[index] > 0x7E)
                        tempbuffer[index] = 0x20;
                    offset++;
                }
                retstring = System.Text.Encoding.ASCII.GetString(tempbuffer, 0, length);
            }
            return (retstring);
        }



        /// <summary>
        /// This method converts a byte array to a string of hex 2 digit values separated by blank spaces.
        /// </summary>
        /// <param name="bytearray"></param>
        /// <returns></returns>
        public static string ConvertByteArrayToString(byte[] bytearray)
        {
            string retstring = null;

            if (bytearray != null)
            {
                retstring = "";
                if (bytearray.Length > 0)
                {
                    foreach (byte value in bytearray)
                    {
                        if (retstring.Length > 0)
                            retstring += " ";
                        retstring += value.ToString("X2");
                    }
                }
            }
            return retstring;
        }



        /// <summary>
        /// This method converts a byte array to a string of hex 2 digit values separated by blank spaces.
        /// </summary>
        /// <param name="bytearray"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string ConvertByteArrayToString(byte[] bytearray, int offset, int length)
        {
            string retstring = null;

            if (bytearray != null && offset >= 0)
            {
                retstring = "";
                if (length < 0 || length > (bytearray.Length - offset))
                {
                    length = bytearray.Length - offset;
                }
                if ((bytearray.Length - offset) > 0)
                {
                    while (length > 0)
                    {
                        if (retstring.Length > 0)
                            retstring += " ";
                        retstring += bytearray[offset].ToString("X2");
                        offset++;
                        length--;
                    }
                }
            }
            return retstring;
        }



        /// <summary>
        /// This method converts a byte array to an array of strings.
        /// </summary>
        /// <param name="bytearray"></param>
        /// <returns></returns>
        public static string[] ConvertByteArrayToStringVals(byte[] bytearray)
        {
            string[] retstrvals = null;
            int index;

            if (bytearray != null && bytearray.Length != 0)
            {
                retstrvals = new string[bytearray.Length];
                index = 0;
                foreach (byte value in bytearray)
                {
                    retstrvals[index] = value.ToString("X2");
                    index++;
                }
            }
            return retstrvals;
        }



        /// <summary>
        /// This method converts a byte array to a UInt16 array.
        /// </summary>
        /// <param name="bytearray"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="ushortarray"></param>
        /// <returns></returns>
        public static bool ConvertByteArrayToUInt16Array(byte[] bytearray, int offset, int length, ref UInt16[] ushortarray)
        {
            bool retval = false;
            int index;
            int endoffset;

            if (bytearray != null && offset >= 0)
            {
                if (length < 0 || length > (bytearray.Length - offset))
                {
                    length = bytearray.Length - offset;
                }
                if (((length & 0x01) == 0) && length > 0)
                {
                    ushortarray = new ushort[length / 2];
                    endoffset = offset + length;
                    retval = true;
                    index = 0;
                    while (offset < endoffset)
                    {
                        ushortarray[index] = (ushort)(bytearray[offset] + (bytearray[offset + 1] * 256));
                        index++;
                        offset += 2;
                    }
                }
            }
            return retval;
        }



        /// <summary>
        /// This method converts a byte array to a UInt16 array in Big-Endian format.
        /// </summary>
        /// <param name="bytearray"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="ushortarray"></param>
        /// <returns></returns>
        public static bool ConvertByteArrayToUInt16ArrayBE(byte[] bytearray, int offset, int length, ref UInt16[] ushortarray)
        {
            bool retval = false;
            int index;
            int endoffset;

            if (bytearray != null && offset >= 0)
            {
                if (length < 0 || length > (bytearray.Length - offset))
                {
                    length = bytearray.Length - offset;
                }
                if (((length & 0x01) == 0) && length > 0)
                {
                    ushortarray = new ushort[length / 2];
                    endoffset = offset + length;
                    retval = true;
                    index = 0;
                    while (offset < endoffset)
                    {
                        ushortarray[index] = (ushort)(bytearray[offset + 1] + (bytearray[offset] * 256));
                        index++;
                        offset += 2;
                    }
                }
            }
            return retval;
        }



        /// <summary>
        /// This method converts a byte array to a UInt32 array.
        /// </summary>
        /// <param name="bytearray"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="uintarray"></param>
        /// <returns></returns>
        public static bool ConvertByteArrayToUInt32Array(byte[] bytearray, int offset, int length, ref UInt32[] uintarray)
        {
            bool retval = false;
            int index;
            int endoffset;

            if (bytearray != null && offset >= 0)
            {
                if (length < 0 || length > (bytearray.Length - offset))
                {
                    length = bytearray.Length - offset;
                }
                if (((length & 0x03) == 0) && length > 0)
                {
                    uintarray = new UInt32[length / 4];
                    endoffset = offset + length;
                    retval = true;
                    index = 0;
                    while (offset < endoffset)
                    {
                        uintarray[index] = (uint)(bytearray[offset] + (bytearray[offset + 1] * 256) + (bytearray[offset + 2] * 65536) + (bytearray[offset + 3] * 16777216));
                        index++;
                        offset += 4;
                    }
                }
            }
            return retval;
        }



        /// <summary>
        /// This method converts a byte array to a UInt32 array in Big-Endian format.
        /// </summary>
        /// <param name="bytearray"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="uintarray"></param>
        /// <returns></returns>
        public static bool ConvertByteArrayToUInt32ArrayBE(byte[] bytearray, int offset, int length, ref UInt32[] uintarray)
        {
            bool retval = false;
            int index;
            int endoffset;

            if (bytearray != null && offset >= 0)
            {
                if (length < 0 || length > (bytearray.Length - offset))
                {
                    length = bytearray.Length - offset;
                }
                if (((length & 0x03) == 0) && length > 0)
                {
                    uintarray = new uint[length / 4];
                    endoffset = offset + length;
                    retval = true;
                    index = 0;
                    while (offset < endoffset)
                    {
                        uintarray[index] = (uint)(bytearray[offset + 3] + (bytearray[offset + 2] * 256) + (bytearray[offset + 1] * 65536) + (bytearray[offset] * 16777216));
                        index++;
                        offset += 4;
                    }
                }
            }
            return retval;
        }



        /// <summary>
        /// This method converts an array of hex 2 digit value strings to a byte array.
        /// </summary>
        /// <param name="strvals"></param>
        /// <returns></returns>
        public static byte[] ConvertStringValsToByteArray(string[] strvals)
        {
            byte[] bytearray = null;
            int index;

            if (strvals != null && strvals.Length != 0)
            {
                bytearray = new byte[strvals.Length];
                index = 0;
                foreach (string value in strvals)
                {
                    try
                    {
                        bytearray[index] = System.Convert.ToByte(value, 16);
                        index++;
                    }
                    catch (FormatException)
                    {
                        bytearray = null;
                        break;
                    }
                }
            }
            return bytearray;
        }



        /// <summary>
        /// This method copies the passed in array to the passed in buffer. The buffer is assumed to be big enough to hold
        /// the complete contents of the array.
        /// </summary>
        /// <param name="srcarray"></param>
        /// <param name="offset"></param>
        /// <param name="destbuffer"></param>
        /// <param name="copysize"></param>
        /// <returns></returns>
        public unsafe static bool CopyArrayToBuffer(ref byte[] srcarray, int offset, byte* destbuffer, int copysize)
        {
            bool retval = false;
            int index;

            if (((IntPtr)destbuffer != IntPtr.Zero) && (srcarray.Length >= (offset + copysize)))
            {
                for (index = 0; index < copysize; index++)
                {
                    destbuffer[index] = srcarray[index + offset];
                }
                retval = true;
            }

            return retval;
        }


        /// <summary>
        /// This method copies the contents of a buffer to a section of a passed in array. The array is assumed to be large enough
        /// to hold the complete contents of the buffer.
        /// </summary>
        /// <param name="srcbuffer"></param>
        /// <param name="destarray"></param>
        /// <param name="offset"></param>
        /// <param name="copysize"></param>
        /// <returns></returns>
        public unsafe static bool CopyBufferToArray(byte* srcbuffer, ref byte[] destarray, int offset, int copysize)
        {
            bool retval = false;
            int index;

            if (((IntPtr)srcbuffer != IntPtr.Zero) && (destarray.Length >= (offset + copysize)))
            {
                for (index = 0; index < copysize; index++)
                {
                    destarray[index + offset] = srcbuffer[index];
                }
                retval = true;
            }

            return retval;
        }



        /// <summary>
        /// This method converts a list containing bytes to an array containing those bytes.
        /// </summary>
        /// <param name="inputlist"></param>
        /// <returns></returns>
        public static byte[] CreateArrayFromList(List<byte> inputlist, int offset, int size)
        {
            byte[] returnarray = null;
            int index;
            int writeindex;

            if (inputlist != null && offset >= 0)
            {
                if (size < 0)
                    size = inputlist.Count - offset;
                returnarray = new byte[size];
                for (index = offset, writeindex = 0; index < inputlist.Count && writeindex < size; index++, writeindex++)
                {
                    returnarray[writeindex] = inputlist[index];
                }
            }
            return returnarray;
        }



        /// <summary>
        /// This method fills the specified array with a single character.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="fillvalue"></param>
        public static void FillArray(ref byte[] buffer, int offset, int length, byte fillvalue)
        {
            if (buffer != null && (length + offset) <= buffer.Length)
            {
                while (length > 0)
                {
                    buffer[offset] = fillvalue;
                    offset++;
                    length--;
                }
            }
        }



        /// <summary>
        /// This method returns an array of integers that specify the offsets into the passed in buffer where the specified value
        /// has been found.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="value"></param>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public static int[] FindValueInBuffer8(byte[] buffer, int offset, int length, byte value, int alignment)
        {
            int[] retoffsets = null;
            int endoffset = (offset + length);
            List<int> listoffsets = new List<int>();
            byte checkvalue;

            if (endoffset <= buffer.Length)
            {
                while (offset < endoffset)
                {
                    checkvalue = buffer[offset];
                    if (checkvalue == value)
                    {
                        listoffsets.Add(offset);
                    }
                    offset += alignment;
                }
                if (listoffsets.Count > 0)
                {
                    retoffsets = listoffsets.ToArray();
                }
                else
                {
                    retoffsets = new int[0];
                }
            }
            return (retoffsets);
        }



        /// <summary>
        /// This method returns an array of integers that specify the offsets into the passed in buffer where the specified value
        /// has been found.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="value"></param>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public static int[] FindValueInBuffer16(byte[] buffer, int offset, int length, ushort value, int alignment)
        {
            int[] retoffsets = null;
            int endoffset = (offset + length);
            List<int> listoffsets = new List<int>();
            ushort checkvalue;

            if (endoffset <= buffer.Length)
            {
                while (offset < endoffset && (offset + 1) < buffer.Length)
                {
                    checkvalue = GetUInt16FromBuffer(ref buffer, offset);
                    if (checkvalue == value)
                    {
                        listoffsets.Add(offset);
                    }
                    offset += alignment;
                }
                if (listoffsets.Count > 0)
                {
                    retoffsets = listoffsets.ToArray();
                }
                else
                {
                    retoffsets = new int[0];
                }
            }
            return (retoffsets);
        }



        /// <summary>
        /// This method returns an array of integers that specify the offsets into the passed in buffer where the specified value
        /// has been found.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int[] FindValueInBuffer16(ushort[] buffer, int offset, int length, ushort value)
        {
            int[] retoffsets = null;
            int endoffset = (offset + length);
            List<int> listoffsets = new List<int>();

            if (endoffset <= buffer.Length)
            {
                while (offset < endoffset)
                {
                    if (buffer[offset] == value)
                    {
                        listoffsets.Add(offset);
                    }
                    offset++;
                }
                if (listoffsets.Count > 0)
                {
                    retoffsets = listoffsets.ToArray();
                }
                else
                {
                    retoffsets = new int[0];
                }
            }
            return (retoffsets);
        }



        /// <summary>
        /// This method returns an array of integers that specify the offsets into the passed in buffer where the specified value
        /// has been found.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="value"></param>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public static int[] FindValueInBuffer32(byte[] buffer, int offset, int length, uint value, int alignment)
        {
            int[] retoffsets = null;
            int endoffset = (offset + length);
            List<int> listoffsets = new List<int>();
            uint checkvalue;

            if (endoffset <= buffer.Length)
            {
                while (offset < endoffset && (offset + 3) < buffer.Length)
                {
                    checkvalue = GetUInt32FromBuffer(ref buffer, offset);
                    if (checkvalue == value)
                    {
                        listoffsets.Add(offset);
                    }
                    offset += alignment;
                }
                if (listoffsets.Count > 0)
                {
                    retoffsets = listoffsets.ToArray();
                }
                else
                {
                    retoffsets = new int[0];
                }
            }
            return (retoffsets);
        }



        /// <summary>
        /// This method returns an array of integers that specify the offsets into the passed in buffer where the specified value
        /// has been found.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int[] FindValueInBuffer32(uint[] buffer, int offset, int length, uint value)
        {
            int[] retoffsets = null;
            int endoffset = (offset + length);
            List<int> listoffsets = new List<int>();

            if (endoffset <= buffer.Length)
            {
                while (offset < endoffset)
                {
                    if (buffer[offset] == value)
                    {
                        listoffsets.Add(offset);
                    }
                    offset++;
                }
                if (listoffsets.Count > 0)
                {
                    retoffsets = listoffsets.ToArray();
                }
                else
                {
                    retoffsets = new int[0];
                }
            }
            return (retoffsets);
        }



        /// <summary>
        /// This method retrieves a string from the buffer. It is assumed that the string is \0 terminated and is contained
        /// within the buffer and that the offset points to the first byte in the string.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static string GetStringFromBuffer(ref byte[] inbuffer, int offset)
        {
            string retvalue = "";
            int index = offset;
            int size;

            while ((index < inbuffer.Length) && (inbuffer[index] != 0))
                index++;
            size = index - offset;
            if (size > 0)
            {
                retvalue = System.Text.Encoding.ASCII.GetString(inbuffer, offset, size);
            }
            return (retvalue);
        }



        /// <summary>
        /// This method gets a string that is non terminated. The string is terminated when any non printable character is found or when the
        /// end of the array is encountered.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static string GetStringFromBufferNonTerminated(ref byte[] inbuffer, int offset)
        {
            string retvalue = "";
            int index = offset;

            while ((index < inbuffer.Length) &&
                (inbuffer[index] > 8) &&
                (inbuffer[index] < 127) &&
                ((inbuffer[index] < 14) || (inbuffer[index] > 31)))
            {
                index++;
            }
            index = index - offset;
            if (index > 0)
            {
                retvalue = System.Text.Encoding.ASCII.GetString(inbuffer, offset, index);
            }
            return (retvalue);
        }



        /// <summary>
        /// The method access the byte array and converts the next 8 bytes starting at offset into a double. If the requested value would
        /// read past the end of the array the value 0.0 is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static double GetDouble64FromBuffer(ref byte[] inbuffer, int offset)
        {
            double retvalue = 0;

            if ((uint)inbuffer.Length > (uint)(offset + 7))
            {
                retvalue = BitConverter.ToDouble(inbuffer, offset);
            }
            return (retvalue);
        }



        /// <summary>
        /// The method access the byte array and converts the next 8 bytes starting at offset into a double. The value is
        /// simply read from the byte array in Big-Endian format starting at offset.If the requested value would
        /// read past the end of the array the value 0.0 is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static double GetDouble64FromBufferBE(ref byte[] inbuffer, int offset)
        {
            double retvalue = 0;
            byte[] valuearray;

            if ((uint)inbuffer.Length > (uint)(offset + 7))
            {
                valuearray = new byte[8];
                valuearray[0] = inbuffer[offset + 7];
                valuearray[1] = inbuffer[offset + 6];
                valuearray[2] = inbuffer[offset + 5];
                valuearray[3] = inbuffer[offset + 4];
                valuearray[4] = inbuffer[offset + 3];
                valuearray[5] = inbuffer[offset + 2];
                valuearray[6] = inbuffer[offset + 1];
                valuearray[7] = inbuffer[offset];
                retvalue = BitConverter.ToDouble(valuearray, 0);
            }
            return (retvalue);
        }



        /// <summary>
        /// The method access the byte array and converts the next two bytes starting at offset into a signed int. The value is
        /// taken as Little-Endian format starting at offset.If the requested value would
        /// read past the end of the array the value -1 is returned. The value is treated as a signed value.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Int16 GetInt16FromBuffer(ref byte[] inbuffer, int offset)
        {
            Int16 retvalue = -1;
            int tempvalue;

            if ((uint)inbuffer.Length > (uint)(offset + 1))
            {
                tempvalue = (inbuffer[offset] + (inbuffer[offset + 1] * 256));
                retvalue = (Int16)tempvalue;
            }
            return (retvalue);
        }



        /// <summary>
        /// The method access the byte array and converts the next two bytes starting at offset into a signed int. The value is
        /// taken as Big-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value -1 is returned. The value is treated as a signed value.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Int16 GetInt16FromBufferBE(ref byte[] inbuffer, int offset)
        {
            Int16 retvalue = -1;
            int tempvalue;

            if ((uint)inbuffer.Length > (uint)(offset + 1))
            {
                tempvalue = (inbuffer[offset + 1] + (inbuffer[offset] * 256));
                retvalue = (Int16)tempvalue;
            }
            return (retvalue);
        }



        /// <summary>
        /// The method access the byte array and converts the next 4 bytes starting at offset into a signed int. The value is
        /// taken as Little-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value -1 is returned. The value is treated as a signed value.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Int32 GetInt32FromBuffer(ref byte[] inbuffer, int offset)
        {
            Int32 retvalue = -1;

            if ((uint)inbuffer.Length > (uint)(offset + 3))
            {
                retvalue = (inbuffer[offset] + (inbuffer[offset + 1] * 256) + (inbuffer[offset + 2] * 65536) + (inbuffer[offset + 3] * 16777216));
            }
            return (retvalue);

        }



        /// <summary>
        /// The method access the byte array and converts the next 4 bytes starting at offset into a signed int. The value is
        /// taken as Big-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value -1 is returned. The value is treated as a signed value.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Int32 GetInt32FromBufferBE(ref byte[] inbuffer, int offset)
        {
            Int32 retvalue = -1;

            if ((uint)inbuffer.Length > (uint)(offset + 3))
            {
                retvalue = (inbuffer[offset + 3] + (inbuffer[offset + 2] * 256) + (inbuffer[offset + 1] * 65536) + (inbuffer[offset] * 16777216));
            }
            return (retvalue);
        }



        /// <summary>
        /// The method access the byte array and converts the next 8 bytes starting at offset into a signed int. The value is
        /// taken as Little-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value -1 is returned. The value is treated as a signed value.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Int64 GetInt64FromBuffer(ref byte[] inbuffer, int offset)
        {
            Int64 retvalue = -1;

            if ((uint)inbuffer.Length > (uint)(offset + 7))
            {
                retvalue = inbuffer[offset] + (inbuffer[offset + 1] * 256L) + (inbuffer[offset + 2] * 65536L) + (inbuffer[offset + 3] * 16777216L) + (inbuffer[offset + 4] * 4294967296L) + (inbuffer[offset + 5] * 1099511627776L) + (inbuffer[offset + 6] * 281474976710656L) + (inbuffer[offset + 7] * 72057594037927936L);
            }
            return (retvalue);

        }



        /// <summary>
        /// The method access the byte array and converts the next 8 bytes starting at offset into a signed int. The value is
        /// taken as Big-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value -1 is returned. The value is treated as a signed value.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Int64 GetInt64FromBufferBE(ref byte[] inbuffer, int offset)
        {
            Int64 retvalue = -1;

            if ((uint)inbuffer.Length > (uint)(offset + 7))
            {
                retvalue = inbuffer[offset + 7] + (inbuffer[offset + 6] * 256L) + (inbuffer[offset + 5] * 65536L) + (inbuffer[offset + 4] * 16777216L) + (inbuffer[offset + 3] * 4294967296L) + (inbuffer[offset + 2] * 1099511627776L) + (inbuffer[offset + 1] * 281474976710656L) + (inbuffer[offset] * 72057594037927936L);
            }
            return (retvalue);

        }



        /// <summary>
        /// The method access the byte array and converts the next two bytes starting at offset into an unsigned short. The value is
        /// taken as Little-Endian format starting at offset.If the requested value would
        /// read past the end of the array the value 65535 is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static UInt16 GetUInt16FromBuffer(ref byte[] inbuffer, int offset)
        {
            UInt16 retvalue = 65535;
            uint tempvalue;

            if ((uint)inbuffer.Length > (uint)(offset + 1))
            {
                tempvalue = (uint)(inbuffer[offset] + (inbuffer[offset + 1] * 256));
                retvalue = (ushort)tempvalue;
            }
            return (retvalue);
        }



        /// <summary>
        /// The method access the byte array and converts the next two bytes starting at offset into an unsigned short. The value is
        /// taken as Big-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value 65535 is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static UInt16 GetUInt16FromBufferBE(ref byte[] inbuffer, int offset)
        {
            UInt16 retvalue = 65535;
            uint tempvalue;

            if ((uint)inbuffer.Length > (uint)(offset + 1))
            {
                tempvalue = (uint)(inbuffer[offset + 1] + (inbuffer[offset] * 256));
                retvalue = (ushort)tempvalue;
            }
            return (retvalue);
        }



        /// <summary>
        /// The method access the byte array and converts the next 4 bytes starting at offset into an unsigned int. The value is
        /// taken as Little-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value 0xFFFFFFFF is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static UInt32 GetUInt32FromBuffer(ref byte[] inbuffer, int offset)
        {
            UInt32 retvalue = 0xFFFFFFFF;

            if ((uint)inbuffer.Length > (uint)(offset + 3))
            {
                retvalue = (UInt32)(inbuffer[offset] + (inbuffer[offset + 1] * 256) + (inbuffer[offset + 2] * 65536) + (inbuffer[offset + 3] * 16777216));
            }
            return (retvalue);

        }



        /// <summary>
        /// The method access the byte array and converts the next 4 bytes starting at offset into an unsigned int. The value is
        /// taken as Big-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value 0xFFFFFFFF is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static UInt32 GetUInt32FromBufferBE(ref byte[] inbuffer, int offset)
        {
            UInt32 retvalue = 0xFFFFFFFF;

            if ((uint)inbuffer.Length > (uint)(offset + 3))
            {
                retvalue = (UInt32)(inbuffer[offset + 3] + (inbuffer[offset + 2] * 256) + (inbuffer[offset + 1] * 65536) + (inbuffer[offset] * 16777216));
            }
            return (retvalue);

        }



        /// <summary>
        /// The method access the byte array and converts the next 8 bytes starting at offset into an unsigned int. The value is
        /// taken as Little-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value 0xFFFFFFFFFFFFFFFF is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static UInt64 GetUInt64FromBuffer(ref byte[] inbuffer, int offset)
        {
            UInt64 retvalue = 0xFFFFFFFFFFFFFFFF;

            if ((uint)inbuffer.Length > (uint)(offset + 7))
            {
                retvalue = (UInt64)(inbuffer[offset] + (inbuffer[offset + 1] * 256UL) + (inbuffer[offset + 2] * 65536UL) + (inbuffer[offset + 3] * 16777216UL) + (inbuffer[offset + 4] * 4294967296UL) + (inbuffer[offset + 5] * 1099511627776UL) + (inbuffer[offset + 6] * 281474976710656UL) + (inbuffer[offset + 7] * 72057594037927936UL));
            }
            return (retvalue);

        }



        /// <summary>
        /// The method access the byte array and converts the next 8 bytes starting at offset into an unsigned int. The value is
        /// taken as Big-Endian format starting at offset. If the requested value would
        /// read past the end of the array the value 0xFFFFFFFFFFFFFFFF is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static UInt64 GetUInt64FromBufferBE(ref byte[] inbuffer, int offset)
        {
            UInt64 retvalue = 0xFFFFFFFFFFFFFFFF;

            if ((uint)inbuffer.Length > (uint)(offset + 7))
            {
                retvalue = (UInt64)(inbuffer[offset + 7] + (inbuffer[offset + 6] * 256UL) + (inbuffer[offset + 5] * 65536UL) + (inbuffer[offset + 4] * 16777216UL) + (inbuffer[offset + 3] * 4294967296UL) + (inbuffer[offset + 2] * 1099511627776UL) + (inbuffer[offset + 1] * 281474976710656UL) + (inbuffer[offset] * 72057594037927936UL));
            }
            return (retvalue);

        }



        /// <summary>
        /// The method access the byte array and converts the next 4 bytes starting at offset into an float. The value is
        /// simply read from the byte array in Little-Endian format starting at offset.If the requested value would
        /// read past the end of the array the value 0.0 is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static float GetFloat32FromBuffer(ref byte[] inbuffer, int offset)
        {
            float retvalue = 0;

            if ((uint)inbuffer.Length > (uint)(offset + 3))
            {
                retvalue = BitConverter.ToSingle(inbuffer, offset);
            }
            return (retvalue);
        }



        /// <summary>
        /// The method access the byte array and converts the next 4 bytes starting at offset into an float. The value is
        /// simply read from the byte array in Big-Endian format starting at offset.If the requested value would
        /// read past the end of the array the value 0.0 is returned.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static float GetFloat32FromBufferBE(ref byte[] inbuffer, int offset)
        {
            float retvalue = 0;
            byte[] valuearray;

            if ((uint)inbuffer.Length > (uint)(offset + 3))
            {
                valuearray = new byte[4];
                valuearray[0] = inbuffer[offset + 3];
                valuearray[1] = inbuffer[offset + 2];
                valuearray[2] = inbuffer[offset + 1];
                valuearray[3] = inbuffer[offset];
                retvalue = BitConverter.ToSingle(valuearray, 0);
            }
            return (retvalue);
        }



        /// <summary>
        /// This method takes a 32 bit floating point number and writes it into the passed in buffer at the specified offset.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SetFloat32InBuffer(ref byte[] inbuffer, int offset, float value)
        {
            if ((uint)inbuffer.Length > (uint)(offset + 3))
            {
                byte[] tempbuffer = BitConverter.GetBytes(value);
                Array.Copy(tempbuffer, 0, inbuffer, offset, tempbuffer.Length);
            }
        }



        /// <summary>
        /// This method takes a string of bytes and writes it into the passed in buffer at the specified offset.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int SetStringInBuffer(ref byte[] inbuffer, int offset, string value)
        {
            int tempoffset = offset;
            string teststring = value;

            for (int index = 0; index < teststring.Length; index++)
            {
                char bytevalue = teststring[index];
                if (tempoffset >= inbuffer.Length)
                    break;
                inbuffer[tempoffset] = (byte)bytevalue;
                tempoffset++;
            }
            if (tempoffset < inbuffer.Length)
            {
                inbuffer[tempoffset] = 0;
                tempoffset++;
            }
            return (tempoffset - offset);
        }



        /// <summary>
        /// This method takes a 16 bit unsigned integer and writes it into the passed in buffer at the specified offset.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SetUInt16InBuffer(ref byte[] inbuffer, int offset, ushort value)
        {
            if (inbuffer.Length > (offset + 1))
            {
                inbuffer[offset] = (byte)(value & 0xff);
                inbuffer[offset + 1] = (byte)((value / 256) & 0xff);
            }
        }



        /// <summary>
        /// This method takes a 16 bit unsigned integer and writes it into the passed in buffer at the specified offset. The value
        /// is Big Endian.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SetUInt16InBufferBE(ref byte[] inbuffer, int offset, ushort value)
        {
            if (inbuffer.Length > (offset + 1))
            {
                inbuffer[offset] = (byte)((value / 256) & 0xff);
                inbuffer[offset + 1] = (byte)(value & 0xff);
            }
        }



        /// <summary>
        /// This method takes a 32 bit unsigned integer and writes it into the passed in buffer at the specified offset.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SetUInt32InBuffer(ref byte[] inbuffer, int offset, uint value)
        {
            if (inbuffer.Length > (offset + 3))
            {
                inbuffer[offset] = (byte)(value & 0xff);
                inbuffer[offset + 1] = (byte)((value / 256) & 0xff);
                inbuffer[offset + 2] = (byte)((value / 65536) & 0xff);
                inbuffer[offset + 3] = (byte)((value / 16777216) & 0xff);
            }
        }



        /// <summary>
        /// This method takes a 32 bit unsigned integer and writes it into the passed in buffer at the specified offset. The value
        /// is Big Endian.
        /// </summary>
        /// <param name="inbuffer"></param>
        /// <param name="offset"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SetUInt32InBufferBE(ref byte[] inbuffer, int offset, uint value)
        {
            if (inbuffer.Length > (offset + 3))
            {
                inbuffer[offset] = (byte)((value / 16777216) & 0xff);
                inbuffer[offset + 1] = (byte)((value / 65536) & 0xff);
                inbuffer[offset + 2] = (byte)((value / 256) & 0xff);
                inbuffer[offset + 3] = (byte)(value & 0xff);
            }
        }
    }
}
