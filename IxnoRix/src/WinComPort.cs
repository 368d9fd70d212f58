/*
 * Wraps System.IO.Ports.SerialPort behind the CommBase overrides. No method passes an exception to
 * the caller: each returns a bool and records an HTError in lLastError. A null lSerialPort means
 * no port is open, and every instance method except ClosePort and OpenPort reports HTERR_DRVR in
 * that case. OpenPort must succeed before the data and line methods do anything. Both OpenPort and
 * ClosePort go through lClosePort, which resets the variables, so the speed goes back to 9600.
 */
using System;
using System.IO.Ports;

namespace IxnoRix
{
	public class WinComPort : CommBase
	{
		/// <summary>
		/// Set only by a successful OpenPort. It is cleared on a failed open and after a successful
		/// Close.
		/// </summary>
		private SerialPort lSerialPort;

		/// <summary>
		/// lInitVariables sets the speed to 9600 and puts 9600 into AvailablePortSpeeds before any
		/// port is opened.
		/// </summary>
		public WinComPort()
		{
			lInitVariables();
		}

		/// <summary>
		/// An InvalidOperationException from SerialPort means the port is not open, so it is
		/// reported as a disconnect.
		/// </summary>
		public override bool ClearBuffers()
		{
			if(this.lSerialPort == null)
			{
				lLastError = HTError.HTERR_DRVR;
				return false;
			}
			else
			{
				bool success = true;

				//Clear the buffers
				try
				{
					this.lSerialPort.DiscardInBuffer();
					this.lSerialPort.DiscardOutBuffer();

					lLastError = HTError.HTERR_NONE;
				}
				catch (InvalidOperationException)
				{
					lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
					success = false;
				}
				catch (System.IO.IOException)
				{
					lLastError = HTError.HTERR_DRVR;
					success = false;
				}

				return success;
			}
		}

		/// <summary>
		/// Always reports success, because lClosePort swallows any exception from Close.
		/// </summary>
		public override bool ClosePort()
		{
			this.lClosePort();

			lLastError = HTError.HTERR_NONE;

			return true;
		}

		/// <summary>
		/// Returns null, not an empty array, when the port names cannot be read, so callers must
		/// check for null.
		/// </summary>
		public static string[] GetDeviceList()
		{
			string[] devicenames = null;

			try
			{
				devicenames = SerialPort.GetPortNames();
			}
			catch (System.ComponentModel.Win32Exception)
			{
				devicenames = null;
			}

			return devicenames;
		}

		/// <summary>
		/// On failure, rxcnt and txcnt are left as the caller passed them. An abort request is
		/// checked before the port is queried.
		/// </summary>
		public override bool GetDeviceStatus(ref uint rxcnt, ref uint txcnt)
		{
            bool success = true;

            if (this.lSerialPort == null)
            {
                this.lLastError = HTError.HTERR_DRVR;
                success = false;
            }
            else if (base.lAbortFlag)
            {
                this.lLastError = HTError.HTERR_ABORT;
                success = false;
            }
            else
            {
                try
                {
                    rxcnt = (uint)this.lSerialPort.BytesToRead;
                    txcnt = (uint)this.lSerialPort.BytesToWrite;

                    this.lLastError = HTError.HTERR_NONE;
                }
                catch (InvalidOperationException)
                {
                    this.lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                    success = false;
                }
            }

            return success;
		}

		public override bool OpenPort()
		{
			// base.lDeviceName is read as the argument before OpenPort(string) runs lClosePort and
			// lInitVariables, so the stored name is still the one used.
			return this.OpenPort(base.lDeviceName);
		}

