/*
 * Carries one progress report: device name, file name, current count and total, stored exactly as
 * passed to the constructor.
 */
namespace IxnoRix
{
    public class DeviceLinkProgressArgs
    {
        public string DeviceName;
        public string Filename;
        public int CurrentValue;
        public int TotalValue;
        public DeviceLinkProgressArgs(string devicename, string filename, int current, int total)
        {
            DeviceName = devicename;
            Filename = filename;
            CurrentValue = current;
            TotalValue = total;
        }
    }
}
