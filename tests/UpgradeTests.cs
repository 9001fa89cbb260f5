/*
 * Runs the built Upgrade.exe under Mono from a temporary folder laid out like the stick, with a
 * make file written beside it, and checks what it deletes and copies under /FlashDisk/DorroDor.
 * Each test's constructor builds that folder and puts a small compiled marker program in place of
 * DorroDor.exe on flash, saving any existing copy first, and Dispose removes the folders and files
 * and puts the saved program back. Run starts a process and, when asked, keeps pressing Return
 * with xdotool so any box that appears is answered. Upgrade writes the make file, runs
 * Upgrade.exe, and then waits for the marker's file to show the program on flash was started from
 * its folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// Runs Upgrade.exe as a user does: from a folder standing for the stick, with a make file beside it.
// Its boxes are answered by pressing Enter on their OK button (xdotool), and the program it starts at the end
// is a small stand-in DorroDor.exe that only leaves a mark: the folder it believes it runs from.
public class UpgradeTests : IDisposable
{
    /// <summary>
    /// Root is two folders above the test assembly's folder, where the build output is found.
    /// </summary>
    static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(UpgradeTests).Assembly.Location), "..", ".."));
    /// <summary>
    /// A GUID in the folder name gives each test instance its own stick folder.
    /// </summary>
    readonly string stick = Path.Combine(Path.GetTempPath(), "upgtest" + Guid.NewGuid().ToString("N"));
    const string Flash = "/FlashDisk/";
    const string Mark = "/tmp/upgtest_started";
    string saved;

    public UpgradeTests()
    {
        Directory.CreateDirectory(stick);
        File.Copy(Path.Combine(Root, "build/Upgrade/Upgrade.exe"), Path.Combine(stick, "Upgrade.exe"));
        Directory.CreateDirectory(stick + "/DorroDor/UPGT/SUB");
        File.WriteAllText(stick + "/DorroDor/UPGT/A.TXT", "new a");
        File.WriteAllText(stick + "/DorroDor/UPGT/B.TXT", "new b");
        File.WriteAllText(stick + "/DorroDor/UPGT/SUB/C.TXT", "new c");
        File.WriteAllText(stick + "/DorroDor/X.TXT", "new x");
        Directory.CreateDirectory(stick + "/DorroDor/UPGT/NEW");
        File.WriteAllText(stick + "/DorroDor/UPGT/NEW/D.TXT", "new d");
        string exe = Flash + "DorroDor/DorroDor.exe";
        // An existing program on flash is copied aside so Dispose can restore it.
        if (File.Exists(exe)) { saved = exe + ".upgtest"; File.Copy(exe, saved, true); }
        Directory.CreateDirectory(Flash + "DorroDor/UPGT");
        File.Copy(MarkerExe(), exe, true);
        // An old mark is removed so only a start during this test can satisfy the check in
        // Upgrade.
        File.Delete(Mark);
    }

    public void Dispose()
    {
        Directory.Delete(stick, true);
        if (Directory.Exists(Flash + "DorroDor/UPGT")) Directory.Delete(Flash + "DorroDor/UPGT", true);
        File.Delete(Flash + "DorroDor/X.TXT");
        if (saved != null) File.Copy(saved, Flash + "DorroDor/DorroDor.exe", true);
        else File.Delete(Flash + "DorroDor/DorroDor.exe");
    }

    static string MarkerExe()
    {
        string dir = Path.Combine(Path.GetTempPath(), "upgtest_marker");
        Directory.CreateDirectory(dir);
        // The marker writes to Mark the folder it was started from, read from its own assembly
        // location.
        File.WriteAllText(dir + "/m.cs", "class M{static void Main(){System.IO.File.WriteAllText(\"" + Mark + "\",System.IO.Path.GetDirectoryName(typeof(M).Assembly.Location));}}");
        // The marker is compiled with mcs each time, with 60 seconds allowed.
        Run("mcs", "-out:" + dir + "/m.exe " + dir + "/m.cs", null, 60);
        return dir + "/m.exe";
    }

    static Process Run(string file, string args, string dir, int seconds, bool clickOk = false)
    {
        // MONO_IOMAP=all makes Mono map backslash paths and differing letter case onto the Unix
        // file system, which the program's Windows-style paths need.
        ProcessStartInfo si = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = dir ?? "/" };
        si.EnvironmentVariables["MONO_IOMAP"] = "all";
        Process p = Process.Start(si);
        DateTime end = DateTime.Now.AddSeconds(seconds);
        // Every 700 ms while the process still runs, Return is pressed when clickOk is set, until
        // the deadline passes; the assert below then fails if it has not exited.
        while (!p.WaitForExit(700) && DateTime.Now < end)
            if (clickOk) Process.Start("xdotool", "key Return").WaitForExit();
        Assert.True(p.HasExited, file + " did not finish");
        return p;
    }

    void Upgrade(string make, string arg)
    {
        File.WriteAllText(stick + "/make", make);
        Run("mono", "Upgrade.exe \"" + arg + "\"", stick, 60, true);
        // The started program can outlive Upgrade.exe, so the mark is awaited for up to 50 rounds
        // of 200 ms, ten seconds.
        for (int i = 0; i < 50 && !File.Exists(Mark); i++) Thread.Sleep(200);
        Assert.True(File.Exists(Mark), "the program on flash was not started");
        // The third argument makes the comparison ignore letter case.
        Assert.Equal(Flash + "DorroDor", File.ReadAllText(Mark), true);
    }

    [Fact]
    public void MakeFileSectionsDeleteAndCopyAsListed()
    {
        File.WriteAllText(Flash + "DorroDor/UPGT/OLD.TXT", "old");
        File.WriteAllText(Flash + "DorroDor/UPGT/A.TXT", "old a");
        Directory.CreateDirectory(Flash + "DorroDor/UPGT/GONE");
        // The device line is written in lower case with spaces and the copy_folders header in
        // lower case, while the argument names the device in upper case; the assertions below show
        // these still match.
        Upgrade("[DEVICE]\r\n tal35 \r\n[DEL_FILES]\r\nDorroDor\\UPGT\\OLD.TXT\r\n[DEL_FOLDERS]\r\nDorroDor\\UPGT\\GONE\r\n"
            + "[COPY_FILES]\r\nDorroDor\\X.TXT\r\nDorroDor\\UPGT\\NEW\\D.TXT\r\n[copy_folders]\r\nDorroDor\\UPGT\r\n", "?TAL35,0");
        Assert.False(File.Exists(Flash + "DorroDor/UPGT/OLD.TXT"));
        Assert.False(Directory.Exists(Flash + "DorroDor/UPGT/GONE"));
        Assert.Equal("new x", File.ReadAllText(Flash + "DorroDor/X.TXT"));
        // A listed file goes into its folder, made on flash when missing.
        Assert.Equal("new d", File.ReadAllText(Flash + "DorroDor/UPGT/NEW/D.TXT"));
        Assert.Equal("new a", File.ReadAllText(Flash + "DorroDor/UPGT/A.TXT"));
        Assert.Equal("new b", File.ReadAllText(Flash + "DorroDor/UPGT/B.TXT"));
        // A copied folder takes only the files directly in it.
        Assert.False(Directory.Exists(Flash + "DorroDor/UPGT/SUB"));
    }

    [Fact]
    public void MakeFileForAnotherDeviceCopiesNothing()
    {
        // The make file names another device, so nothing listed is copied, neither the listed file
        // nor the folder set up in the constructor.
        Upgrade("[DEVICE]\r\nOTHER\r\n[COPY_FILES]\r\nDorroDor\\X.TXT\r\n", "?TAL35,0");
        Assert.False(File.Exists(Flash + "DorroDor/X.TXT"));
        Assert.False(File.Exists(Flash + "DorroDor/UPGT/A.TXT"));
    }
}
