/*
 * Packs an RtcDataSet into a fixed 592-byte block and unpacks such a block back into a new
 * RtcDataSet, using the same field order both ways. The block starts with a 32-byte header: a
 * 16-byte name, a 2-byte type and 14 reserved bytes. One 112-byte record per curve table follows,
 * so five tables fill the block exactly. Each record is a 2-byte checksum slot followed by 110
 * bytes of fields and 35 point pairs. Multi-byte fields go through BitConverter, so both
 * directions use the machine's byte order.
 */
using System;
using System.Text;
using System.Data;
using ReactSharedObjects;

namespace ReactDataManager
{
    public static class ReactCommTools
    {
        /// <summary>
        /// Records are written in CurveDataTables order, and each checksum is filled in only after
        /// its record's 110 bytes are complete. Name characters are cast straight to bytes, so only
        /// the low byte of each char is kept. The valid flag is always written as 0xA5, whatever
        /// ValidFlag the table holds.
        /// </summary>
        public static byte[] ConvertRtcDataSetToByteArray(ref RtcDataSet DataSet)
        {
            //Create a byte array that is big enough to hold all of the data
            byte[] DataOut = new byte[592];
            int Address = 0;
            try
            {
                //Write the Data Set name
                for (int i = 0; (i < DataSet.Name.Length) && (i < 16); i++)
                    DataOut[Address++] = (byte)DataSet.Name[i];
                // Pads with zeros up to 16 bytes; a name of 16 or more characters leaves this loop
                // empty because it starts at Name.Length.
                for (int i = DataSet.Name.Length; i < 16; i++) DataOut[Address++] = 0;

                //Write the Type
                Array.Copy(BitConverter.GetBytes(DataSet.CurveSetType), 0, DataOut, Address, 2);
                Address += 2;
                //Fill the Reserved fields
                for (int i = 0; i < 14; i++) DataOut[Address++] = 0;

                //Write out the data tables
                for (int t = 0; t < DataSet.CurveDataTables.Length; t++)
                {
                    int CheckSumAddress = Address;
                    Address += 2; //Leave two spaces to write the CheckSum later

                    //Write sName
                    for (int i = 0; (i < DataSet.CurveDataTables[t].Name.Length) && (i < 16); i++)
                        DataOut[Address++] = (byte)DataSet.CurveDataTables[t].Name[i];
                    for (int i = DataSet.CurveDataTables[t].Name.Length; i < 16; i++) DataOut[Address++] = 0;
                    //Write fGainPotScaler
                    Array.Copy(BitConverter.GetBytes(DataSet.CurveDataTables[t].GainPotScaler), 0, DataOut, Address, 4);
                    Address += 4;
                    //Write CNumberDataPoints
                    DataOut[Address++] = (byte)DataSet.CurveDataTables[t].DataPointCount;
                    //Write CValFlg
                    DataOut[Address++] = 0xA5;
                    //Write sPoFlt
                    Array.Copy(BitConverter.GetBytes(DataSet.CurveDataTables[t].PostFilterWidth), 0, DataOut, Address, 2);
                    Address += 2;
                    //Write fDamp
                    Array.Copy(BitConverter.GetBytes(DataSet.CurveDataTables[t].DampiningFactor), 0, DataOut, Address, 4);
                    Address += 4;
                    //Make Dummy Bytes
                    for (int i = 0; i < 12; i++) DataOut[Address++] = 0;
                    //Write out the gain delta pairs
                    for (int j = 0; j < DataSet.CurveDataTables[t].DataPointCount; j++)
                    {
                        // Each cell is unboxed as Int32 and then narrowed through sbyte, so values
                        // from -128 to 127 are stored as two's complement; for example -5 becomes
                        // 0xFB and 20 stays 0x14.
                        DataOut[Address++] = (byte)(sbyte)((Int32)DataSet.CurveDataTables[t].Table.Rows[j]["X_Input"]);
                        DataOut[Address++] = (byte)(sbyte)((Int32)DataSet.CurveDataTables[t].Table.Rows[j]["Output_Delta"]);
                    }
                    //write out the empty pairs
                    for (int j = (int)DataSet.CurveDataTables[t].DataPointCount; j < 35; j++)
                    {
                        // Unused pairs up to 35 are zeroed so that every record stays 112 bytes
                        // long.
                        DataOut[Address++] = 0; // X_Delta
                        DataOut[Address++] = 0; // Out_Delta
                    }

                    //Write out the CheckSum
                    ushort checkSum = FtdiCommunitcationsLib.React.CalculateCRC16(ref DataOut, CheckSumAddress + 2, 110);
                    Array.Copy(BitConverter.GetBytes(checkSum), 0, DataOut, CheckSumAddress, 2);
                }
            }
            catch (Exception ex)
            {
                // A partly built block is discarded and the exception is passed on to the caller.
                DataOut = null;
                throw ex;
            }
            return DataOut;
        }

