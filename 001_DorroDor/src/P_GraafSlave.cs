/*
 * Puts this unit in the slave role of the two-ended measurement. The constructor disables the
 * function buttons, hides start/stop and print-screen, and sends a single slave command straight
 * away. Pressing esc stops the measurement and closes the form with Cancel.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DorroDor
{
internal class	P_GraafSlave:FaultMeasForm
{
CommonForm.slavecmdstruct SlaveCmd = new CommonForm.slavecmdstruct();

public P_GraafSlave () : base()
{
	Name = "pgraafslave";

	fb1.Enabled = false;
	fb2.Enabled = false;
	fb3.Enabled = false;
	fb4.Enabled = false;
	fb5.Enabled = false;
	fb6.Enabled = false;
	startstopButton.Visible = false;
	prnscrButton.Visible = false;

	SlaveCmd.size = (short)Marshal.SizeOf(SlaveCmd);
	SlaveCmd.cmd = 12;
	SlaveCmd.mode = 3;
	SlaveCmd.comp = 0;

	SlaveCmd.swver = new byte [2];
	SlaveCmd.swver [0] = 57;
	SlaveCmd.swver [1] = 51;

	SendMeasCmd (SlaveCmd);
}

//***************************************************************
protected override void esc_Click(System.Object sender, System.EventArgs e)
//***************************************************************
{
	SendMeasNotify(IntPtr.Zero);

	MeasCmd.cmd = 1;
	SendMeasCmd (MeasCmd);

	// Setting DialogResult closes the form when it was opened with ShowDialog.
	this.timer1.Dispose();

	// Close the Graaf slave form
	this.DialogResult = DialogResult.Cancel;
}

}
}
