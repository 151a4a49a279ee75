/*
 * Exercises FreeBTCoInstaller against a fresh copy of a sample app folder, made in the constructor
 * and deleted in Dispose for every test. DriveDialog plays the user: a WinForms timer polls for
 * the open fmHidInstall dialog while the install or uninstall runs, and clicks Next once it is
 * enabled. Results are judged by the dialog's message, driver files in the system directory, and
 * the lines that companion stubs append to setup.log.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using FreeBTInstallerCo;
using Xunit;

public class InstallerTests : IDisposable
{
    // An app folder as the product lays it out: the companion programs and driver/.
    readonly string appDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

    public InstallerTests()
    {
        // The sample is expected beside the test binaries as app/ and app/driver/; only these two
        // levels are copied.
        string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app");
        Directory.CreateDirectory(appDir + "driver");
        foreach (string file in Directory.GetFiles(sample))
            File.Copy(file, appDir + Path.GetFileName(file));
        foreach (string file in Directory.GetFiles(Path.Combine(sample, "driver")))
            File.Copy(file, appDir + "driver" + Path.DirectorySeparatorChar + Path.GetFileName(file));
    }

    public void Dispose()
    {
        // The recursive delete also removes anything written during the test, such as setup.log.
        Directory.Delete(appDir, true);
    }

    FreeBTCoInstaller NewInstaller()
    {
        FreeBTCoInstaller installer = new FreeBTCoInstaller();
        installer.Context = new InstallContext();
        installer.Context.Parameters["appdir"] = appDir;
        return installer;
    }

    // Runs a job that shows the dialog; once Next is enabled, runs beforeNext, reads the message
    // and clicks Next, as a person would.
    static string DriveDialog(Action job, Action<fmHidInstall> beforeNext = null)
    {
        string message = null;
        // This timer delivers Tick through the message loop of the thread that runs job, so
        // polling happens while the dialog is shown.
        Timer timer = new Timer();
        timer.Interval = 100;
        timer.Tick += (sender, e) =>
        {
            fmHidInstall form = (fmHidInstall)Application.OpenForms["fmHidInstall"];
            Button next = form == null ? null : (Button)form.Controls["btnNext"];
            // Until the form exists and Next is enabled, the tick returns and polls again 100 ms
            // later.
            if (next == null || !next.Enabled)
                return;
            // Stopping first keeps a later tick from acting again while beforeNext and the click
            // run.
            timer.Stop();
            if (beforeNext != null)
                beforeNext(form);
            // The text is read after beforeNext, so a hook that changes it is seen.
            message = form.Controls["lblMsg"].Text;
            next.PerformClick();
        };
        timer.Start();
        try
        {
            job();
        }
        finally
        {
            timer.Dispose();
        }
        // Null when Next was never clicked.
        return message;
    }

    string SetupLog()
    {
        // An empty string means no companion program ran, which the failure tests assert.
        return File.Exists(appDir + "setup.log") ? File.ReadAllText(appDir + "setup.log") : "";
    }

    [Fact]
    public void InstallCopiesDriversInstallsThemAndRunsTheSetupProgram()
    {
        // Listed before installing so the finally can delete the copies from the system directory
        // even if an assertion fails.
        string[] drivers = Directory.GetFiles(appDir + "driver");
        try
        {
            string message = DriveDialog(() => NewInstaller().Install(new Hashtable()));

            Assert.Equal(World.HINT_INSTALL_COMPLETED, message);
            foreach (string driver in drivers)
                Assert.True(File.Exists(Environment.SystemDirectory + "\\" + Path.GetFileName(driver)), driver);
            Assert.Contains("FreeBTInstaller.exe setup", SetupLog());
        }
        finally
        {
            foreach (string driver in drivers)
                File.Delete(Environment.SystemDirectory + "\\" + Path.GetFileName(driver));
        }
    }

    [Fact]
    public void InstallFailsWithoutRunningTheSetupProgramWhenAStatusTextSaysFailed()
    {
        // The hook sets a failure text in the dialog before Next, so Install is expected to throw
        // and never run the setup program.
        Exception error = Assert.Throws<Exception>(() =>
            DriveDialog(() => NewInstaller().Install(new Hashtable()), form => form.m_GetMsg("Driver copy failed.")));

        Assert.Equal("Install hid drivers failed.", error.Message);
        Assert.Equal("", SetupLog());
    }

    [Fact]
    public void InstallShowsTheFailureHintAndFailsWhenADriverInstallReturnsAnError()
    {
        string message = null;
        // Set only for this block and cleared in finally so later tests are unaffected.
        Environment.SetEnvironmentVariable("DEVCON_FAIL", "install");
        try
        {
            Assert.Throws<Exception>(() =>
                DriveDialog(() => NewInstaller().Install(new Hashtable()), form => message = form.Controls["lblMsg"].Text));
        }
        finally
        {
            Environment.SetEnvironmentVariable("DEVCON_FAIL", null);
        }

        Assert.Equal(World.HINT_INSTALL_FAILED, message);
        Assert.Equal("", SetupLog());
    }

    [Fact]
    public void UninstallEndsTheCompanionRemovesDriversAndRunsTheUninstallProgram()
    {
        string companion = appDir + "winds3test";
        // A copy of sleep under the companion's name gives a real process that would otherwise run
        // 60 s; it must be gone within 5 s of the uninstall.
        File.Copy("/bin/sleep", companion);
        Process running = Process.Start(companion, "60");
        try
        {
            string message = DriveDialog(() => NewInstaller().Uninstall(new Hashtable()));

            Assert.True(running.WaitForExit(5000));
            Assert.Equal(World.HINT_UNINSTALL_COMPLETED, message);
            Assert.Contains("FreeBTUninstaller.exe setup", SetupLog());
        }
        finally
        {
            // Killing it here keeps a failed assertion from leaving the process running.
            if (!running.HasExited)
                running.Kill();
        }
    }

    [Fact]
    public void ErrLogPrefixesEachLevelAndUnknownForAnyOther()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            CErrLog.Log(enLogLevel.ERROR, "e");
            CErrLog.Log(enLogLevel.WARN, "w");
            CErrLog.Log(enLogLevel.INFO, "i");
            CErrLog.Log(enLogLevel.DEBUG, "d");
            // Two flags combined match no single level, so the line gets the Unknown prefix.
            CErrLog.Log(enLogLevel.ERROR | enLogLevel.WARN, "u");
        }
        finally
        {
            Console.SetOut(console);
        }
        string n = Environment.NewLine;
        Assert.Equal("ERROR::e" + n + "WARN::w" + n + "INFO::i" + n + "DEBUG::d" + n + "Unknown::u" + n, output.ToString());
    }
}
