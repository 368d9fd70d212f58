using System;
using System.Collections;
using System.Threading;
using System.Timers;
using System.Security.Permissions;
using System.Reflection;

namespace FTD2XX_Net
{
    public unsafe partial class SharpFTD2XX
    {
        #region Instance Variables
        /// <summary>
        /// A list of connected devices that were resent from the last call  to the LoadDeviceList() function
        /// </summary>
        private DeviceList[] mConnectedDevices;

        /// <summary>
        /// The number of connected devices
        /// </summary>
        private uint mDeviceCount = 0;

        /// <summary>
        /// The last FTDI status message result from the last device call
        /// </summary>
        private FtStatus mFtStatus = FtStatus.FT_OK;

        /// <summary>
        /// The driver handle of the open device
        /// </summary>
        private void* mFtHandle;

        /// <summary>
        /// Timer used to poll for the device count
        /// </summary>
        private System.Timers.Timer mDeviceCountTimer;

        /// <summary>
        /// Ftdi driver device info for all attached devices
        /// </summary>
        private FtdiDeviceInfo[] mFtdiDevices = new FtdiDeviceInfo[0];

        /// <summary>
        /// The last FTDI2XX.Net return code
        /// </summary>
        private ReturnCodes mReturnCode = ReturnCodes.FtNet_OK;

        /// <summary>
        /// Non-zero when the physical device is open
        /// </summary>
        private bool mIsOpen = false;

        /// <summary>
        /// The version # of this assembly
        /// </summary>
        private string mMyAssemblyVer = "";

        /// <summary>
        /// A short description about this assembly
        /// </summary>
        private string mAssemblyDescription = "";

        /// <summary>
        /// The current recieve timeout
        /// </summary>
        private uint mRxTimeOut = 0;

        /// <summary>
        /// The current transmit timeout
        /// </summary>
        private uint mTxTimeOut = 0;

        /// <summary>
        /// The previous device count from the last call to GetDeviceCount()
        /// </summary>
        private uint mLastDeviceCount = 0;

        /// <summary>
        /// True when the we let the timer pole for device count
        /// </summary>
        private bool mPollForDeviceCount = false;

        /// <summary>
        /// Filter to select the type of device(s). Use this to limit access to only the type of device you want to use
        /// </summary>
        private FT_Device mGetDeviceCountFilter = FT_Device.FT_ALL;

        /// <summary>
        /// debug msg to try to figure out what is going on
        /// </summary>
        private string mDebugMsg = "";

        /// <summary>
        /// True when debug messages are collected
        /// </summary>
        private bool mDebugMode = false;

        #endregion Instance Variables

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SharpFTD2XX()
        {
            // constructor stuff
            Init();
        }

        /// <summary>
        /// Constructor, with parameters
        /// </summary>
        /// <param name="pollDeviceCount">A boolean here indicates if you want to have the device count polled</param>
        /// <param name="DeviceTypeFilter">Set filter to select the type(s) of device(s) to detect/use</param>
        public SharpFTD2XX(bool pollDeviceCount, FT_Device DeviceTypeFilter)
        {
            mPollForDeviceCount = pollDeviceCount;		// yes, I want to poll for the device count
            mGetDeviceCountFilter = DeviceTypeFilter;	// optional filter to spec out the devices that we want to count
            // constructor stuff
            Init();
        }

        #endregion Constructors

