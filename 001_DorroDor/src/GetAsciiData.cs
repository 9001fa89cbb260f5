/*
 * Shows a Keyboard dialog from the constructor and, on OK, keeps the typed text in OutputString;
 * Get reports whether OK was pressed.
 */
using System.Windows.Forms;

namespace DorroDor
{
	class GetAsciiData
	{
		/// <summary>
		/// A negated character class matching every character outside the allowed set, which here
		/// includes the dot.
		/// </summary>
		const string Latin_FileNameFilter = "[^a-zA-Z0-9-_.]"; // válogatás mintája
		
		public string OutputString;

		bool Answer;

		public GetAsciiData(string inputstring, int maxlen, string[] headstr)
		{
			Keyboard keyb = new Keyboard(inputstring, false, maxlen, Latin_FileNameFilter, headstr, false);
			if (keyb.ShowDialog() == DialogResult.OK)
			{
				OutputString = keyb.OutputString;
				Answer = true;
			}
			else Answer = false;

		    keyb = null;
		}

		public bool Get() { return (Answer); }
	}
}
