/*
 * Holds one enumerated device's COM port name, port number and serial number.
 */
namespace FtdiCommunitcationsLib
{
    public class Devices
    {
        public string Commport = "";
        public string SerialNumber = "";
        public int ComNumber = 0;
    }
}
