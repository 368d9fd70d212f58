using System;

namespace IxnoRix
{
	using uword = System.UInt16;
	using udword = System.UInt32;

	/// <summary>
	/// Diagtostic bi-directional socket data available callback function.
	/// </summary>
	public delegate void DuoIfaceModeLinkCallback(DuoIfaceModeLink classptr, DuoIfaceModeLinkArgs linkargs);

	/// <summary>
	/// Diagnostic bi-directional socket link.
	/// </summary>
	public class DuoIfaceModeLink
	{
	}
}