        #region Public_Methods
        /// <summary>
        /// Perform device(s) init after boot or device disconnection
        /// </summary>
        private void Init()
        {
            mDebugMsg = "";
            if (mDebugMode)
            {
                mDebugMsg += ("PollForDeviceCount = " + mPollForDeviceCount.ToString() + "\r\n");
            }

            // init instance variables	
            mReturnCode = ReturnCodes.FtNet_OK;
            mIsOpen = false;

            // establish a device count timer
            mDeviceCountTimer = new System.Timers.Timer(1000.0);		// 1000 ms interval
            mDeviceCountTimer.Stop();							// don't start it yet
            mDeviceCountTimer.Enabled = false;					// don't start it yet
            mDeviceCountTimer.Elapsed += new ElapsedEventHandler(this.mDeviceCountTimer_Elapsed);

            // test connect status
            if (mPollForDeviceCount == true)
            {
                uint DeviceCount = GetDeviceCount();

                if (mLastDeviceCount != DeviceCount)
                {
                    // device count changed
                    // call the optional delegate if we have one
                    if (DeviceCountChanged != null)
                    {
                        DeviceCountChanged(mLastDeviceCount, DeviceCount);
                    }
                }

                // start the timer, it will operate in background.
                mDeviceCountTimer.Start();
                mDeviceCountTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Poll the device count and raise DeviceCountChanged when it changes
        /// </summary>
        private void mDeviceCountTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // hold the timer while we check the device count
            mDeviceCountTimer.Stop();
            mDeviceCountTimer.Enabled = false;

            uint previousCount = mLastDeviceCount;
            try
            {
                uint newCount = GetDeviceCount();
                if (mLastDeviceCount != newCount)
                {
                    mLastDeviceCount = newCount;
                    if (DeviceCountChanged != null)
                    {
                        DeviceCountChanged(previousCount, newCount);
                    }
                }
            }
            catch
            {
                // ignore errors while polling, try again on the next tick
            }
            finally
            {
                if (mPollForDeviceCount == true)
                {
                    mDeviceCountTimer.Start();
                    mDeviceCountTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Get/Set collecting of debug messages
        /// </summary>
        public bool DebugMode
        {
            get { return mDebugMode; }
            set { mDebugMode = value; }
        }

        /// <summary>
        /// Get the debug string
        /// </summary>
        public string DebugMsg
        {
            get { return mDebugMsg; }
        }

        /// <summary>
        /// This points to the hardware device we want to use.
        /// The raw value of the driver handle of the open device.
        /// </summary>
        public long FtHandleValue
        {
            get { return (long)mFtHandle; }
        }

        /// <summary>
        /// Get the current receive timeout
        /// </summary>
        public uint RX_TimeOut
        {
            get { return mRxTimeOut; }
        }

        /// <summary>
        /// Get the current transmit tomeout
        /// </summary>
        public uint TX_TimeOut
        {
            get { return mTxTimeOut; }
        }

        /// <summary>
        /// Get/Set the DLL to poll for the number of devices connected.
        /// An event device count changed will be generated only when this timer is enabled
        /// </summary>
        public bool PollForDeviceCount
        {
            get { return mPollForDeviceCount; }
            set
            {
                mPollForDeviceCount = value;
                if (value == true)
                {
                    // enable timer time trigger polling
                    mDeviceCountTimer.Start();
                    mDeviceCountTimer.Enabled = true;
                }
                else
                {
                    mDeviceCountTimer.Stop();
                    mDeviceCountTimer.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Returns the number of devices connected.
        /// </summary>
        public uint DeviceCount
        {
            get { return mDeviceCount; }
        }

        /// <summary>
        /// Return status from the last function called.
        /// </summary>
        public ReturnCodes LastReturnCode
        {
            get { return mReturnCode; }
        }

        /// <summary>
        /// The FTDI status code return value from the last call to an FTDI function.
        /// </summary>
        public FtStatus LastFtStatusMessage
        {
            get { return mFtStatus; }
        }

        /// <summary>
        /// Returns true if the device is currently open
        /// </summary>
        public bool DeviceIsOpen
        {
            get { return mIsOpen; }
        }

        /// <summary>
        /// Return an array of connected devices
        /// </summary>
        public DeviceList[] ConnectedDevices
        {
            get
            {
                return mConnectedDevices;
            }
        }

        /// <summary>
        /// Get the version # of this assembly
        /// </summary>
        public string AssemblyFileVersion
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), false);
                if (attributes.Length == 0)
                {
                    mMyAssemblyVer = "";
                }
                else
                {
                    System.Reflection.AssemblyFileVersionAttribute myFv = (AssemblyFileVersionAttribute)attributes[0];
                    mMyAssemblyVer = myFv.Version;
                }
                return mMyAssemblyVer;
            }
        }

        /// <summary>
        /// Get a descrip of this assembly
        /// </summary>
        public string AssemblyDescription
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    mAssemblyDescription = "";
                }
                else
                {
                    AssemblyDescriptionAttribute myDesc = ((AssemblyDescriptionAttribute)attributes[0]);
                    mAssemblyDescription = myDesc.Description;
                }
                return mAssemblyDescription;
            }
        }

        /// <summary>
        /// Set/Get the device type "filter" when generating a new device count
        /// </summary>
        public FT_Device GetDeviceCountFilter
        {
            get { return mGetDeviceCountFilter; }
            set { mGetDeviceCountFilter = value; }
        }

        /// <summary>
        /// Get the device info details found by the LoadDeviceList(FT_Device) function.
        /// </summary>
        public FtdiDeviceInfo[] FtdiDevices
        {
            get { return mFtdiDevices; }
        }

        /// <summary>
        /// Use this delegate if you want to know when the device count changes. Safers than polling.
        /// The new device count is typically the previous count +1 when a device is plugged in and
        /// the previous count -1 when a device is unplugged.
        /// </summary>
        /// <param name="PerviousCount">This is the value of the previous device count</param>
        /// <param name="NewCount">This is the value of the new device count</param>
        public delegate void DeviceCountChangedEventHandler(uint PerviousCount, uint NewCount);

        /// <summary>
        /// Use this delegate if you want to know when the device count changes. Safer than polling.
        /// The new device count is typically the previous count +1 when a device is plugged in and
        /// the previous count -1 when a device is unplugged.
        /// </summary>
        public event DeviceCountChangedEventHandler DeviceCountChanged;

