/*
 * Asks for a value through the Keyboard constructor that takes no length or character pattern. On
 * OK the text is kept in OutputString, and Get reports whether OK was pressed.
 */
using System.Windows.Forms;

namespace DorroDor
{
	class GetIpVariable
	{
		public string OutputString;

		bool Answer;

		public GetIpVariable(string inputstring, string[] headstr, bool flag)
		{
            Keyboard keyb = new Keyboard(inputstring, headstr, flag);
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
