/*
 * Version and identity records for a connected device, with Device gathering software and hardware
 * info, serial and part numbers and a MasterParm. SoftwareInfo turns a raw version into
 * application and optional core versions. The raw version can be a string, or a NUL-terminated
 * char array filtered down to digits and dots. Each version comes out as a "major.minor" string
 * and a major*256+minor number. Every way of setting the raw version first clears all parsed
 * fields and then splits again, so nothing from an earlier version survives.
 */
using System;
using System.Linq;

namespace FtdiCommunitcationsLib.DataClasses
{
	/// <summary>
	/// Two fixed 16-char buffers; SizeOf counts one unit per char (16 + 16), not the two bytes a C#
	/// char takes in memory.
	/// </summary>
	public class VersionInfo
	{
		public const uint SizeOf = 32;	//16 + 16
		public const uint Max_Char_Size = 16;

		public char[] SoftwareVersion = new char[Max_Char_Size];
		public char[] HardwareVersion = new char[Max_Char_Size];
	}




	/// <summary>
	/// Everything known about one device starts empty, zero or false, and Software, Hardware and
	/// MasterParamFile start as fresh instances, so they are not null unless reassigned.
	/// </summary>
	public class Device
	{
		public SoftwareInfo Software = new SoftwareInfo();
		public HardwareInfo Hardware = new HardwareInfo();
		public string SerialNumber = "";
		public string PartNumber = "";
		public float ProgrammedScaler = 0;
        public uint ProgrammedConfigurationId = 0;
        public string ProgrammedConfigurationName = "";
        public bool ApplicationPresent = false;
		public bool HasValidMasterParmFile = false;
		public MasterParm MasterParamFile = new MasterParm();
	}


	public class HardwareInfo
	{
		public string HardwareVersion = "";
	}


	public class SoftwareInfo
	{
        private string mApplicationVersionString = "";
        private UInt32 mApplicationVersionUint = 0;

        private string mCoreVersionString = "";
        private UInt32 mCoreVersionUint = 0;

        /// <summary>
        /// True only when a four-part version has a non-zero core major or core minor.
        /// </summary>
        private bool mHasCore = false;

        private string mFullVersionFromString = "";
        /// <summary>
        /// Empty by default; only the char-array setter or constructor stores a real array, and
        /// InitVariables empties it again.
        /// </summary>
        private char[] mFullVersionFromCharAr = new char[0];



        /// <summary>
        /// The application values can also be set directly, which bypasses parsing and leaves the
        /// raw version untouched; the next raw version that is set overwrites them.
        /// </summary>
        public string ApplicationVersionString
        {
            get { return (mApplicationVersionString); }
            set { mApplicationVersionString = value; }
        }
        public UInt32 ApplicationVersionUint
        {
            get { return (mApplicationVersionUint); }
            set { mApplicationVersionUint = value; }
        }

        /// <summary>
        /// The core values and HasCore are read-only and change only when a raw version is set and
        /// parsed.
        /// </summary>
        public UInt32 CoreVersionUint
        {
            get {return (mCoreVersionUint);}
        }
        public string CoreVersionString
        {
            get {return (mCoreVersionString);}
        }

        public bool HasCore
        {
            get { return (mHasCore); }
        }


        /// <summary>
        /// Setting clears every parsed field and the stored char array, then parses the new text.
        /// </summary>
        public string FullVersionFromString
        {
            get { return (mFullVersionFromString); }
            set 
            {
                InitVariables(); 
                mFullVersionFromString = value;
                SplitFullVersionString();
            }
        }
        public char[] FullVersionFromCharAr
        {
            get { return (mFullVersionFromCharAr); }
            set 
            {
                InitVariables(); 
                mFullVersionFromCharAr = value; 
                mFullVersionFromString = "";
                for (int i = 0; i < mFullVersionFromCharAr.Length; i++)
                {
                    if (mFullVersionFromCharAr[i] == 0x00) { break; }
                    if (char.IsDigit(mFullVersionFromCharAr[i]) || (mFullVersionFromCharAr[i] == '.'))
                    {
                        mFullVersionFromString += mFullVersionFromCharAr[i].ToString();
                    }
                }
                SplitFullVersionString();
            }
        }




        
        

        public SoftwareInfo()
        {
            InitVariables();
        }

        /// <summary>
        /// Parses the text at once; in the two- or four-part cases, a part that is not a decimal
        /// number from 0 to 255 makes Convert.ToByte throw out of the constructor.
        /// </summary>
        public SoftwareInfo(string FullVersionStr)
        {
            InitVariables();
            mFullVersionFromString = FullVersionStr;
            SplitFullVersionString();
        }

