/*
 * Shows a fixed-size dialog that installs or removes virtual joystick, keyboard and mouse HID
 * drivers through the native DevCon entry point in devcon.dll. The caller sets the static
 * m_Install and m_AppDir fields before ShowDialog and reads m_Success after the dialog closes.
 * Load wires the native output callback, then Shown resets m_Success and starts a worker thread
 * that runs the driver steps. Native output and status hints both pass through GuiResponse, which
 * moves onto the UI thread, shows the text, clears m_Success on any "failed" text and enables Next
 * when the worker ends.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Globalization;
using System.Reflection;

namespace FreeBTInstallerCo
{
    public partial class fmHidInstall : Form
    {
        #region init and load

        /// <summary>
        /// Shared by all instances; it is reassigned in each constructor and passed to every
        /// resource lookup in WorldMultiLanInit.
        /// </summary>
        public static CultureInfo AppCulture = null;
        // true for installing, false for uninstalling
        public static bool m_Install = true;
        /// <summary>
        /// Reset to true in Shown, cleared by GuiResponse when a message contains "failed", and
        /// read by the installer after the dialog closes.
        /// </summary>
        public static bool m_Success = true;
        //For using by InstallUtil.exe
        public static string m_AppDir = "";

        /// <summary>
        /// Sentinel sent through GuiResponse to enable the Next button instead of being shown as
        /// text, so no real message may equal it.
        /// </summary>
        private const string NEXT_BTN_ENABLE = "NEXTBTNENABLE";

        /// <summary>
        /// Signature of the message sink m_GetMsg; DataReader calls it with each decoded native
        /// message.
        /// </summary>
        public delegate void GetMsg(string Msg);

        /// <summary>
        /// Called in Shown with bInvert true, which flashes the window caption once.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool FlashWindow(IntPtr hWnd, bool bInvert);

        public fmHidInstall()
        {
            InitializeComponent();
            string threeLetterLanguage = CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName;
            if (threeLetterLanguage == "jpn")
            {
                AppCulture = CultureInfo.CreateSpecificCulture("");
            }
            else
            {
                AppCulture = CultureInfo.CreateSpecificCulture("");
            }
            // Runs after InitializeComponent because it overwrites the designer texts of the
            // controls.
            WorldMultiLanInit();
        }
        private void WorldMultiLanInit()
        {
            // Strings come from the embedded resource set FreeBTInstallerCo.World in this
            // assembly, keyed by form, control or hint name.
            m_RM = new ResourceManager("FreeBTInstallerCo.World", typeof(fmHidInstall).Assembly);
            this.Text = m_RM.GetString("fmHidInstall", AppCulture);

            this.lblTitle.Text = m_RM.GetString("lblTitle", AppCulture);
            this.lblMsg.Text = m_RM.GetString("lblMsg", AppCulture);
            this.btnCancel.Text = m_RM.GetString("btnCancel", AppCulture);
            this.btnBack.Text = m_RM.GetString("btnBack", AppCulture);
            this.btnNext.Text = m_RM.GetString("btnNext", AppCulture);

            // The hint fields start with English defaults; they are replaced here so the worker
            // thread shows the localized wording.
            HINT_INSTALL_COMPLETED = m_RM.GetString("HINT_INSTALL_COMPLETED", AppCulture);
            HINT_INSTALL_FAILED = m_RM.GetString("HINT_INSTALL_FAILED", AppCulture);
            HINT_UNINSTALL_COMPLETED = m_RM.GetString("HINT_UNINSTALL_COMPLETED", AppCulture);
            HINT_UNINSTALL_FAILED = m_RM.GetString("HINT_UNINSTALL_FAILED", AppCulture);
        }

        /// <summary>
        /// Load runs before Shown, so these delegates exist before the worker thread uses
        /// m_InternalResponse.
        /// </summary>
        private void fmHidInstall_Load(object sender, EventArgs e)
        {
            // Kept in a field so the delegate stays reachable while devcon.dll holds it as its
            // output callback.
            m_MsgEvent = new MsgEvent(DataReader);
            // Registers DataReader, which is then called with a pointer to a UTF-16 message and
            // its length in characters.
            SetOutPutMsgFunc(m_MsgEvent);
            m_GetMsg = new GetMsg(MsgRead);
            m_InternalResponse = new InternalResponseEvent(GuiResponse);
        }

        private void DataReader(IntPtr pUnhandleData, int nLen)
        {
            // The buffer holds 2048 bytes, so nLen above 1024 UTF-16 characters makes Marshal.Copy
            // throw; that case is only logged. Only the nLen characters copied are decoded.
            byte[] MsgData = new byte[2048];
            try
            {
                Marshal.Copy(pUnhandleData, MsgData, 0, nLen * 2);
                if (m_GetMsg != null)
                {
                    m_GetMsg(Encoding.Unicode.GetString(MsgData, 0, nLen * 2));
                }
            }
            catch (Exception ex)
            {
                CErrLog.Log(
                    FreeBTInstallerCo.enLogLevel.ERROR,
                    ">>>DataReader:" + ex.Message
                );
            }
        }

        /// <summary>
        /// Handles every text bound for the dialog, from both the worker thread and the native
        /// callback.
        /// </summary>
        private void GuiResponse(string Msg)
        {
            object[] Obj = { Msg };
            // Off the UI thread, the method re-enters itself on the UI thread through the same
            // delegate; Invoke blocks until that call ends, so messages appear in the order they
            // were sent.
            if (lblMsg.InvokeRequired == true)
            {
                lblMsg.Invoke(m_InternalResponse, Obj);
                return;
            }
            if (Msg == NEXT_BTN_ENABLE)
            {
                btnNext.Enabled = true;
                return;
            }
            lblMsg.Text = Msg;
            // The check ignores case, so any text containing "failed", including native output,
            // marks the run as failed; for example, "Hid drivers install failed." clears
            // m_Success.
            if(Msg.ToLower().IndexOf("failed") >= 0)
            {
                m_Success = false;
            }
        }

        private void MsgRead(string msg)
        {
            // Sends native output down the same GuiResponse path as the worker's hints.
            m_InternalResponse.Invoke(msg);
        }

        #endregion

        #region Install Drivers

        // 1. Install virtual drivers.
        // 2. Get ready for virtual ps3 controllers mapping.

        private string HINT_INSTALL_COMPLETED = "Hid drivers install completed.";

        private string HINT_INSTALL_FAILED = "Hid drivers install failed.";

        private string HINT_UNINSTALL_COMPLETED = "Hid drivers uninstall completed.";

        private string HINT_UNINSTALL_FAILED = "Hid drivers uninstall failed.";

        /// <summary>
        /// Installs the joystick, keyboard and mouse drivers in that order, each twice in a row;
        /// since &amp;&amp; short-circuits, the first failing call skips all later ones and the
        /// method returns false.
        /// </summary>
        public bool InstallHidDrivers()
        {
            bool res = false;
            res = InstallJoyDriver();
            res = res && InstallJoyDriver();
            res = res && InstallKeyboardDriver();
            res = res && InstallKeyboardDriver();
            res = res && InstallMouseDriver();
            res = res && InstallMouseDriver();

            return res;
        }

        public bool UninstallHidDrivers()
        {
            // Every removal runs, even after a failed one; the result is true only if all succeed.
            bool res = false;
            res = UninstallJoyDriver();
            res = UninstallKeyboardDriver() && res;
            res = UninstallMouseDriver() && res;

            return res;
        }

        private bool InstallJoyDriver()
        {
            // The three install helpers differ only in the INF file and hardware ID they pass;
            // each returns true only when DevCon returns 0.
            StringBuilder Args = new StringBuilder(100);
            StringBuilder arg1 = new StringBuilder(100);
            StringBuilder arg2 = new StringBuilder(100);
            StringBuilder arg3 = new StringBuilder(100);

            Args.Append(PadToTChar("install"));
            arg1.Append(PadToTChar("vps3joy.inf"));
            arg2.Append(PadToTChar("VirtualPS3Joystick"));

            // argc 3 counts the verb, the INF file and the hardware ID; arg3 stays empty.
            int res = DevCon(3, Args, arg1, arg2, arg3);
            if (res == 0)
            {
                return true;
            }

            return false;
        }

        private bool InstallKeyboardDriver()
        {
            StringBuilder Args = new StringBuilder(100);
            StringBuilder arg1 = new StringBuilder(100);
            StringBuilder arg2 = new StringBuilder(100);
            StringBuilder arg3 = new StringBuilder(100);

            Args.Append(PadToTChar("install"));
            arg1.Append(PadToTChar("vkeyboard.inf"));
            arg2.Append(PadToTChar("VirtualKeyboard"));

            int res = DevCon(3, Args, arg1, arg2, arg3);
            if (res == 0)
            {
                return true;
            }

            return false;
        }

        private bool InstallMouseDriver()
        {
            StringBuilder Args = new StringBuilder(100);
            StringBuilder arg1 = new StringBuilder(100);
            StringBuilder arg2 = new StringBuilder(100);
            StringBuilder arg3 = new StringBuilder(100);

            Args.Append(PadToTChar("install"));
            arg1.Append(PadToTChar("vmouse.inf"));
            arg2.Append(PadToTChar("virtualmouse"));

            int res = DevCon(3, Args, arg1, arg2, arg3);
            if (res == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes devices whose ID matches the pattern with its trailing wildcard; argc 2 counts
        /// only the verb and the pattern.
        /// </summary>
        private bool UninstallJoyDriver()
        {
            StringBuilder Args = new StringBuilder(100);
            StringBuilder arg1 = new StringBuilder(100);
            StringBuilder arg2 = new StringBuilder(100);
            StringBuilder arg3 = new StringBuilder(100);

            Args.Append(PadToTChar("remove"));
            arg1.Append(PadToTChar("VirtualPS3Joystick*"));

            int res = DevCon(2, Args, arg1, arg2, arg3);
            if (res == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs two removals with different ID patterns, one with the hid\ prefix and one without;
        /// both always run, and both must return 0 for true.
        /// </summary>
        private bool UninstallKeyboardDriver()
        {
            StringBuilder Args = new StringBuilder(100);
            StringBuilder arg1 = new StringBuilder(100);
            StringBuilder arg2 = new StringBuilder(100);
            StringBuilder arg3 = new StringBuilder(100);
            int res;
            Args.Append(PadToTChar("remove"));
            arg1.Append(PadToTChar(@"hid\virtualkeyboard*"));
            res = DevCon(2, Args, arg1, arg2, arg3);
            // Fresh builders for the second call; arg2 and arg3 are reused because they are still
            // empty.
            Args = new StringBuilder(100);
            arg1 = new StringBuilder(100);
            Args.Append(PadToTChar("remove"));
            arg1.Append(PadToTChar(@"virtualkeyboard*"));
            int res1 = DevCon(2, Args, arg1, arg2, arg3);
            if (res == 0 && res1 == 0)
            {
                return true;
            }

            return false;
        }

        private bool UninstallMouseDriver()
        {
            StringBuilder Args = new StringBuilder(100);
            StringBuilder arg1 = new StringBuilder(100);
            StringBuilder arg2 = new StringBuilder(100);
            StringBuilder arg3 = new StringBuilder(100);

            Args.Append(PadToTChar("remove"));
            arg1.Append(PadToTChar("virtualmouse*"));

            int res = DevCon(2, Args, arg1, arg2, arg3);
            if (res == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// For example, "ab" becomes "a\0b\0\0\0": each character is followed by a NUL, and two
        /// more NULs end it. With the default ANSI marshaling of the DllImport, each char becomes
        /// one byte, so for ASCII text the native side sees a UTF-16 string ending in a wide NUL.
        /// </summary>
        private string PadToTChar(string source)
        {
            string newsource = "";
            for (int i = 0; i < source.Length; i++)
            {
                newsource += source.Substring(i, 1);
                newsource += "\0";
            }
            newsource += "\0\0";
            return newsource;
        }

        #endregion

        /// <summary>
        /// Copies every file in the driver folder under m_AppDir into the system directory,
        /// overwriting existing files. Nothing happens when m_AppDir is empty. "driver" is appended
        /// without a separator, so m_AppDir must end with one. A copy error stops the loop at that
        /// file and is only logged.
        /// </summary>
        private void CopyDriverFiles()
        {
            if (m_AppDir == "")
            {
                return;
            }
            string dst = System.Environment.SystemDirectory;
            string[] files = System.IO.Directory.GetFiles(m_AppDir + @"driver", "*.*");
            try
            {
                for (int i = 0; i < files.Length; i++)
                {
                    string file = files[i];
                    string dstFile = dst + @"\" + System.IO.Path.GetFileName(file);
                    System.IO.File.Copy(file, dstFile, true);
                }

            }
            catch (Exception ex)
            {
                CErrLog.Log(
                    FreeBTInstallerCo.enLogLevel.ERROR,
                    ">>>CopyDriverFiles:" + ex.Message
                );
            }
        }

        /// <summary>
        /// Started in Shown to run SetupThreadEntity, so the UI thread stays free to show progress.
        /// </summary>
        System.Threading.Thread m_SetupThread = null;
        private delegate void InternalResponseEvent(string Msg);
        private delegate void MsgEvent(IntPtr pUnhandleData, int nLen);
        /// <summary>
        /// Runs on the worker thread. Install mode first removes any existing drivers and ignores
        /// that result, waits 500 ms, copies the driver files, then installs. Both modes show a
        /// completed or failed hint and then send NEXT_BTN_ENABLE, so Next is enabled only after
        /// the work ends.
        /// </summary>
        private void SetupThreadEntity()
        {
            if (m_Install == true)
            {
                //for sure
                UninstallHidDrivers();
                System.Threading.Thread.Sleep(500);
                this.CopyDriverFiles();
                // If InstallHidDrivers returns false, the failure hint is shown, which also clears
                // m_Success.
                if (InstallHidDrivers())
                {
                    // Waits one second before reading m_Success, which native output may have
                    // cleared during the run.
                    System.Threading.Thread.Sleep(1000);
                    if (m_Success)
                    {
                        m_InternalResponse.Invoke(HINT_INSTALL_COMPLETED);
                    }
                    else
                    {
                        m_InternalResponse.Invoke(HINT_INSTALL_FAILED);
                    }
                }
                else
                {
                    m_InternalResponse.Invoke(HINT_INSTALL_FAILED);
                }
                m_InternalResponse.Invoke(NEXT_BTN_ENABLE);
            }
            else
            {
                // Uninstall mode reports failure if any removal returns nonzero or any shown
                // message contained "failed".
                if (UninstallHidDrivers())
                {
                    System.Threading.Thread.Sleep(1000);
                    if (m_Success)
                    {
                        m_InternalResponse.Invoke(HINT_UNINSTALL_COMPLETED);
                    }
                    else
                    {
                        m_InternalResponse.Invoke(HINT_UNINSTALL_FAILED);
                    }
                }
                else
                {
                    m_InternalResponse.Invoke(HINT_UNINSTALL_FAILED);
                }
                m_InternalResponse.Invoke(NEXT_BTN_ENABLE);
            }
        }

        private void fmHidInstall_Shown(object sender, EventArgs e)
        {
            // The static flag is reset before the worker starts, so a failure from an earlier run
            // does not carry into this one.
            m_Success = true;
            m_SetupThread = new System.Threading.Thread(new System.Threading.ThreadStart(SetupThreadEntity));
            m_SetupThread.Start();
            // Layout is applied after the worker starts; the worker only touches controls through
            // GuiResponse on the UI thread.
            FixCtrlPosition();
            FlashWindow(this.Handle, true);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Next is enabled only after the worker has sent NEXT_BTN_ENABLE, so this button
            // cannot close the dialog mid-run.
            this.Close();
        }

        /// <summary>
        /// Prints the name and bounds of each named top-level control, then RecursiveReportControl
        /// prints the controls nested in it.
        /// </summary>
        private void ReportControlPostion()
        {
            Console.WriteLine("ReportControlPostion>>>>");
            foreach (Control CurrentControl in this.Controls)
            {
                if (CurrentControl.Name != "")
                    Console.WriteLine(CurrentControl.Name + ".Left=" + CurrentControl.Left + "; " +
                        CurrentControl.Name + ".Top=" + CurrentControl.Top + "; " +
                        CurrentControl.Name + ".Width=" + CurrentControl.Width + "; " +
                        CurrentControl.Name + ".Height=" + CurrentControl.Height + "; "
                    );
                RecursiveReportControl(CurrentControl);
            }
        }

        /// <summary>
        /// Depth-first: each child's descendants are printed before the child itself, and unnamed
        /// controls are searched but not printed.
        /// </summary>
        private void RecursiveReportControl(Control ctl)
        {
            if (ctl.Controls.Count > 0)
            {
                foreach (Control c in ctl.Controls)
                {
                    RecursiveReportControl(c);
                    if (c.Name != "")
                        Console.WriteLine(c.Name + ".Left=" + c.Left + "; " +
                            c.Name + ".Top=" + c.Top + "; " +
                            c.Name + ".Width=" + c.Width + "; " +
                            c.Name + ".Height=" + c.Height + "; "
                        );
                }
            }
            return;
        }

        /// <summary>
        /// Sets the form's outer size and each control's bounds to fixed pixel values that repeat
        /// the designer layout, so a layout change in the designer must be mirrored here. Errors
        /// are only logged.
        /// </summary>
        private void FixCtrlPosition()
        {
            try
            {
                this.Width = 503;
                this.Height = 414;

                picTitle.Left = 0;
                picTitle.Top = 0;
                picTitle.Width = 497;
                picTitle.Height = 73;

                lblTitle.Left = 2;
                lblTitle.Top = 24;

                picLine1.Left = 0;
                picLine1.Top = 71;

                picLine2.Left = 0;
                picLine2.Top = 329;

                lblMsg.Left = 12;
                lblMsg.Top = 101;
                lblMsg.Width = 473;
                lblMsg.Height = 121;

                btnCancel.Left = 182;
                btnCancel.Top = 347;
                btnCancel.Width = 99;
                btnCancel.Height = 24;

                btnBack.Left = 287;
                btnBack.Top = 347;
                btnBack.Width = 99;
                btnBack.Height = 24;

                btnNext.Left = 392;
                btnNext.Top = 347;
                btnNext.Width = 99;
                btnNext.Height = 24;

            }
            catch (Exception ex)
            {
                CErrLog.Log(
                    FreeBTInstallerCo.enLogLevel.ERROR,
                    ">>>fbtuninstall:" + ex.Message
                );
            }
        }

        /// <summary>
        /// Takes argc and up to four argument buffers built by PadToTChar; the driver helpers treat
        /// a return of 0 as success.
        /// </summary>
        [DllImport("devcon.dll", EntryPoint = "DevCon")]
        static extern int DevCon(int argc, StringBuilder argvA, StringBuilder argvB, StringBuilder argvC, StringBuilder argvD);
        /// <summary>
        /// Registers the callback that receives native output text; it is called once in Load, and
        /// its return value is not used.
        /// </summary>
        [DllImport("devcon.dll", EntryPoint = "SetOutPutMsgFunc")]
        static extern int SetOutPutMsgFunc(MsgEvent OutputEvent);

    }
}