        #region OpenMethods
        /// <summary>
        /// This will open a device based on if you know the Location ID.
        /// </summary>
        /// <param name="DeviceLocation">A valid 32 bit Integer, non-zero to indicate a device location value. Use other
        /// method calls to find this number first, or enumerate thru all possible locations to form a device list.
        /// Pass this value when you call this method. This method is usefull when multiple devices are connected
        /// and the application needs to select and open a specific one of the devices. It is convenient if the
        /// same device is always attached to the same location.</param>
        /// <returns>True if device is opened and a non-zero device handle is retrieved</returns>
        public bool OpenDevice(Int64 DeviceLocation)
        {
            uint mOpenExFlags;

            try
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Open Device(long) DeviceLoc:" + DeviceLocation.ToString() + " ");
                }
                mReturnCode = ReturnCodes.FtNet_OK;

                // open the device
                mOpenExFlags = (uint)FtOpenExFlags.FT_OPEN_BY_LOCATION;

                fixed (void* hftPtr = &mFtHandle)
                {
                    mFtStatus = (FtStatus)
                        (FT_OpenEx((void*)DeviceLocation, mOpenExFlags, hftPtr /* set to the open instance of the device */ ));
                }

                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + " FtHandle 0X" + ((Int64)mFtHandle).ToString("X4") + "\r\n");
                }

                if (mFtStatus != FtStatus.FT_OK)
                {
                    mIsOpen = false;
                    return false;
                }

                mIsOpen = true;
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// This will open the device based on if you know the serial number. The serial number is generally printed on the device
        /// or you can call LoadDeviceList() and enumerate thru all of the connected devices.
        /// Passing a string value in place of a number. Either one works, as default.
        /// </summary>
        /// <param name="DeviceSerialNumber">Pass the serial number of the device you wish to communicate with. Must match EXACTLY!</param>
        /// <returns>True if device is opened and a non-zero device handle is retrieved</returns>
        public bool OpenDevice(string DeviceSerialNumber)
        {
            uint mOpenExFlags;

            try
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Open Device(string) Device SN:" + DeviceSerialNumber.ToString() + " ");
                }
                mReturnCode = ReturnCodes.FtNet_OK;

                // open the device
                mOpenExFlags = (uint)FtOpenExFlags.FT_OPEN_BY_SERIAL_NUMBER;

                fixed (void* hftPtr = &mFtHandle)
                {
                    byte[] pb = System.Text.Encoding.ASCII.GetBytes(DeviceSerialNumber);
                    fixed(byte* pbPtr = pb)
                    {
                        // call me paranoid, this is the safe way to make a pointer out of a string
                        mFtStatus = (FtStatus)
                            (FT_OpenEx((void*)pbPtr, mOpenExFlags, hftPtr /* set to the open instance of the device */ ));
                    }
                }

                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + " FtHandle 0X" + ((Int64)mFtHandle).ToString("X4") + "\r\n");
                }

                if (mFtStatus != FtStatus.FT_OK)
                {
                    mIsOpen = false;
                    return false;
                }

                mIsOpen = true;
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Open the device, from an int value...
        /// We build a couple versions of the DLL wrapper to help port over legacy code.
        /// This opens the device at the given index of the driver's device list.
        /// </summary>
        /// <param name="Device">Device index</param>
        /// <returns>True if device is opened and a non-zero device handle is retrieved</returns>
        public bool OpenDevice(int Device)
        {
            try
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Open Device(int) Device:" + Device.ToString() + " ");
                }
                mReturnCode = ReturnCodes.FtNet_OK;

                // open the device
                fixed (void* hftPtr = &mFtHandle)
                {
                    mFtStatus = ((FtStatus)
                        (FT_Open(Device, hftPtr /* set to the open instance of the device */ )));
                }

                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + " FtHandle 0X" + ((Int64)mFtHandle).ToString("X4") + "\r\n");
                }

                if (mFtStatus != 0)
                {
                    mIsOpen = false;
                    return false;
                }

                mIsOpen = true;
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }
        #endregion openMethods

        #region DeviceListMethods
        /// <summary>
        /// Load the list of connected devices with their location IDs.
        /// </summary>
        /// <returns>true if at least one device was found</returns>
        public bool LoadDeviceList()
        {
            try
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("LoadDeviceList() ");
                }
                mReturnCode = ReturnCodes.FtNet_OK;

                uint numDevices = 0;
                uint[] locations = new uint[64];
                mDeviceCount = 0;
                uint listFlags = (uint)FtListDevices.FT_LIST_ALL | (uint)FtOpenExFlags.FT_OPEN_BY_LOCATION;

                fixed (uint* locPtr = locations)
                {
                    mFtStatus = (FtStatus)(FT_ListDevices((void*)locPtr, (void*)&numDevices, listFlags));
                }

                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + " - Device Count: " + numDevices.ToString() + "\r\n");
                }

                if (numDevices == 0 || mFtStatus != FtStatus.FT_OK)
                {
                    mDeviceCount = 0;
                    mConnectedDevices = new DeviceList[0];
                    return false;
                }

                mDeviceCount = numDevices;
                mConnectedDevices = new DeviceList[numDevices];
                for (int i = 0; i < numDevices; i++)
                {
                    mConnectedDevices[i].DeviceLocation = locations[i];
                }
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Get the serial number of the device at the given index of the driver's device list.
        /// </summary>
        /// <param name="DeviceLocation">Index of the device</param>
        /// <param name="SerialNumberOut">Serial number of the device, empty on failure</param>
        /// <returns>true if the serial number was read</returns>
        public bool LoadDeviceList(uint DeviceLocation, out string SerialNumberOut)
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;

                byte[] serialBuffer = new byte[64];
                uint deviceIndex = DeviceLocation;
                uint listFlags = (uint)FtListDevices.FT_LIST_BY_INDEX | (uint)FtOpenExFlags.FT_OPEN_BY_SERIAL_NUMBER;

                fixed (byte* snPtr = &serialBuffer[0])
                {
                    mFtStatus = (FtStatus)(FT_ListDevices((void*)deviceIndex, (void*)snPtr, listFlags));
                }

                if (mFtStatus != FtStatus.FT_OK)
                {
                    SerialNumberOut = "";
                    return false;
                }

                SerialNumberOut = System.Text.Encoding.ASCII.GetString(serialBuffer);
                int terminator = SerialNumberOut.IndexOf('\0');
                if (terminator >= 0)
                {
                    SerialNumberOut = SerialNumberOut.Substring(0, terminator);
                }
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Load the device info details of all connected devices of the given type.
        /// </summary>
        /// <param name="DeviceTypeFilter">Type of device to list, or FT_ALL for all devices</param>
        /// <returns>true if at least one matching device was found</returns>
        public bool LoadDeviceList(FT_Device DeviceTypeFilter)
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;

                uint numDevices = 0;
                uint deviceType = 0;
                uint deviceId = 0;
                uint locId = 0;
                byte[] description = new byte[64];
                byte[] serialNumber = new byte[16];
                IntPtr handle = IntPtr.Zero;
                uint flags = 0;
                ArrayList foundDevices = new ArrayList();
                mDeviceCount = 0;

                mFtStatus = (FtStatus)(FT_CreateDeviceInfoList((void*)&numDevices));
                if (numDevices == 0 || mFtStatus != FtStatus.FT_OK)
                {
                    mDeviceCount = 0;
                    mConnectedDevices = new DeviceList[0];
                    return false;
                }

                for (uint index = 0; index < numDevices; index++)
                {
                    for (int n = 0; n < description.Length; n++)
                    {
                        description[n] = 0;
                    }

                    fixed (byte* descPtr = &description[0])
                    {
                        fixed (byte* snPtr = &serialNumber[0])
                        {
                            mFtStatus = (FtStatus)(FT_GetDeviceInfoDetail(index, &flags, &deviceType, &deviceId, &locId, (void*)snPtr, (void*)descPtr, ref handle));
                        }
                    }

                    if (deviceType == (uint)DeviceTypeFilter || DeviceTypeFilter == FT_Device.FT_ALL)
                    {
                        FtdiDeviceInfo info = new FtdiDeviceInfo();
                        info.DeviceIndex = index;
                        info.DeviceLocation = locId;
                        info.DeviceId = deviceId;
                        info.DeviceType = (FT_Device)deviceType;
                        info.Description = "";
                        for (int n = 0; n < description.Length && description[n] != 0; n++)
                        {
                            info.Description += ((char)description[n]).ToString();
                        }
                        info.SerialNumber = "";
                        for (int n = 0; n < serialNumber.Length && serialNumber[n] != 0; n++)
                        {
                            info.SerialNumber += ((char)serialNumber[n]).ToString();
                        }
                        info.FtHandle = handle;
                        foundDevices.Add(info);
                    }
                }

                mFtdiDevices = new FtdiDeviceInfo[foundDevices.Count];
                foundDevices.CopyTo(mFtdiDevices);

                mConnectedDevices = new DeviceList[mFtdiDevices.Length];
                mDeviceCount = (uint)mConnectedDevices.Length;
                for (int i = 0; i < mConnectedDevices.Length; i++)
                {
                    mConnectedDevices[i].DeviceLocation = mFtdiDevices[i].DeviceLocation;
                    mConnectedDevices[i].DeviceSerialNumber = mFtdiDevices[i].SerialNumber;
                    mConnectedDevices[i].DeviceIndex = mFtdiDevices[i].DeviceIndex;
                    mConnectedDevices[i].FtHandle = mFtdiDevices[i].FtHandle;
                }

                if (mFtdiDevices.Length == 0)
                {
                    return false;
                }
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Count the connected devices that match the device count filter.
        /// While a device is still enumerating, the previous device count is returned.
        /// </summary>
        /// <returns>Number of matching devices</returns>
        public uint GetDeviceCount()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;

                bool enumerating = false;
                uint numDevices = 0;
                uint deviceType = 0;
                uint listCount = CreateDeviceInfoList();

                if (listCount != 0)
                {
                    if (mDebugMode == true)
                    {
                        mDebugMsg += ("DC = " + listCount.ToString() + "\r\n");
                    }

                    for (uint index = 0; index < listCount; index++)
                    {
                        if (GetDeviceInfoDetail(index, ref deviceType))
                        {
                            if (mDebugMode == true)
                            {
                                mDebugMsg += ("device type = " + deviceType.ToString() + "\r\n");
                            }

                            if (deviceType == (uint)FT_Device.FT_ENUMERATING)
                            {
                                enumerating = true;
                                break;
                            }

                            if (deviceType == (uint)mGetDeviceCountFilter || mGetDeviceCountFilter == FT_Device.FT_ALL)
                            {
                                numDevices++;
                            }
                        }
                    }
                }

                if (mDebugMode == true)
                {
                    mDebugMsg += ("NumDevices = " + numDevices.ToString() + "\r\n");
                }

                if (enumerating)
                {
                    numDevices = mLastDeviceCount;
                }
                return numDevices;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Have the driver build its device info list.
        /// </summary>
        /// <returns>Number of devices in the list</returns>
        public uint CreateDeviceInfoList()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;

                uint numDevices = 0;
                mDeviceCount = 0;

                mFtStatus = (FtStatus)(FT_CreateDeviceInfoList((void*)&numDevices));
                if (numDevices == 0 || mFtStatus != FtStatus.FT_OK)
                {
                    mDeviceCount = 0;
                    mConnectedDevices = new DeviceList[0];
                    return numDevices;
                }
                mDeviceCount = numDevices;
                return numDevices;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Get the device type of an entry in the driver's device info list.
        /// A device of unknown type without a location is reported as FT_ENUMERATING.
        /// </summary>
        /// <param name="deviceIndex">Index in the device info list</param>
        /// <param name="DeviceType">Device type, 0 on failure</param>
        /// <returns>true if the details were read</returns>
        public bool GetDeviceInfoDetail(uint deviceIndex, ref uint DeviceType)
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;

                uint deviceType = 0;
                uint deviceId = 0;
                uint locId = 0;
                byte[] description = new byte[64];
                byte[] serialNumber = new byte[16];
                IntPtr handle = IntPtr.Zero;
                uint flags = 0;
                string serialText = "";
                string descriptionText = "";

                fixed (byte* descPtr = &description[0])
                {
                    fixed (byte* snPtr = &serialNumber[0])
                    {
                        mFtStatus = (FtStatus)(FT_GetDeviceInfoDetail(deviceIndex, &flags, &deviceType, &deviceId, &locId, (void*)snPtr, (void*)descPtr, ref handle));
                    }
                }

                if (mDebugMode == true)
                {
                    for (int n = 0; n < serialNumber.Length; n++)
                    {
                        if (serialNumber[n] == 0)
                        {
                            break;
                        }
                        serialText += ((char)serialNumber[n]).ToString();
                    }
                    for (int n = 0; n < description.Length; n++)
                    {
                        if (description[n] == 0)
                        {
                            break;
                        }
                        descriptionText += ((char)description[n]).ToString();
                    }
                    mDebugMsg += ("device index = " + deviceIndex.ToString() + "\r\n");
                    mDebugMsg += ("Flags = " + flags.ToString("X") + "\r\n");
                    mDebugMsg += ("Device Type = " + deviceType.ToString("X") + "\r\n");
                    mDebugMsg += ("Device Id = " + deviceId.ToString("X") + "\r\n");
                    mDebugMsg += ("Device Loc Id = " + locId.ToString("X") + "\r\n");
                    mDebugMsg += ("Serial# = " + serialText + "\r\n");
                    mDebugMsg += ("Desc = " + descriptionText + "\r\n");
                    mDebugMsg += ("FTHandel = " + handle.ToString("X") + "\r\n");
                }

                if (mFtStatus != FtStatus.FT_OK)
                {
                    DeviceType = 0;
                    return false;
                }

                if (locId == 0 && deviceType == (uint)FT_Device.FT_DEVICE_UNKNOWN)
                {
                    DeviceType = (uint)FT_Device.FT_ENUMERATING;
                }
                else
                {
                    DeviceType = deviceType;
                }
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Get the serial number of the device at the given index of the driver's device list.
        /// </summary>
        /// <param name="DeviceIndex">Index of the device</param>
        /// <param name="SerialNumberOut">Serial number of the device, empty on failure</param>
        /// <returns>true if the serial number was read</returns>
        public bool GetSerialNumber(long DeviceIndex, out string SerialNumberOut)
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;

                byte[] serialBuffer = new byte[64];
                long deviceIndex = DeviceIndex;
                uint listFlags = (uint)FtListDevices.FT_LIST_BY_INDEX | (uint)FtOpenExFlags.FT_OPEN_BY_SERIAL_NUMBER;

                fixed (byte* snPtr = &serialBuffer[0])
                {
                    mFtStatus = (FtStatus)(FT_ListDevices((void*)deviceIndex, (void*)snPtr, listFlags));
                }

                if (mFtStatus != FtStatus.FT_OK)
                {
                    SerialNumberOut = "";
                    return false;
                }

                SerialNumberOut = System.Text.Encoding.ASCII.GetString(serialBuffer);
                int terminator = SerialNumberOut.IndexOf('\0');
                if (terminator >= 0)
                {
                    SerialNumberOut = SerialNumberOut.Substring(0, terminator);
                }
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }
        #endregion DeviceListMethods

        #region Calls in an open device context
        /// <summary>
        /// Clear the Data Terminal Ready (DTR) control signal on the device line.
        /// This is a position sense low signal. This is sometimes used to place the
        /// attached device in to reset mode with an active low.
        /// </summary>
        /// <returns>true if Clearing the data is Sucesssful</returns>
        public bool ClearDtr()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;
                mFtStatus = (FtStatus)(FT_ClrDtr(mFtHandle));
                if (mFtStatus != FtStatus.FT_OK)
                {
                    return false;
                }

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Set the Data Terminal Ready (DTR) control signal on the device.
        /// This is a position sense high signal.
        /// </summary>
        /// <returns>true if DTR control signal is Sucesssful</returns>
        public bool SetDtr()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;
                mFtStatus = (FtStatus)(FT_SetDtr(mFtHandle));
                if (mFtStatus != FtStatus.FT_OK)
                {
                    return false;
                }

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Clear the Ready To Send (RTS) control signal on the device.
        /// This is a position sense low signal.
        /// </summary>
        /// <returns>true if Clearing the RTS signal is Sucesssful</returns>
        public bool ClearRts()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;
                mFtStatus = (FtStatus)(FT_ClrRts(mFtHandle));
                if (mFtStatus != FtStatus.FT_OK)
                {
                    return false;
                }

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Set the Ready To Send (RTS) control signal on the device.
        /// This is a position sense high signal.
        /// </summary>
        /// <returns>true if RTS control signal is Sucesssful</returns>
        public bool SetRts()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;
                mFtStatus = (FtStatus)(FT_SetRts(mFtHandle));
                if (mFtStatus != FtStatus.FT_OK)
                {
                    return false;
                }

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Attempt to clear any error detect excptions in the FTDI driver 
        /// by resetting the hardware and re-establish a com session
        /// </summary>
        /// <returns>true if the port was cycled and the device and port were reset</returns>
        public bool HardRestPort()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;
                mFtStatus = (FtStatus)(FT_CyclePort(mFtHandle));
                if (mFtStatus != FtStatus.FT_OK)
                {
                    return false;
                }
                mFtStatus = (FtStatus)(FT_ResetDevice(mFtHandle));
                if (mFtStatus != FtStatus.FT_OK)
                {
                    return false;
                }
                mFtStatus = (FtStatus)(FT_ResetPort(mFtHandle));
                if (mFtStatus != FtStatus.FT_OK)
                {
                    return false;
                }
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Attempt to clear any error detect excptions in the FTDI driver 
        /// by resetting the hardware and re-establish a com session
        /// </summary>
        /// <returns>true if port is sucessfully cycled</returns>
        public bool CyclePort()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;
                mFtStatus = (FtStatus)(FT_CyclePort(mFtHandle));
                if (mFtStatus != FtStatus.FT_OK)
                {
                    return false;
                }

                if (mLastDeviceCount > 0)
                    --mLastDeviceCount;
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Rescan devices and update driver device info
        /// </summary>
        /// <returns>true if sucessfully re-scanned</returns>
        public bool ReScanDevices()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;

                mFtStatus = (FtStatus)(FT_Rescan());
                if (mFtStatus != FtStatus.FT_OK)
                {
                    return false;
                }

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Reset the device immedietly
        /// </summary>
        public bool ResetDevice()
        {
            try
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("ResetDevice() ");
                }

                mReturnCode = ReturnCodes.FtNet_OK;

                mFtStatus = (FtStatus)(FT_ResetDevice(mFtHandle));
                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + " FtHandle 0X" + ((Int64)mFtHandle).ToString("X4") + "\r\n");
                }

                if (mFtStatus != FtStatus.FT_OK)		//this is the way DLL calls let us know that something broke
                {
                    return false;
                }
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Closes the physical device.
        /// </summary>
        /// <returns>true if the device was closed</returns>
        public bool CloseDevice()
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;

                // close the device....				
                mFtStatus = (FtStatus)(FT_Close(mFtHandle));
                if (mFtStatus != FtStatus.FT_OK)
                {
                    mIsOpen = true;
                    return false;
                }

                mIsOpen = false;
                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Purge the TX or RX communication buffers.
        /// </summary>
        /// <param name="PurgeMask">What buffer(s) to purge</param>
        /// <returns>true if purge function succeeded</returns>
        public bool PurgeBuffers(FtPurge PurgeMask)
        {
            try
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("PurgeBuffers() Mask= " + PurgeMask.ToString() + " FtHandle 0X" + ((Int64)mFtHandle).ToString("X4") + " ");
                }

                mReturnCode = ReturnCodes.FtNet_OK;

                // call the external DLL function
                mFtStatus = (FtStatus)(FT_Purge(mFtHandle, PurgeMask));
                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + "\r\n");
                }
                if (mFtStatus != 0)
                {
                    return false;
                }

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Sets read and write timeouts for the driver.
        /// </summary>
        /// <param name="RxTimeOut">receive timeout in mS</param>
        /// <param name="TxTimeout">transmit timeout in mS</param>
        /// <returns>true if setTimeout function succeeded</returns>
        public bool SetTimeOuts(uint RxTimeOut, uint TxTimeout)
        {
            try
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("SetTimeOuts() - RX: " + RxTimeOut.ToString() + " TX: " + TxTimeout.ToString() + " FtHandle 0X" + ((Int64)mFtHandle).ToString("X4") + " ");
                }

                mReturnCode
                    = ReturnCodes.FtNet_OK;

                mFtStatus = (FtStatus)(FT_SetTimeouts(
                    mFtHandle,
                    RxTimeOut,
                    TxTimeout
                ));
                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + "\r\n");
                }
                if (mFtStatus != 0)
                {
                    return false;
                }
                // set the instance variables...
                mRxTimeOut = RxTimeOut;
                mTxTimeOut = TxTimeout;

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        #region WriteMethods
        /// <summary>
        /// Sets the baud rate for the device.
        /// </summary>
        /// <param name="BaudRate">Baud rate value</param>
        /// <returns>true if set baud rate is successful</returns>
        public bool SetBaudRate(uint BaudRate)
        {
            try
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("SetBaudRate() BaudRate = " + BaudRate.ToString() + " FtHandle 0X" + ((Int64)mFtHandle).ToString("X4") + " ");
                }
                mReturnCode = ReturnCodes.FtNet_OK;

                // call DLL and set the baud rate value in the driver
                mFtStatus = (FtStatus)(FT_SetBaudRate(
                    mFtHandle,
                    BaudRate));
                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + "\r\n");
                }
                if (mFtStatus != 0)
                {
                    return false;
                }

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Change the control settings to word length, number of stop bits and parity for the Device. 
        /// </summary>
        /// <param name="WordLen">Word length (data bits)</param>
        /// <param name="StopBits">Number of stop bits</param>
        /// <param name="Parity">Parity selection. The default selection is no parity</param>
        /// <returns>true if controls were successfully set</returns>
        public bool SetDataCharacteristics(FtWordLengths WordLen, FtStopBits StopBits, FtParity Parity)
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;
                mFtStatus = (FtStatus)(FT_SetDataCharacteristics(mFtHandle, WordLen, StopBits, Parity));
                if (mFtStatus != 0)
                {
                    return false;
                }

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }

        }

        /// <summary>
        /// Change the flow control settings for the device. 
        /// </summary>
        /// <param name="FlowControl">XonXoff method, or RtsCts , DtrDtr, None hardware control selections</param>
        /// <param name="XonChar">Software Xon character</param>
        /// <param name="XoffChar">Software Xoff character</param>
        /// <returns>true if flow control set successful</returns>
        public bool SetFlowControl(FtFlowControl FlowControl, UInt16 XonChar, UInt16 XoffChar)
        {
            try
            {
                mReturnCode = ReturnCodes.FtNet_OK;

                // call the DLL
                mFtStatus = (FtStatus)(FT_SetFlowControl(mFtHandle, FlowControl, XonChar, XoffChar));
                if (mFtStatus != 0)
                {
                    return false;
                }

                return true;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Write a buffer of bytes to the device.
        /// </summary>
        /// <param name="FileIn">Bytes to write</param>
        /// <returns>number of bytes written, 0 on failure</returns>
        public uint Write(ref byte[] FileIn)
        {
            try
            {
                string dataHex = "";
                uint bytesWritten;
                int bytesToWrite;

                if (mDebugMode == true)
                {
                    for (int i = 0; i < FileIn.Length && i < 25; i++)
                    {
                        dataHex += FileIn[i].ToString("X2");
                    }
                    mDebugMsg += ("Write(byte[]) Size: " + FileIn.Length.ToString() + " Tx To: " + mTxTimeOut.ToString() + " FtHandle 0X" + ((Int64)mFtHandle).ToString("X4") + " ");
                }

                bytesWritten = 0;
                mReturnCode = ReturnCodes.FtNet_OK;
                bytesToWrite = FileIn.Length;

                fixed (byte* bufPtr = &FileIn[0])
                {
                    mFtStatus = (FtStatus)(FT_Write(mFtHandle, bufPtr, (uint)bytesToWrite, &bytesWritten));
                }

                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + " - Bytes written: 0x" + bytesWritten.ToString("X4") + " " + dataHex + "\r\n");
                }

                if (mFtStatus != 0)
                {
                    return 0;
                }
                return bytesWritten;
            }
            catch (System.DllNotFoundException e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Write a single char to the device.
        /// </summary>
        /// <param name="FileIn">char value</param>
        /// <returns>number of bytes written, 0 on failure</returns>
        public uint Write(char FileIn)
        {
            try
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Write(char) Char: " + FileIn.ToString() + " ");
                }

                uint bytesWritten = 0;
                mReturnCode = ReturnCodes.FtNet_OK;

                byte[] cbuf = new byte[1];
                cbuf[0] = (byte)FileIn;
                fixed (byte* fcbPtr = &cbuf[0])
                {
                    mFtStatus = (FtStatus)(FT_Write(mFtHandle, fcbPtr, 1, &bytesWritten));
                }

                if (mDebugMode == true)
                {
                    mDebugMsg += (mFtStatus.ToString() + " - Bytes written: 0X" + bytesWritten.ToString("X4") + "\r\n");
                }

                if (mFtStatus != 0)
                {
                    return 0;
                }
                return bytesWritten;
            }
            catch (System.DllNotFoundException e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                if (mDebugMode == true)
                {
                    mDebugMsg += ("Exception: " + e.Message + "\r\n");
                }
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        #endregion WriteMethods

        #region ReadMethods
        /// <summary>
        /// Read bytes from the device into a buffer.
        /// </summary>
        /// <param name="FileOut">Buffer to read into</param>
        /// <param name="NumberOfBytesToRead">Number of bytes to read</param>
        /// <returns>number of bytes read, 0 on failure</returns>
        public uint Read(ref byte[] FileOut, uint NumberOfBytesToRead)
        {
            try
            {
                string dataHex = "";

                if (mDebugMode == true)
                {
                    mDebugMsg += ("Read() FileOut Size: " + FileOut.Length.ToString() + " Rx To: " + mRxTimeOut.ToString() + " FtHandle 0X" + ((Int64)mFtHandle).ToString("X4") + " ");
                }

                uint bytesRead = 0;
                mReturnCode = ReturnCodes.FtNet_OK;

                if (NumberOfBytesToRead > FileOut.Length)
                {
                    NumberOfBytesToRead = (uint)FileOut.Length;
                }

                fixed (byte* bufPtr = &FileOut[0])
                {
                    mFtStatus = (FtStatus)(FT_Read(mFtHandle, bufPtr, NumberOfBytesToRead, &bytesRead));
                }

                if (mDebugMode == true)
                {
                    if (FileOut != null && FileOut.Length != 0)
                    {
                        for (int i = 0; i < FileOut.Length && i < 25; i++)
                        {
                            dataHex += FileOut[i].ToString("X2");
                        }
                    }
                    else
                    {
                        dataHex = "Nothing read";
                    }
                    mDebugMsg += (mFtStatus.ToString() + " - Bytes read: 0X" + bytesRead.ToString("X4") + " - Bytes To Read: 0X" + NumberOfBytesToRead.ToString("X4") + " " + dataHex + "\r\n");
                }

                if (mFtStatus != 0)
                {
                    return 0;
                }
                return bytesRead;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Read a single char from the device.
        /// </summary>
        /// <param name="CharOut">char value</param>
        /// <returns>number of chars return</returns>
        public uint ReadChar(ref char CharOut)
        {
            try
            {
                uint bytesRead = 0;

                mReturnCode = ReturnCodes.FtNet_OK;

                byte[] cbuf = new byte[1];
                cbuf[0] = 0;
                fixed (byte* fcbPtr = &cbuf[0])
                {
                    mFtStatus = (FtStatus)(FT_Read(mFtHandle, fcbPtr, 1, &bytesRead));
                }
                if (mFtStatus != 0)
                {
                    return 0;
                }

                CharOut = Convert.ToChar(cbuf[0]);
                return bytesRead;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Returns the number of bytes ready in the RX FIFO queue.
        /// </summary>
        /// <param name="BytesReady">Bytes ready in the RX queue</param>
        /// <returns>FtStatus - 0 (FT_OK) if successful, otherwise non-zero value: See D2XX Spec doc for details</returns>
        public uint GetQueueStatus(ref uint BytesReady)
        {
            try
            {
                uint triggerLevel = 0;

                mReturnCode = ReturnCodes.FtNet_OK;

                // call the DLL
                mFtStatus = (FtStatus)(FT_GetQueueStatus(mFtHandle, &triggerLevel));
                BytesReady = triggerLevel;
                return (uint)mFtStatus;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }

        /// <summary>
        /// Get the COM port number assigned to the open device.
        /// </summary>
        /// <param name="Port">COM port number</param>
        /// <returns>FtStatus - 0 (FT_OK) if successful, otherwise non-zero value</returns>
        public uint GetComPortNumber(ref int Port)
        {
            try
            {
                int portNumber = 0;

                mReturnCode = ReturnCodes.FtNet_OK;

                // call the DLL
                mFtStatus = (FtStatus)(FT_GetComPortNumber(mFtHandle, ref portNumber));
                Port = portNumber;
                return (uint)mFtStatus;
            }
            catch (System.DllNotFoundException e)
            {
                mReturnCode = ReturnCodes.FtNet_DLLNotLoaded;
                throw e;
            }
            catch (System.Exception e)
            {
                mReturnCode = ReturnCodes.FtNet_GenericError;
                throw e;
            }
        }
        #endregion ReadMethods

        #endregion CallsInAnOpenDeviceContext
        #endregion PublicMethods
    }
}
