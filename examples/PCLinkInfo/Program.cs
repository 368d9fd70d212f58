using System;
using FtdiCommunitcationsLib;
using IxnoRix;

namespace PCLinkInfo
{
    /// <summary>
    /// Opens a PCLink over the FTDI device with the given FTDI serial number and prints its ID and memory segments.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            FTDISerial port = new FTDISerial();
            PCLink link = new PCLink(port);

            if (!port.OpenPort(args.Length > 0 ? args[0] : "STUB0001") || !link.OpenLink())
            {
                Console.WriteLine("No PCLink: " + (port.Connected ? link.LastError : port.LastError));
                return 1;
            }

            Console.WriteLine("Part {0}, serial {1}, hardware {2}, software {3}", link.PartID, link.SerialNumber, link.HardwareVersion, link.SoftwareVersion);
            foreach (PCLink.MemorySegment segment in link.GetMemorySegments())
                Console.WriteLine("Segment {0}: {1,-14} start 0x{2:X8} size {3}", segment.SegmentNumber, segment.SegmentType, segment.StartAddress, segment.Size);

            link.CloseLink();
            port.ClosePort();
            return 0;
        }
    }
}
