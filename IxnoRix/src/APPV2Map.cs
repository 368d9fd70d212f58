using System.Collections.Generic;

namespace IxnoRix
{
    public class APPV2MapItem
    {
        public float Input = 0;
        public float Output = 0;

        public APPV2MapItem()
        {
        }

        public APPV2MapItem(float input, float output)
        {
            Input = input;
            Output = output;
        }
    }

    public class APPV2Map
    {
        public uint ID = 0;
        public List<APPV2MapItem> Items = new List<APPV2MapItem>();

        public APPV2Map()
        {
        }

        public int Rows
        {
            get
            {
                return Items.Count;
            }
        }

        public byte[] ConvertToBinaryImage(APPV2ConfigParameters configparams)
        {
            byte[] result = null;

            if (Items.Count > 1)
            {
                ushort checksum = 0;
                ushort mapid = (ushort)ID;
                byte rows = (byte)Items.Count;
                byte seed = 0xA5;

                result = new byte[6 + (Items.Count * 4)];

                MemoryHandler.SetUInt16InBuffer(ref result, 0, checksum);
                MemoryHandler.SetUInt16InBuffer(ref result, 2, mapid);

                result[4] = rows;
                result[5] = seed;

                int offset = 6;
                uint inrange = (configparams.InputValueMax - configparams.InputValueMin);
                uint outrange = (configparams.OutputValueMax - configparams.OutputValueMin);

                float inputvoltagerange = (configparams.InputVoltageMax - configparams.InputVoltageMin);
                float outpuputvoltagerange = (configparams.OutputVoltageMax - configparams.OutputVoltageMin);

                foreach (APPV2MapItem item in Items)
                {
                    ushort valuein = 0;
                    ushort valueout = 0;

                    valuein = lConvertVoltageToValue(item.Input, configparams.InputVoltageMin, inputvoltagerange, configparams.InputValueMin, inrange);
                    valueout =  lConvertVoltageToValue(item.Output, configparams.OutputVoltageMin, outpuputvoltagerange, configparams.OutputValueMin, outrange);

                    MemoryHandler.SetUInt16InBuffer(ref result, offset, valuein);
                    offset += 2;

                    MemoryHandler.SetUInt16InBuffer(ref result, offset, valueout);
                    offset += 2;
                }

                checksum = (ushort)MemoryHandler.CalculateArrayChecksum(ref result, 2, result.Length - 2);
                MemoryHandler.SetUInt16InBuffer(ref result, 0, checksum);
           }
            return result;
        }

        private ushort lConvertVoltageToValue(float input, float vmin, float vrange, uint valmin, uint valrange)
        {
            ushort result = 0;

            result = (ushort)((uint)(((input - vmin) / vrange) * valrange) + valmin);

            return result;
        }
    };
}
