/*
 * Runs as the setup's custom installer: install and uninstall each show the hid-driver dialog
 * modally, then launch a helper executable from the application folder with the argument "setup"
 * and wait for it to exit. The dialog's inputs and result pass through static fields of
 * fmHidInstall, which must be set before ShowDialog. The folder comes from the install context
 * parameter "appdir" and is joined to file names with no separator added, so it must end with one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;

namespace FreeBTInstallerCo
{
    [RunInstaller(true)]
    public partial class FreeBTCoInstaller : Installer
    {
        public FreeBTCoInstaller()
        {
            InitializeComponent();
        }

        protected override void OnBeforeInstall(IDictionary savedState)
        {
            base.OnBeforeInstall(savedState);
        }

        protected override void OnAfterInstall(IDictionary savedState)
        {
            base.OnAfterInstall(savedState);
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
        }

        protected override void OnCommitted(IDictionary savedState)
        {
            base.OnCommitted(savedState);
        }

        /// <summary>
        /// The order is base install, then the driver dialog, then the settings helper, then Commit
        /// with the same state dictionary. A failure reported by the dialog throws before the
        /// helper runs, so the install step fails.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            InstallContext context = this.Context;

            fmHidInstall Fh = new fmHidInstall();
            // The statics are set before ShowDialog because the form reads them from its worker
            // thread once it is shown.
            fmHidInstall.m_Install = true;
            fmHidInstall.m_AppDir = context.Parameters["appdir"];
            Fh.ShowDialog();
            Fh.Dispose();
            // m_Success is false when a driver step returned nonzero or any message shown in the
            // dialog contained "failed".
            if (fmHidInstall.m_Success == false)
            {
                throw new Exception("Install hid drivers failed.");
            }
            //update settings
            Process p = new Process();
            ProcessStartInfo pi = new ProcessStartInfo(context.Parameters["appdir"] + "FreeBTInstaller.exe");
            pi.WorkingDirectory= context.Parameters["appdir"];
            pi.Arguments = "setup";
            p.StartInfo=pi;
            p.Start();
            p.WaitForExit();
            p.Dispose();
            Commit(stateSaver);
        }

        public override void Uninstall(IDictionary savedState)
        {
            // Stops a running process whose name starts with winds3 before the drivers are
            // removed; the returned flag is not used.
            CheckWinDS3Running();
            fmHidInstall Fh = new fmHidInstall();
            // m_AppDir is not set for this mode, because the dialog only copies driver files when
            // installing.
            fmHidInstall.m_Install = false;
            Fh.ShowDialog();
            Fh.Dispose();

            //update settings
            Process p = new Process();
            InstallContext context = this.Context;
            ProcessStartInfo pi = new ProcessStartInfo(context.Parameters["appdir"] + "FreeBTUninstaller.exe");
            pi.WorkingDirectory = context.Parameters["appdir"];
            pi.Arguments = "setup";
            p.StartInfo = pi;
            p.Start();
            p.WaitForExit();
            p.Dispose();
            base.Uninstall(savedState);
        }

        /// <summary>
        /// Matches process names by prefix after lowercasing, kills at most one process and returns
        /// whether it did. Only PlatformNotSupportedException is caught for each process, and every
        /// Process from GetProcesses is disposed afterwards, including those the loop skipped after
        /// the break.
        /// </summary>
        private bool CheckWinDS3Running()
        {
            Process[] processes;
            bool res = false;
            processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                try
                {
                    if (p.ProcessName.ToLower().StartsWith("winds3"))
                    {
                        p.Kill();
                        res = true;
                        break;
                    }
                }
                catch (PlatformNotSupportedException)
                {
                    //ignored
                }
            }
            foreach (Process p in processes)
            {
                p.Dispose();
            }
            return res;
        }
    }
}