        /// <summary>
        /// Goes through the FullVersionFromCharAr setter, which filters the array down to digits
        /// and dots and parses the result.
        /// </summary>
        public SoftwareInfo(char[] FullVersionCharAr)
        {
            InitVariables();
            FullVersionFromCharAr = FullVersionCharAr;
            SplitFullVersionString();
        }



        /// <summary>
        /// Callers run this before storing a new raw version, so a version that fits neither format
        /// leaves empty and zero values rather than stale ones.
        /// </summary>
        private void InitVariables()
        {
            mApplicationVersionString = "";
            mApplicationVersionUint = 0;

            mCoreVersionString = "";
            mCoreVersionUint = 0;

            mHasCore = false;

            mFullVersionFromString = "";
            mFullVersionFromCharAr = new char[0];
        }

        /// <summary>
        /// Text starting with "1." is read as two parts, major.minor, with no core; any other text
        /// needs exactly four parts, read as application major.minor and then core major.minor.
        /// Each part goes through Convert.ToByte, so it must be 0 to 255, and the bytes are
        /// reversed so that BitConverter reads each pair as a little-endian number.
        /// </summary>
        private void SplitFullVersionString()
        {
            string[] StringVersionAr = mFullVersionFromString.Split('.');
            byte[] ByteVersionAr = new byte[StringVersionAr.Length];

            //determine which device is reporting software information.  
            //Interceptor software is 1.0 and V2 is <major>.<minor>.<core_major>.<core_minor>
            if (mFullVersionFromString.StartsWith("1."))
            {
                //Interceptor Software 
                mHasCore = false;

                mCoreVersionString = "";
                mCoreVersionUint = 0;

                // Any other part count keeps the empty application values that InitVariables left.
                if (StringVersionAr.Length == 2)
                {
                    for (int i = 0; i < StringVersionAr.Length; i++)
                    {
                        ByteVersionAr[i] = Convert.ToByte(StringVersionAr[i], 10);
                    }
                    Array.Reverse(ByteVersionAr);

                    // Example "1.5": bytes [1,5] are reversed to [5,1], the string is "1.5", and
                    // ToUInt16 gives 1*256+5 = 261 on a little-endian machine.
                    mApplicationVersionString = ByteVersionAr[1].ToString() + "." + ByteVersionAr[0].ToString();
                    mApplicationVersionUint = BitConverter.ToUInt16(ByteVersionAr, 0);
                }
            }
            else
            {
                //V2 software
                if (StringVersionAr.Length == 4)
                {
                    for (int i = 0; i < StringVersionAr.Length; i++)
                    {
                        ByteVersionAr[i] = Convert.ToByte(StringVersionAr[i], 10);
                    }
                    Array.Reverse(ByteVersionAr);

                    //If both core major and core minor are zero, assume there is no core present.
                    if ((ByteVersionAr[0] > 0) || (ByteVersionAr[1] > 0))
                    {
                        mHasCore = true;
                        mCoreVersionUint = BitConverter.ToUInt16(ByteVersionAr, 0);
                        mCoreVersionString = ByteVersionAr[1].ToString() + "." + ByteVersionAr[0].ToString();
                    }
                    else
                    {
                        mHasCore = false;
                        mCoreVersionString = "";
                        mCoreVersionUint = 0;
                    }

                    mApplicationVersionString = ByteVersionAr[3].ToString() + "." + ByteVersionAr[2].ToString();
                    mApplicationVersionUint = BitConverter.ToUInt16(ByteVersionAr, 2);
                }
                else
                {
                    // Any part count other than four, including empty text, clears every field.
                    mHasCore = false;
                    mCoreVersionString = "";
                    mCoreVersionUint = 0;

                    mApplicationVersionString = "";
                    mApplicationVersionUint = 0;
                }
            }
        }

        private UInt32 ConvertVersionStringToUint(string VersionString, char Seperator)
        {
            UInt32 VersionUint = 0;
            string[] SeperatedVersionStringAr = VersionString.Split(Seperator);
            byte[] ByteVersionAr = new byte[SeperatedVersionStringAr.Length];

            for (int i = 0; i < ByteVersionAr.Length; i++)
            {
                ByteVersionAr[i] = (byte)((byte)VersionString[i] - 48);
            }

            //test for only 2 or 4 bytes of version
            if ((ByteVersionAr.Length & 0x01) == 0)
            {
                if (ByteVersionAr.Length == 2)
                {
                    VersionUint = BitConverter.ToUInt16(ByteVersionAr, 0);
                }
                else if (ByteVersionAr.Length == 4)
                {
                    VersionUint = BitConverter.ToUInt32(ByteVersionAr, 0);
                }
                else
                {
                    VersionUint = 0;
                }
            }
            else
            {
                VersionUint = 0;
            }
            return (VersionUint);
        }
	}
}
