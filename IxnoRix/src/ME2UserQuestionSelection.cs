/*
 * Decodes one answered question from a binary record holding a question id, a selection index and
 * a float value. When a question directory exists, it looks up readable text for the question in a
 * per-question text file. The two static readers scan that file line by line with regular
 * expressions and take the first matching line. They strip a leading and a trailing quote and
 * return an empty string when the file is missing or no line matches. Fields keep their defaults
 * when the buffer is null or too short.
 */
using System;

namespace IxnoRix
{
	public class ME2UserQuestionSelection
	{
			// Marks a question that was not answered.
		public static uint InvalidQuestion = UInt32.MaxValue - 1;

		/// <summary>
		/// Sentinel for no selection; the constructor skips the option lookup when the index equals
		/// this value.
		/// </summary>
		public static uint InvalidSelection = UInt32.MaxValue;

		public uint QuestionID = InvalidQuestion;
		public uint SelectionIndex = InvalidSelection;
		public float SelectionValue = 0.0f;

		public string QuestionTitle = "";
		public string SelectionString = "";

		public ME2UserQuestionSelection(string me2qsrcdir, byte[] questionbuffer, int offset)
		{
			// A record needs 12 bytes from offset: two 32-bit words, then a 32-bit float.
			if (questionbuffer != null && (questionbuffer.Length >= (offset + 12)))
			{
				QuestionID = MemoryHandler.GetUInt32FromBuffer(ref questionbuffer, offset);
				offset += 4;

				SelectionIndex = MemoryHandler.GetUInt32FromBuffer(ref questionbuffer, offset);
				offset += 4;

				SelectionValue = MemoryHandler.GetFloat32FromBuffer(ref questionbuffer, offset);

				if (me2qsrcdir != null && System.IO.Directory.Exists(me2qsrcdir) == true)
				{
					// The id is padded to at least three digits, so id 7 reads "Q_007.txt" and id
					// 1234 reads "Q_1234.txt".
					string fullFilename = System.IO.Path.Combine(me2qsrcdir, "Q_" + QuestionID.ToString("000") + ".txt");

					QuestionTitle = GetQuestionTitleFromInputFile(fullFilename);

					if (SelectionIndex != UInt32.MaxValue)
					{
						SelectionString = GetQuestionOptionFromInputFile(fullFilename, SelectionIndex);
					}
				}
			}
		}

		public static string GetQuestionTitleFromInputFile(string filename)
		{
			string title = "";

			if (filename != null && System.IO.File.Exists(filename) == true)
			{
				string[] lines = FileHandler.LoadFile(filename);

				if (lines != null && lines.Length > 0)
				{
					foreach (string line in lines)
					{
						string[] matches = StringHandler.RegExMatch(line, @"^TITLE[\s]{0,}=(.+)$");

						if (matches != null && matches.Length == 1)
						{
							string match = matches[0].Trim();

							int startIndex = 0;
							int endLength = match.Length;

							// A leading quote moves the start past it and shortens the length; a
							// trailing one shortens it again, so "\"Fuel\"" (6 chars) becomes
							// Substring(1, 4), which is "Fuel".
							if (match.StartsWith("\""))
							{
								startIndex++;
								endLength--;
							}

							if (match.EndsWith("\""))
							{
								endLength--;
							}

							if (startIndex > 0 || endLength < match.Length)
							{
								match = match.Substring(startIndex, endLength);
							}

							title = match;
							break;
						}
					}
				}
			}

			return title;
		}

		public static string GetQuestionOptionFromInputFile(string filename, uint optindex)
		{
			string title = "";

			if (filename != null && System.IO.File.Exists(filename) == true)
			{
				string[] lines = FileHandler.LoadFile(filename);

				if (lines != null && lines.Length > 0)
				{
					foreach (string line in lines)
					{
						// The two groups are the option index and the label; the number between
						// them must be present but is not used.
						string[] matches = StringHandler.RegExMatch(line, @"^OPTION[\s]{0,}=[\s]{0,}([0-9]{1,})[\s]{1,}[0-9\.]{1,}[\s]{1,}(.+)$");

						if (matches != null && matches.Length == 2)
						{
							// The first line whose index equals optindex wins; e.g. "OPTION = 2
							// 1.5 High" with optindex 2 returns "High".
							if (Convert.ToUInt32(matches[0]) == optindex)
							{
								string match = matches[1].Trim();

								int startIndex = 0;
								int endLength = match.Length;

								if (match.StartsWith("\""))
								{
									startIndex++;
									endLength--;
								}

								if (match.EndsWith("\""))
								{
									endLength--;
								}

								if (startIndex > 0 || endLength < match.Length)
								{
									match = match.Substring(startIndex, endLength);
								}

								title = match;
								break;
							}
						}
					}
				}
			}

			return title;
		}
	}
}
