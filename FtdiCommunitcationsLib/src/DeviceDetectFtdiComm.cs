using System;
using System.Collections;
using System.Threading;
using FTD2XX_Net;
using FtdiCommunitcationsLib.DataClasses;
using FtdiCommunitcationsLib.Enums;
using IxnoRix;

namespace FtdiCommunitcationsLib
{
	/// <summary>
	/// Summary description for DeviceDetectFtdiComm.
	/// </summary>
	public class DeviceDetectFtdiComm
	{

        #region Public Events
        /// <summary>
        /// Event to send messages to display screen, 
        /// Msgs can include Ftdi error messages, 
        /// information while connecting to device, etc.
        /// </summary>
        public event DoApplicationEventsWithMessageAndReturnHandler DoEventsWithReturn;
        #endregion

        #region Public Methods
        /// <summary>
        /// This method detects all connected ftdi devices.
        /// Any ftdi 232 R device will be reported along with its single serial number.
        /// Any FTDi 2243H device will have possibly 2 serial numbers, A and B for each
        /// port on the device.
        /// </summary>
        /// <returns>ConnectedDeviceInfo[] array detailing all connected FTDI Devices</returns>
        public ConnectedDeviceInfo[] GetConnectedDevices()
        {
            int NumberOfDevices = 0; // how many ftdi devices are available.
            mUserCanceled = false;
            ConnectedDeviceInfo[] ConnectedDevices = new ConnectedDeviceInfo[0];  // Array to store connected devices. This one will have only the devices
            // identified as Prirovik Devices.


            ArrayList ConnectedDeviceList = new ArrayList(); // this is a temporary list, will be used to store the connected devices.


            // first attempt to load all FTDi Devices of type FT232R, so we can get  abunch of info for each device connected.
            SharpFTD2XX ftdiDevice = new SharpFTD2XX();
            ftdiDevice.PollForDeviceCount = false;
            ftdiDevice.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_232R);

            // are any connected
            NumberOfDevices = ftdiDevice.FtdiDevices.Length;

            // No next, attempt to load FTDi devices of type 2243H, we can get a bunch of info on these devices also

            ftdiDevice.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_2232H);

            NumberOfDevices += ftdiDevice.FtdiDevices.Length;

            if(NumberOfDevices > 0)
            {
                // If User Canceled don't bother.
                if (DoEventsWithReturn != null)
                {
                    if (!mUserCanceled)
                    {
                        mUserCanceled = DoEventsWithReturn("Discovered " + NumberOfDevices.ToString() + " candidate USB device(s)...\r\nTesting for supported devices\\parts, this can take 10-15 seconds...\r\nPlease wait...");
                    }
                }

                Thread.Sleep(500);
                
                // now loop through the devices trying all possible device types,


                // first re-initialize ftdi object and load the FT232R devices.
                ftdiDevice = new SharpFTD2XX();
                ftdiDevice.PollForDeviceCount = false;
                ftdiDevice.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_232R);

                // inialize boolean flag to indicate device is or was connected.
                bool DeviceConnected = false;
                bool NeedToInitializeSpectrum = false;  // this is a soecial case where a spectrum connects while connecteding to another device.

              
                
