/*
 * Asks for a folder name through a modal Keyboard dialog with a caller-given length limit. On OK
 * the text is kept in OutputString, and Get reports whether OK was pressed.
 */
using System.Windows.Forms;

namespace DorroDor
{
	class GetFolderName
	{
		/// <summary>
		/// Unlike the file name patterns, this one also allows "." and "/".
		/// </summary>
		const string Latin_FolderNameFilter = "[^a-zA-Z0-9-_./]"; // válogatás mintája

		public string OutputString;

		bool Answer;

		public GetFolderName(string inputstring, int maxlen, string[] headstr)
		{
			Keyboard keyb = new Keyboard(inputstring, false, maxlen, Latin_FolderNameFilter, headstr, false);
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
