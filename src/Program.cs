/*
 * Starts the desktop application as a single instance, using a named mutex to detect a running
 * copy. A configuration setting then chooses which main form runs.
 */
using Torvoza.Kingshop.Commons;
using System;
using System.Net;
using System.Windows.Forms;

namespace KingshopAutoSync
{
    /// <summary>
    /// 程序启动类
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            GlobalStaticVariable.LogIdentity = LogIdentityEnums.WindowsMainProgram;
            bool createNew;
            // createNew is true only when this call created the named mutex, so a second copy sees
            // false and just shows a message.
            System.Threading.Mutex mutex = new System.Threading.Mutex(false, GlobalStaticVariable.ProcessName, out createNew);
            if (createNew)
            {
                // Raises the process-wide limit on concurrent HTTP connections per host.
                ServicePointManager.DefaultConnectionLimit = 256;
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                if (CustomConvert.ToBool(Common.GetSettingsValue("IsNewFMainForm", ""), false))
                {
                    Application.Run(new NewFMainForm());
                }
                else
                {
                    Application.Run(new FMainForm());
                }
            }
            else
            {
                MessageBox.Show("程序已运行!");
            }
            // Keeps the mutex reachable until Main returns, so garbage collection cannot release
            // the name while a form is running.
            GC.KeepAlive(mutex);
        }
    }
}
