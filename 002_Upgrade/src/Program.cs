/*
 * Entry point: constructing MainForm runs the entire upgrade.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Upgrade
{
	static class Program
	{
		[MTAThread]
		static void Main(string[] args)
		{

			Application.Run(new MainForm(args));	
		}	
	}
}
