using System;
using System.Text.RegularExpressions;

namespace IxnoRix
{
	/// <summary>
	/// String helpers for device buffers and text files.
	/// </summary>
	public static class StringHandler
	{
		/// <summary>
		/// Counts the printable ASCII characters that stand in a row from offset (the flag is not used).
		/// </summary>
		public static int IsValidStringInArray(byte[] buffer, int offset, bool flag)
		{
			int count = 0;

			while (offset + count < buffer.Length && buffer[offset + count] >= 0x20 && buffer[offset + count] < 0x7F)
				count++;

			return count;
		}

		/// <summary>
		/// Returns the groups of the first match, without the whole match; null when nothing matches.
		/// </summary>
		public static string[] RegExMatch(string input, string pattern)
		{
			Match match = Regex.Match(input, pattern);

			if (!match.Success)
				return null;

			string[] groups = new string[match.Groups.Count - 1];

			for (int i = 1; i < match.Groups.Count; i++)
				groups[i - 1] = match.Groups[i].Value;

			return groups;
		}

		/// <summary>
		/// Converts a decimal string to an Int32; 0 when it is not one.
		/// </summary>
		public static int SafeStringToInt32(string value)
		{
			int result;

			if (!Int32.TryParse(value, out result))
				result = 0;

			return result;
		}
	}
}