                for (int Loop = 0; Loop < ftdiDevice.FtdiDevices.Length; Loop++)
                {

                    // Check for user canceled request.
                    if (DoEventsWithReturn != null)
                    {
                        if (!mUserCanceled)
                        {
                            mUserCanceled = DoEventsWithReturn("");
                        }
                    }

                    DeviceConnected = false;

                    ConnectedDeviceInfo connectedDevice = new ConnectedDeviceInfo();
                    // populate all ftdi info for new device.

                    connectedDevice.FtdiDeviceId = ftdiDevice.FtdiDevices[Loop].DeviceId;
                    connectedDevice.FtdiIndex = (int)ftdiDevice.FtdiDevices[Loop].DeviceIndex;
                    connectedDevice.FtdiLocation = (int)ftdiDevice.FtdiDevices[Loop].DeviceLocation;
                    connectedDevice.FtdiSerialNumber = ftdiDevice.FtdiDevices[Loop].SerialNumber;

                    InlineSpeedoFtdiComm inline = new InlineSpeedoFtdiComm();

                    for (int Loop1 = 0; Loop1 < 1; Loop1++ )
                    {
                        SerializationInfo serialInfo = new SerializationInfo();
                        DeviceConnected = inline.TestForConnectedInline(ftdiDevice.FtdiDevices[Loop].SerialNumber,ref serialInfo);

                        if (DeviceConnected)
                        {
                            connectedDevice.PrirovikDeviceType = PrirovikDeviceTypes.InlineSpeedoCalV1;
                            connectedDevice.DevicePartNumber = "Not Available";
                            connectedDevice.DeviceSerialNumber = "Not Available";


                            ConnectedDeviceList.Add(connectedDevice);

                            if (DoEventsWithReturn != null)
                            {
                                if (!mUserCanceled)
                                {
                                    mUserCanceled = DoEventsWithReturn("Found valid device " + ConnectedDeviceList.Count.ToString() + " part # " + connectedDevice.DevicePartNumber + " Serial # " + connectedDevice.DeviceSerialNumber + " ...\r\nPlease wait...");
                                }
                            }


                            break;
                        }
                        Thread.Sleep(250);
                    }


                    // Check for user canceled request.
                    if (DoEventsWithReturn != null)
                    {
                        if (!mUserCanceled)
                        {
                            mUserCanceled = DoEventsWithReturn("");
                        }
                    }

                    if (!DeviceConnected && !mUserCanceled)
                    {
                        // check for interceptor device

                        // it is not.  It may be an interceptor
                        InterceptorFtdiComm intercept = new InterceptorFtdiComm();

                        ConnectedDeviceTypes DeviceType = ConnectedDeviceTypes.NotSet;
                        
                        for(int Loop1 = 0;Loop1 < 1; Loop1++)
                        {
                            ProductionData prodData = new ProductionData();
                            DeviceType = intercept.TestForConnectedInterceptorDevice(ftdiDevice.FtdiDevices[Loop].SerialNumber,ref prodData);
                            
                            if (DeviceType == ConnectedDeviceTypes.Unknown ||
                                DeviceType == ConnectedDeviceTypes.NotSet)
                            {
                                DeviceConnected = false;
                            }
                            else
                            {
                                DeviceConnected = true;

                                // Most Common reason for a connection failure is because
                                // another program on the device has an open connection.


                                // is it app
                                if(DeviceType == ConnectedDeviceTypes.AppApplication ||
                                    DeviceType == ConnectedDeviceTypes.AppBootloader)
                                {
                                    connectedDevice.PrirovikDeviceType = PrirovikDeviceTypes.InterceptorApp;
                                    connectedDevice.DevicePartNumber = prodData.PartNumberForDisplay;
                                    connectedDevice.DeviceSerialNumber = prodData.SerialNumberForDisplay;

                                    ConnectedDeviceList.Add(connectedDevice);                                   
                                }
                                else
                                {
                                    // must be interceptor map.
                                    connectedDevice.PrirovikDeviceType = PrirovikDeviceTypes.InterceptorMap;                                   
                                    connectedDevice.DevicePartNumber = prodData.PartNumberForDisplay;
                                    connectedDevice.DeviceSerialNumber = prodData.SerialNumberForDisplay;

                                    ConnectedDeviceList.Add(connectedDevice);
                                }

                                if (DoEventsWithReturn != null)
                                {
                                    if (!mUserCanceled)
                                    {
                                        mUserCanceled = DoEventsWithReturn("Found valid device " + ConnectedDeviceList.Count.ToString() + " part # " + connectedDevice.DevicePartNumber + " Serial # " + connectedDevice.DeviceSerialNumber + " ...\r\nPlease wait...");
                                    }
                                }
                        

                                break;
                            }
                            Thread.Sleep(50);
                        }
                    }


                    // Check for user canceled request.
                    if (DoEventsWithReturn != null)
                    {
                        if (!mUserCanceled)
                        {
                            mUserCanceled = DoEventsWithReturn("");
                        }
                    }

                    if (!DeviceConnected && !mUserCanceled)
                    {

                        Pp4FtdiComm pp4 = new Pp4FtdiComm();
                        pp4.DoEventsWithReturn += new DoApplicationEventsWithMessageAndReturnHandler(pp4_DoEventsWithReturn);
                        
                        for (int Loop1 = 0; Loop1 < 1; Loop1++)
                        {
                            DeviceIdentificationInfoData devInfo;
                            devInfo = default(DeviceIdentificationInfoData);

                            Thread.Sleep(1000);
                            DeviceConnected = pp4.TestForConnectedPP4Device(ftdiDevice.FtdiDevices[Loop].SerialNumber, ref devInfo);
                            
                            if (DeviceConnected)
                            {
                                connectedDevice.PrirovikDeviceType = PrirovikDeviceTypes.PP4;
                                connectedDevice.DevicePartNumber = devInfo.PartNumber;
                                connectedDevice.DeviceSerialNumber = devInfo.SerialNumber;

                                ConnectedDeviceList.Add(connectedDevice);

                                if (DoEventsWithReturn != null)
                                {
                                    if (!mUserCanceled)
                                    {
                                        mUserCanceled = DoEventsWithReturn("Found valid device " + ConnectedDeviceList.Count.ToString() + " part # " + connectedDevice.DevicePartNumber + " Serial # " + connectedDevice.DeviceSerialNumber + " ...\r\nPlease wait...");
                                    }
                                }


                                break;
                            }
                            Thread.Sleep(50);
                        }

                    }
                }

