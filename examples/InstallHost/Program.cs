// Does the installer host's part (InstallUtil.exe, or an MSI custom action) for FreeBTCoInstaller:
//   mono InstallHost.exe /appdir=DIR/ [/u]
using System;
using System.Collections;
using System.Configuration.Install;
using FreeBTInstallerCo;

/// <summary>
/// Runs FreeBTCoInstaller without an installer host: the command line fills the install context,
/// then the installer installs or, with /u, uninstalls using a fresh state table. An install that
/// throws is rolled back and the process returns 1; success prints a line and returns 0.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        FreeBTCoInstaller installer = new FreeBTCoInstaller();
        installer.Context = new InstallContext();
        bool uninstall = false;
        foreach (string arg in args)
        {
            if (arg == "/u")
                uninstall = true;
            else if (arg.StartsWith("/appdir="))
                installer.Context.Parameters["appdir"] = arg.Substring("/appdir=".Length);
        }
        Hashtable state = new Hashtable();
        try
        {
            if (uninstall)
                installer.Uninstall(state);
            else
                installer.Install(state);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            // Only an install is rolled back; a failed uninstall just prints the exception and
            // returns 1.
            if (!uninstall)
                installer.Rollback(state);
            return 1;
        }
        Console.WriteLine((uninstall ? "Uninstall" : "Install") + " finished.");
        return 0;
    }
}