        /// <summary>
        /// Reads the layout written by ConvertRtcDataSetToByteArray from StartIndex and replaces
        /// RtcDataset with a new instance; the checksum slots are skipped, not compared. The number
        /// of tables read comes from the new instance's default tables, not from the data.
        /// </summary>
        public static void CreateRtcDataSetFromRawData(ref byte[] RawData, int StartIndex, ref RtcDataSet RtcDataset)
        {
            int Address = StartIndex;
            string sVal = "";
            try
            {
                // With fewer than 592 bytes left, the caller gets a null RtcDataset and no
                // exception.
                if ((RawData.Length - StartIndex) < 592) { RtcDataset = null; return; }

                //Read the Data Set name
                for (int i = 0; i < 16; i++, Address++)
                {
                    // Zero bytes are skipped rather than ending the name, so a zero in the middle
                    // is dropped and the characters after it are still kept.
                    if (RawData[Address] != 0) sVal += ((char)RawData[Address]).ToString();
                }
                //Read the Type
                ushort tempPersonality = BitConverter.ToUInt16(RawData, Address);
                Address += 2;
                // A stored type of 0 is taken as 1, which the constructor maps to 1031.
                if (tempPersonality == 0) tempPersonality = 1;

                // The constructor creates default tables, which the loop below overwrites field by
                // field; the name the constructor sets is replaced by the one read from the data.
                RtcDataset = new RtcDataSet(tempPersonality);
                RtcDataset.Name = sVal;
                //Read past the Reserved fields
                Address += 14;

                //Read in the data tables
                for (int t = 0; t < RtcDataset.CurveDataTables.Length; t++)
                {
                    //read sName
                    Address += 2;
                    // The two bytes skipped just before this step over the record's checksum slot.
                    sVal = "";
                    for (int i = 0; i < 16; i++, Address++)
                    {
                        if (RawData[Address] != 0) sVal += ((char)RawData[Address]).ToString();
                    }
                    RtcDataset.CurveDataTables[t].Name = sVal;
                    //Read fGainPotScaler
                    RtcDataset.CurveDataTables[t].GainPotScaler = BitConverter.ToSingle(RawData, Address);
                    Address += 4;
                    //Read CNumberDataPoints
                    RtcDataset.CurveDataTables[t].ResizeDataTableDataPoints(RawData[Address++]);

                    //Read CValFlag
                    RtcDataset.CurveDataTables[t].ValidFlag = (byte)RawData[Address++];
                    //Read sPoFlt valid is 0-4
                    if (RawData[Address] > 4) RawData[Address] = 0;
                    // Only the low byte is checked. A low byte above 4 is set to 0 in the caller's
                    // RawData itself, so 07 00 reads as 0, while the high byte is left unchanged.
                    RtcDataset.CurveDataTables[t].PostFilterWidth = BitConverter.ToUInt16(RawData, Address);
                    Address += 2;
                    //Read fDamp
                    RtcDataset.CurveDataTables[t].DampiningFactor = BitConverter.ToSingle(RawData, Address);
                    Address += 4;
                    //Skip Gap
                    Address += 12;
                    //Read out the gain delta pairs
                    for (int j = 0; j < RtcDataset.CurveDataTables[t].DataPointCount; j++)
                    {
                        // For each point, X_Input, Y_Input and X_Output all take the stored X
                        // delta, and Y_Output adds the output delta to it; X=10 with a delta of -3
                        // gives a Y_Output of 7.
                        RtcDataset.CurveDataTables[t].Table.Rows[j]["DataPointIndex"] = (j + 1);
                        int XDelta = (sbyte)RawData[Address++];
                        int OutDelta = (sbyte)RawData[Address++];
                        RtcDataset.CurveDataTables[t].Table.Rows[j]["X_Input"] = XDelta;
                        RtcDataset.CurveDataTables[t].Table.Rows[j]["Y_Input"] = XDelta;
                        RtcDataset.CurveDataTables[t].Table.Rows[j]["X_Output"] = XDelta;
                        RtcDataset.CurveDataTables[t].Table.Rows[j]["Y_Output"] = (XDelta + OutDelta);
                        RtcDataset.CurveDataTables[t].Table.Rows[j]["Output_Delta"] = OutDelta;
                    }

                    //Read out the padding pairs
                    Address += (int)(35 - RtcDataset.CurveDataTables[t].DataPointCount) * 2;
                }
            }
            catch (Exception ex)
            {
                // The caller's reference is cleared before the exception propagates, so a failed
                // read never hands back a half-filled data set.
                RtcDataset = null;
                throw ex;
            }
            return;
        }
    }
}
