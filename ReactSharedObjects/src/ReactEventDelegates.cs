using System;

namespace ReactSharedObjects
{
    /// <summary>
    /// ReactConnectionStartingEventHandler is called from the Repository when a connection to device is starting
    /// </summary>
    public delegate void ReactConnectionStartingEventHandler();

    /// <summary>
    /// ReactConnectionStatusChangedEventHandler is called from the Repository when the connection to a device has changed
    /// </summary>
    /// <param name="EventArgs"></param>
    public delegate void ReactConnectionStatusChangedEventHandler(ReactConnectionStatusChangedEventArgs EventArgs);

    /// <summary>
    /// ReactConnectionStatusEhandler is called from the Repository when the status message changed and
    /// should be reported to the user
    /// </summary>
    /// <param name="ea"></param>
    public delegate void ReactConnectionStatusEventHandler(ReactStatusEventArgs ea);
    
    /// <summary>
    /// ReactDatalogDataReceivedEhandler is a event for passing the signaling for Data Log Data received and is consumed by 
    /// the view to update the graph control with new data
    /// </summary>
    /// <param name="ea"></param>
    /// <returns></returns>
    public delegate bool ReactDataLogDataReceivedEventHandler(ReactDatalogDataReceivedEventArgs ea);

    /// <summary>
    /// ReactDeviceCountChangedEventHandler is called from the IReactConnection when the react device
    /// count changes ie when a new device is plugged in
    /// </summary>
    /// <param name="PreviousCount"></param>
    /// <param name="NewCount"></param>
    public delegate void ReactDeviceCountChangedEventHandler(UInt32 PreviousCount, UInt32 NewCount);

    /// <summary>
    /// ReactDoApplicationEvents is called from the Repository during file writes to tell the UI to update
    /// mainly used for refreshing the Sink Change Notification on the UI controls like progress bars
    /// </summary>
    public delegate void ReactDoApplicationEventsHandler();

    /// <summary>
    /// ReactFilePacketReadHandler is called from the Repository when a packet of data is read back from the react device
    /// and is used as a indicator of progress on the UI
    /// </summary>
    /// <param name="ea"></param>
    public delegate void ReactFilePacketReadHandler(ReactFilePacketReadEventArgs ea);

    /// <summary>
    /// ReactFilePacketWrittenEhandler is called form the repository when a packet of data is written to back to the device
    /// and is used as a indicator of progress on the UI
    /// </summary>
    /// <param name="ea"></param>
    public delegate void ReactFilePacketWrittenHandler(ReactFilePacketWrittenEventArgs ea);

    /// <summary>
    /// ReactFileReadEndedEventHandler is called from the Repository when a requested file read completes and lets the
    /// UI know if the process succeeded or failed and the total byte count that was read
    /// </summary>
    /// <param name="ea"></param>
    public delegate void ReactFileReadEndedEventHandler(ReactReadEndedEventArgs ea);

    /// <summary>
    /// ReactFileReadStartedEventHandler is called from the Repository when a file read back from device is started
    /// and passes a StatusText string and TotalBytesToRead so the UI can track progress
    /// </summary>
    /// <param name="ea"></param>
    public delegate void ReactFileReadStartedEventHandler(ReactReadStartedEventArgs ea);

    /// <summary>
    /// ReactFileWriteEndedEventHandler is called form the Repository when a file writes back to the device is ended
    /// passes back the number of bytes actually written and a statustext for the UI
    /// </summary>
    /// <param name="ea"></param>
    public delegate void ReactFileWriteEndedEventHandler(ReactWriteEndedEventArgs ea);

    /// <summary>
    /// ReactFileWriteStartedEventHandler is called fro the Repository when a file write is started
    /// and passes the total bytes that will eventually be devised and a status text
    /// </summary>
    /// <param name="ea"></param>
    public delegate void ReactFileWriteStartedEventHandler(ReactWriteStartedEventArgs ea);
}
