/*
 * Asks for a file name through a modal Keyboard dialog limited to 20 characters, with an allowed
 * character pattern chosen by the active language. On OK the text is kept in OutputString, and Get
 * reports whether OK was pressed.
 */
using System.Windows.Forms;

namespace DorroDor
{
	class GetFileName
	{
		const string Latin_FileNameFilter = "[^a-zA-Z0-9-_]"; // válogatás mintája
		const string Russian_FileNameFilter = "[^а-яёА-ЯЁ0-9-_]"; // válogatás mintája

		public string OutputString;

		bool Answer;

		public GetFileName(string inputstring, string[] headstr, bool flag)
		{
			string FilterStr;

			// The Russian pattern is used only when var.ActLang is Russian; every other language
			// gets the Latin pattern.
			if (var.ActLang == var.LangType.Russian) FilterStr = Russian_FileNameFilter;
			else FilterStr = Latin_FileNameFilter;

            Keyboard keyb = new Keyboard(inputstring, false, 20, FilterStr, headstr, flag);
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