                // Check for user canceled request.
                if (DoEventsWithReturn != null)
                {
                    if (!mUserCanceled)
                    {
                        mUserCanceled = DoEventsWithReturn("");
                    }
                }
                // now load the 2232H devices, loop through them looking for ReACT and A1 devices.

                ftdiDevice = new SharpFTD2XX();
                ftdiDevice.PollForDeviceCount = false;
                ftdiDevice.LoadDeviceList(SharpFTD2XX.FT_Device.FT_DEVICE_2232H);

                for (int Loop = 0; Loop < ftdiDevice.FtdiDevices.Length && !mUserCanceled; Loop++)
                {

                    // Check for user canceled request.
                    if (DoEventsWithReturn != null)
                    {
                        if (!mUserCanceled)
                        {
                            mUserCanceled = DoEventsWithReturn("");
                        }
                    }


                    DeviceConnected = false;
                    ConnectedDeviceInfo connectedDevice = new ConnectedDeviceInfo();
                    // populate all ftdi info for new device.
                    connectedDevice.FtdiDeviceId = ftdiDevice.FtdiDevices[Loop].DeviceId;
                    connectedDevice.FtdiIndex = (int)ftdiDevice.FtdiDevices[Loop].DeviceIndex;
                    connectedDevice.FtdiLocation = (int)ftdiDevice.FtdiDevices[Loop].DeviceLocation;
                    connectedDevice.FtdiSerialNumber = ftdiDevice.FtdiDevices[Loop].SerialNumber;

                    // Now attempt to connect to each device, We're using an FtdiComm of type XXXX for each here, then using 
                    // that classes test for connection method, this allows us to populate two different class instances.
                    // The ConnectedDeviceInfo is populated above with units from ftdiDevice object.
                    ReactFtdiComm react = new ReactFtdiComm(false);

                    for (int Loop1 = 0; Loop1 < 1 && !mUserCanceled; Loop1++)
                    {
                        ReactSharedObjects.ReactDeviceInfo reactDevInfo = new ReactSharedObjects.ReactDeviceInfo();

                        if (NeedToInitializeSpectrum)
                        {
                            Thread.Sleep(500);
                            NeedToInitializeSpectrum = false;
                        }

                        DeviceConnected = react.TestForReactDevice(ftdiDevice.FtdiDevices[Loop].SerialNumber, ref reactDevInfo);
                        
                        if (DeviceConnected)
                        {
                            connectedDevice.PrirovikDeviceType = PrirovikDeviceTypes.ReactApp;
                            connectedDevice.DevicePartNumber = reactDevInfo.PartNumber;
                            connectedDevice.DeviceSerialNumber = reactDevInfo.SerialNumber;

                            ConnectedDeviceList.Add(connectedDevice);

                            if (DoEventsWithReturn != null)
                            {
                                if (!mUserCanceled)
                                {
                                    mUserCanceled = DoEventsWithReturn("Found valid device " + ConnectedDeviceList.Count.ToString() + " part # " + connectedDevice.DevicePartNumber + " Serial # " + connectedDevice.DeviceSerialNumber + " ...\r\nPlease wait...");
                                }
                            }
                        

                            break;
                        }
                        Thread.Sleep(100);

                    }

                    react = null;
                    GC.Collect();

                    if (!DeviceConnected && !mUserCanceled)
                    {
                        for (int Loop1 = 0; Loop1 < 1 && !mUserCanceled; Loop1++)
                        {

                            // Check for user canceled request.
                            if (DoEventsWithReturn != null)
                            {
                                if (!mUserCanceled)
                                {
                                    mUserCanceled = DoEventsWithReturn("");
                                }
                            }

                            string serialNumber;
                            string partNumber;
                            bool IsSpectrum;

                            DeviceConnected = TestForConnectedA1Device(ftdiDevice.FtdiDevices[Loop].SerialNumber,out serialNumber, out partNumber, out IsSpectrum);

                            if (DeviceConnected)
                            {
                                NeedToInitializeSpectrum = true;
                                if (IsSpectrum)
                                {
                                    connectedDevice.PrirovikDeviceType = PrirovikDeviceTypes.Spectrum;
                                }
                                else
                                {
                                    connectedDevice.PrirovikDeviceType = PrirovikDeviceTypes.A1;
                                }

                                connectedDevice.DeviceSerialNumber = serialNumber;
                                connectedDevice.DevicePartNumber = partNumber;
                                
                                
                                ConnectedDeviceList.Add(connectedDevice);

                                if (DoEventsWithReturn != null)
                                {
                                    if (!mUserCanceled)
                                    {
                                        mUserCanceled = DoEventsWithReturn("Found valid device " + ConnectedDeviceList.Count.ToString() + " part # " + connectedDevice.DevicePartNumber + " Serial # " + connectedDevice.DeviceSerialNumber + " ...\r\nPlease wait...");
                                    }
                                }

                                break;
                            }
                            Thread.Sleep(100);
                        }
                    }


                    if (mUserCanceled)
                    {
                        break;
                    }
                    
                }

