/*
 * Checks the start-up pieces of the program within the test process: loading a saved general
 * setup, reading the status answer, showing the main menu and routing posted window messages to a
 * form. The static constructor fixes AppPath and reads the string table once before any test,
 * since every test reads shared static state in var and txt. Tests reset that state with
 * var.Init_Variables, and parallel runs are switched off because all of them share it.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DorroDor;
using Microsoft.WindowsCE.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The line tester's start-up pieces, run in this process from the build copied beside the tests
// (AppPath is that folder), against the device stand-in libmeas.so.
public class StartupTests
{
    [DllImport("meas")]
    static extern void measinit(int flag, byte[] buf);

    static StartupTests()
    {
        // AppPath is the folder of the program's assembly, so setup files and the string table are
        // looked up beside the copied build.
        var.AppPath = System.IO.Path.GetDirectoryName(typeof(var).Assembly.Location);
        txt.ReadStrings();
    }

    [Fact]
    public void SavedSettingsAreInForceAfterLoad()
    {
        var.Init_Variables();
        GenSetMenu.Genset g = new GenSetMenu.Genset();
        g.opnam = "Kovacs";
        g.ActLang = var.LangType.German;
        g.pvunit = var.PvType.PV;
        g.BridgeSlaveType = var.BrSlaveType.Ecfl30S;
        System.IO.Directory.CreateDirectory(var.AppPath + "/Stp");
        // The setup is written under Stp with the name of entry 9 of slf_struct, which is where
        // loadSetup is expected to find it.
        FileIO.WriteStructToFile(g, "\\Stp", FFiles.slf_struct[9].ShortName + ".stp");
        // Resetting the variables after writing means the asserted values below can only have come
        // from the file.
        var.Init_Variables();
        // The MainForm is created without running its constructor, so only loadSetup runs and no
        // window or other start-up work is involved.
        object mf = FormatterServices.GetUninitializedObject(typeof(MainForm));
        typeof(MainForm).GetMethod("loadSetup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mf, null);
        Assert.Equal("Kovacs", var.OperatorName);
        Assert.Equal(var.LangType.German, var.ActLang);
        Assert.Equal(var.PvType.PV, var.pvunit);
        Assert.Equal(var.BrSlaveType.Ecfl30S, var.BridgeSlaveType);
        System.IO.File.Delete(var.AppPath + "/Stp/" + FFiles.slf_struct[9].ShortName + ".stp");
        var.Init_Variables();
    }

    [Fact]
    public void StatusAnswerSetsModelFolderAndBridgeWithOptionsOff()
    {
        var.Init_Variables();
        measinit(1, System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0"));
        // Building the status form is enough to query and apply the status answer; the form itself
        // is not needed afterwards.
        new GetStatusForm().Dispose();
        Assert.Equal("\\TALRIVIO35", var.ProgDir);
        Assert.False(var.options.GFast);
        Assert.True(var.options.ActiveBridge);
        Assert.False(var.options.Selt || var.options.Spectrogram || var.options.Interruption || var.options.VFPackage);
        Assert.Equal(var.MainMenuType.Normal, var.options.TypeOfMainmenu);
        Assert.NotEqual("", var.statusstr.sernum);
    }

    /// <summary>
    /// Exposes the menu's protected title label and six function keys to the test.
    /// </summary>
    class Menu : MainM
    {
        public Label Head { get { return HeadMenu; } }
        public Button[] Keys { get { return new Button[] { fb1, fb2, fb3, fb4, fb5, fb6 }; } }
    }

    [Fact]
    public void MainMenuShowsTitleAndFunctionKeys()
    {
        var.Init_Variables();
        using (Menu m = new Menu())
        {
            m.Show();
            // Lets the messages queued by Show run so the labels and keys are in their shown state
            // before they are read.
            Application.DoEvents();
            Assert.Equal("Main menu", m.Head.Text);
            Assert.Equal(txt.GetText(txt.HELPSTR), m.Keys[1].Text);
            Assert.Equal(txt.GetText(txt.STATUSSTR), m.Keys[2].Text);
            Assert.Equal(txt.GetText(txt.CALIBRATIONSTR), m.Keys[4].Text);
            Assert.NotEqual("", m.Keys[4].Text);
            Assert.True(m.Keys[0].Enabled && !m.Keys[3].Enabled && !m.Keys[5].Enabled);
        }
    }

    /// <summary>
    /// Records the last wparam and lparam and counts every message that reaches RespondToMessage.
    /// </summary>
    class Receiver : CommonForm
    {
        public MsgWindow Win { get { return MsgWin; } }
        public int w, l, n;
        public override void RespondToMessage(int wparam, int lparam) { w = wparam; l = lparam; n++; }
    }

    [DllImport("coredll.dll")]
    static extern int PostMessage(IntPtr hwnd, int msg, int wparam, int lparam);

    [Fact]
    public void MessagePostedToMsgWinReachesRespondToMessage()
    {
        using (Receiver r = new Receiver())
        {
            Microsoft.WindowsCE.Forms.Message m = Microsoft.WindowsCE.Forms.Message.Create(r.Win.Hwnd, 0x8000, (IntPtr)7, (IntPtr)9);
            MessageWindow.PostMessage(ref m);
            // Zero right after posting shows the message is only queued, not handled during the
            // call.
            Assert.Equal(0, r.n);
            // The device library posts through the Windows CE system call.
            PostMessage(r.Win.Hwnd, 0x8000, 3, 4);
            // Pumps for at most 50 rounds of 20 ms, about a second, until both posted messages
            // have been handled.
            for (int i = 0; i < 50 && r.n < 2; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Assert.Equal(2, r.n);
            Assert.Equal(3, r.w);
            Assert.Equal(4, r.l);
        }
    }
}
