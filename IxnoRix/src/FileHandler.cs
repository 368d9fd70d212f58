using System;
using System.IO;

namespace IxnoRix
{
	/// <summary>
	/// File helpers.
	/// </summary>
	public static class FileHandler
	{
		/// <summary>
		/// Returns all lines of a text file; null when it cannot be read.
		/// </summary>
		public static string[] LoadFile(string filename)
		{
			try
			{
				return File.ReadAllLines(filename);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
