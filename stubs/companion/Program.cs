// Stand-in for FreeBTInstaller.exe and FreeBTUninstaller.exe, the product's other programs that
// FreeBTCoInstaller runs with "setup": it only writes down, in setup.log, that it was run.
using System;
using System.IO;
using System.Reflection;

static class Program
{
    static int Main(string[] args)
    {
        string line = Path.GetFileName(Assembly.GetEntryAssembly().Location) + " " + string.Join(" ", args);
        File.AppendAllText("setup.log", line + Environment.NewLine);
        Console.WriteLine(line);
        return 0;
    }
}