		public override bool OpenPort(string devicename)
		{
            bool success = false;

            //Initialize DLL
            this.lClosePort();

            // Make Sure We Have A Valid Port Name
            if (devicename != null && devicename.Length > 0)
            {
                try
                {
                    // The port is built at lPortSpeed, which lClosePort has just reset to 9600.
                    // Any earlier SetPortSpeed is therefore lost on reopen. The frame format is 8
                    // data bits, no parity and one stop bit.
                    this.lSerialPort = new SerialPort(devicename, (int)lPortSpeed, Parity.None, 8, StopBits.One);

                    // These timeouts bound each Read in RecvBuffer (10 s) and each Write in
                    // SendBuffer (0.5 s).
                    this.lSerialPort.ReadTimeout = 10000;
                    this.lSerialPort.WriteTimeout = 500;

                    //Attempt To Open Port
                    this.lSerialPort.Open();

                    this.lDeviceName = devicename;
                    this.lConnected = true;

                    //FYI - All Of Our Ports Support 9600 Speed
                    base.AvailablePortSpeeds.Clear();
                    base.AvailablePortSpeeds.Add(9600);
                    base.AvailablePortSpeeds.Add(14400);
                    base.AvailablePortSpeeds.Add(19200);
                    base.AvailablePortSpeeds.Add(38400);
                    base.AvailablePortSpeeds.Add(57600);
                    base.AvailablePortSpeeds.Add(115200);
                    base.AvailablePortSpeeds.Add(230400);
                    base.AvailablePortSpeeds.Add(460800);
                    base.AvailablePortSpeeds.Add(921600);

                    success = true;
                }
                catch (InvalidOperationException)
                {
                    // Leaving the field null makes later calls report HTERR_DRVR. lConnected is
                    // still false from lClosePort.
                    this.lSerialPort = null;
                    lLastError = HTError.HTERR_COMM_OPEN;
                }
                catch
                {
                    this.lSerialPort = null;
                    lLastError = HTError.HTERR_COMM;
                }
            }
            else
            {
                //Unknow Or Empty Device Name
                this.lLastError = HTError.HTERR_DRVR_DEV_UNK;
                success = false;
            }

            return success;
		}

		/// <summary>
		/// Blocks until exactly buffsize bytes have arrived at buffer[offset...]. Each Read returns
		/// what is already available. For example, with buffsize 8 and a first Read of 3 bytes, the
		/// next Read asks for 5 bytes at offset+3. A buffsize of 0 skips the loop and succeeds. A
		/// TimeoutException after 10 s without data leaves any bytes already read in the buffer but
		/// returns false.
		/// </summary>
		public override bool RecvBuffer(ref byte[] buffer, uint offset, uint buffsize)
		{
            bool success = false;

            if (this.lSerialPort == null)
            {
                this.lLastError = HTError.HTERR_DRVR;
            }
            else if ((buffer == null) || (buffer.Length < (int)buffsize))
            {
                this.lLastError = HTError.HTERR_PARAM;
            }
            else
            {
                try
                {
                    int lRead = 0;

                    // SerialPort.Read returns what has arrived; read on until all of it is in (or it times out)
                    while (lRead < (int)buffsize)
                        lRead += lSerialPort.Read(buffer, (int)offset + lRead, (int)buffsize - lRead);

                    this.lLastError = HTError.HTERR_NONE;
                    success = true;
                }
                catch (InvalidOperationException)
                {
                    this.lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
                    success = false;
                }
                catch (TimeoutException)
                {
                    this.lLastError = HTError.HTERR_COMM_RS232_RECV;
                    success = false;
                }
                catch
                {
                    this.lLastError = HTError.HTERR_COMM;
                    success = false;
                }
            }

            return success;
		}

		/// <summary>
		/// A write that times out after 500 ms lands in the general catch and is reported as
		/// HTERR_COMM.
		/// </summary>
		public override bool SendBuffer(ref byte[] buffer, uint offset, uint buffsize)
		{
			bool success = false;

			if(this.lSerialPort == null)
			{
				this.lLastError = HTError.HTERR_DRVR;
			}
			else if((buffer == null) || (buffer.Length < (int)buffsize))
			{
				this.lLastError = HTError.HTERR_PARAM;
			}
			else
			{
				try
				{
					this.lSerialPort.Write(buffer, (int)offset, (int)buffsize);

					this.lLastError = HTError.HTERR_NONE;
					success = true;
				}
				catch(InvalidOperationException)
				{
					this.lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
					success = false;
				}
				catch
				{
					this.lLastError = HTError.HTERR_COMM;
					success = false;
				}
			}

			return success;
		}

		/// <summary>
		/// Only the DTR and RTS bits of linemask are used. A line whose bit is clear is switched
		/// off. For example, passing only DTR raises DTR and drops RTS.
		/// </summary>
		public override bool SetHardwareLines(RS232HardwareLines linemask)
		{
			bool success = false;

			if(this.lSerialPort == null)
			{
				this.lLastError = HTError.HTERR_DRVR;
			}
			else
			{
				this.lLastError = HTError.HTERR_NONE;

				//Set Line Masks
				bool dtrenable = false;
				bool rtsenable = false;
				if((int)(linemask & RS232HardwareLines.DTR) == (int)RS232HardwareLines.DTR)
					dtrenable = true;
				if((int)(linemask & RS232HardwareLines.RTS) == (int)RS232HardwareLines.RTS)
					rtsenable = true;

				try
				{
					//Sets up the pin states
					this.lSerialPort.DtrEnable = dtrenable;
					this.lSerialPort.RtsEnable = rtsenable;

					this.lLastError = HTError.HTERR_NONE;
					success = true;
				}
				catch (InvalidOperationException)
				{
					this.lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
					success = false;
				}
				catch
				{
					this.lLastError = HTError.HTERR_COMM;
					success = false;
				}
			}

			return success;
		}

