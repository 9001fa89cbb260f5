/*
 * Asks for a number through a modal Keyboard dialog with a caller-given length limit. On OK the
 * text is kept in OutputString, and Get reports whether OK was pressed.
 */
using System.Windows.Forms;

namespace DorroDor
{
	class GetNumData
	{
		/// <summary>
		/// Despite its name, this pattern allows only the digits 0 to 9.
		/// </summary>
		const string Latin_FileNameFilter = "[^0-9]"; // válogatás mintája
		
		public string OutputString;

		bool Answer;

		public GetNumData(string inputstring, int maxlen, string[] headstr)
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
