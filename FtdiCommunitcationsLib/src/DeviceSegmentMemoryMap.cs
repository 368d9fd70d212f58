using System;
using IxnoRix;

namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for DeviceSegmentMemoryMap.
	/// </summary>
	public class DeviceSegmentMemoryMap
	{
      #region Public Attributes
      /// <summary>
      /// Segment Index.  This may or may not be important, 
      /// depends on the device type and number of segments.
      /// </summary>
      public byte SegmentNumber = 0;

      /// <summary>
      /// One of the "File Types" supported by the devices.
      /// </summary>
      public UInt32 FileType = 0; 

      /// <summary>
      /// Address within the device where the segment is/would be.
      /// </summary>
      public UInt32 Address = 0;

      /// <summary>
      /// Amount of memeory allocated to this segment.
      /// </summary>
      public UInt32 Size = 0;
      #endregion

      public DeviceSegmentMemoryMap()
		{
		}
	}
}