                    // Check for user canceled request.
                if (DoEventsWithReturn != null)
                {
                    if (!mUserCanceled)
                    {
                        mUserCanceled = DoEventsWithReturn("");
                    }
                }
            }

            // Check if user canceled  operation.
            if (ConnectedDeviceList.Count > 0 && !mUserCanceled)
            {
                ConnectedDevices = new ConnectedDeviceInfo[ConnectedDeviceList.Count];

                for (int Loop = 0; Loop < ConnectedDeviceList.Count; Loop++)
                {

                    ConnectedDevices[Loop] = new ConnectedDeviceInfo();
                    ConnectedDevices[Loop] = (ConnectedDeviceInfo)ConnectedDeviceList[Loop];  // populate return array.
                }
            }
            else
            {
                ConnectedDevices = new ConnectedDeviceInfo[0];
            }

            return ConnectedDevices;
        }

        /// <summary>
        /// fires event to propagate to caller.
        /// In between PP4 methods, this gives use a chance
        /// to capture events in this class before they
        /// go to the caller.
        /// </summary>
        /// <param name="Message"></param>
        /// <returns></returns>
        private bool pp4_DoEventsWithReturn(string Message)
        {
            if (DoEventsWithReturn != null)
            {
                return DoEventsWithReturn(Message);
            }
            else
            {
                return false;
            }
        }

        private bool TestForConnectedA1Device(string FtdiSerialNumber, out string SerialNUmber, out string PartNumber, out bool IsSpectrum)
        {
            bool retVal = false;
            SerialNUmber = "";
            PartNumber = "";
            IsSpectrum = false;

            FTDISerial ftdiPort = null;
            
            ftdiPort = new FTDISerial();

            if (ftdiPort.OpenPort(FtdiSerialNumber))
            {
                  // Check for user canceled request.
                    if (DoEventsWithReturn != null)
                    {
                        if (!mUserCanceled)
                        {
                            mUserCanceled = DoEventsWithReturn("");
                        }
                    }
                PCLink mLinkObject = new PCLink(ftdiPort,false);

                

                mLinkObject.ResetDevice(true);

                System.Threading.Thread.Sleep(2000);
                if (mLinkObject.OpenLink(false))
                {
                      // Check for user canceled request.
                    if (!mUserCanceled)
                    {
                        if (DoEventsWithReturn != null)
                        {
                            mUserCanceled = DoEventsWithReturn("");
                        }
                    }

                    SerialNUmber = mLinkObject.SerialNumber;
                    PartNumber = mLinkObject.PartID;
                    IsSpectrum = mLinkObject.IsSpectrumDevice;
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }

                mLinkObject.CloseLink();

                mLinkObject = null;
            }
            else
            {
                retVal = false;
            }

            ftdiPort.ClosePort();
            ftdiPort = null;

            GC.Collect();
            return retVal;
        }
        #endregion

        #region Private Attributes
        private bool mUserCanceled = false;
        #endregion
    }
}