		/// <summary>
		/// lPortSpeed changes only when the new baud rate is accepted, so it always holds the last
		/// speed that worked.
		/// </summary>
		public override bool SetPortSpeed(uint portspeed)
		{
			bool success = false;

			if(this.lSerialPort == null)
			{
				this.lLastError = HTError.HTERR_DRVR;
			}
			else
			{
				try
				{
					this.lSerialPort.BaudRate = (int)portspeed;

					this.lLastError = HTError.HTERR_NONE;
					this.lPortSpeed = portspeed;
					success = true;
				}
				catch(ArgumentOutOfRangeException)
				{
					this.lLastError = HTError.HTERR_COMM_RS232_SPEED;
					success = false;
				}
				catch(InvalidOperationException)
				{
					this.lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
					success = false;
				}
				catch
				{
					this.lLastError = HTError.HTERR_COMM;
					success = false;
				}

				// Only an out-of-range speed tries to restore the previous rate. The result stays
				// HTERR_COMM_RS232_SPEED unless the restore itself throws.
				if(!success && (this.lLastError == HTError.HTERR_COMM_RS232_SPEED))
				{
					//Try To Revert To Previous Speed
					try
					{
						this.lSerialPort.BaudRate = (int)lPortSpeed;
					}
					catch(InvalidOperationException)
					{
						this.lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
						success = false;
					}
					catch
					{
						this.lLastError = HTError.HTERR_COMM;
						success = false;
					}
				}
			}

			return success;
		}

		/// <summary>
		/// Polls BytesToRead every 100 ms, subtracting the elapsed ticks from waittime on each
		/// pass. For example, with waittime 250 it goes to about 150, then 50, then 0, and returns
		/// false with HTERR_TIMEOUT. A waittime of 0 skips the loop and returns false. Setting the
		/// abort flag stops polling and overrides lLastError with HTERR_ABORT.
		/// </summary>
		public override bool WaitForData(uint waittime)
		{
			bool success = false;

			if(this.lSerialPort == null)
			{
				this.lLastError = HTError.HTERR_DRVR;
			}
			else
			{
				this.lLastError = HTError.HTERR_TIMEOUT;
				try
				{
					uint starttime;
					while((waittime > 0) && (this.lLastError == HTError.HTERR_TIMEOUT) && !lAbortFlag)
					{
						starttime = (uint)(Environment.TickCount);

						//Check For Recv Data
						if(this.lSerialPort.BytesToRead > 0)
						{
							this.lLastError = HTError.HTERR_NONE;
							success = true;
						}
						else
						{
							System.Threading.Thread.Sleep(100);

							//Calculate New WaitTime
							starttime = (uint)(Environment.TickCount) - starttime;
							if(waittime > starttime)
								waittime = waittime - starttime;
							else
								waittime = 0;
						}
					}

					if(lAbortFlag)
					{
						lLastError = HTError.HTERR_ABORT;
					}

				}
				catch(InvalidOperationException)
				{
					this.lLastError = HTError.HTERR_DRVR_DEV_DISCONNECT;
					success = false;
				}
				catch
				{
					this.lLastError = HTError.HTERR_COMM;
					success = false;
				}
			}

			return success;
		}

		/// <summary>
		/// Called from the constructor and from every lClosePort, so each close returns the speed
		/// to 9600.
		/// </summary>
		protected override void lInitVariables()
		{
			base.lInitVariables();

			this.lPortSpeed = 9600;
			this.lPortSpeedMask = 0x1FFFFF;

			//FYI - 9600 Supported By All Serial Ports
			base.AvailablePortSpeeds.Add(9600);

			this.lSerialPort = null;
		}



		/// <summary>
		/// Any error from Close is ignored. The connected flag and the variables are reset whether
		/// or not Close succeeded.
		/// </summary>
		private void lClosePort()
		{
			if(this.lSerialPort != null)
			{
				//Close The Port
				try
				{
					this.lSerialPort.Close();
					this.lSerialPort = null;
				}
				catch
                {
				}
			}

			this.lConnected = false;
			this.lInitVariables();
		}
	}
}
