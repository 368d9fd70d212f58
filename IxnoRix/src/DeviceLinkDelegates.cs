namespace IxnoRix
{
	/// <summary>
	/// PCM Passthrough Message Callback
	/// </summary>
	public delegate void PassthroughMessageCallback(object caller, PassthroughMessageArgs msgargs);

	/// <summary>
	/// PCM Passthrough general callback
	/// </summary>
	public delegate void PassthroughGeneralCallback(object caller, object data);

	/// <summary>
	/// Device link progress callback function.
	/// </summary>
	public delegate void DeviceLinkProgressCallback(object caller, DeviceLinkProgressArgs progressargs);

	/// <summary>
	/// Device link progress callback function.
	/// </summary>
	public delegate void DeviceOpeningLinkProgressCallback(object sender);

	/// <summary>
	/// Passthrough Command.Upper message passed from the PCM.
	/// </summary>
	public delegate void PassthroughTextCallback(object caller, string text);

	/// <summary>
	/// AppTest Status Callback Function.
	/// </summary>
	public delegate void APPTestStatusCallback(object caller, string dirtext, string statustext);

}
