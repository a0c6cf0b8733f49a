/*
 * Starts the Windows Forms application as a single instance per install folder, using a named
 * mutex created by the static field initializer before Main runs. The instance that acquires the
 * mutex shows MainForm and releases the mutex on exit. A later instance finds it held and shows
 * AlreadyRunningForm instead.
 */
using GW2Plotty.Utilities;
using log4net.Config;
using System;
using System.Threading;
using System.Windows.Forms;

namespace GW2Plotty
{
    internal static class Program
    {
        private static log4net.ILog Log { get { return log4net.LogManager.GetLogger(typeof(Program)); } }

        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            // A zero timeout makes this a non-blocking test that returns false at once when
            // another process holds the mutex.
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                try
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new MainForm());
                }
                catch (Exception ex)
                {
                    // Exceptions escaping the message loop are logged rather than rethrown.
                    Log.Error($"APPLICATION CRASH", ex);
                }
                finally { mutex.ReleaseMutex(); }
            } else
            {
                try
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Forms.AlreadyRunningForm());
                }
                catch (Exception ex)
                {
                    Log.Error($"APPLICATION CRASH", ex);
                }
            }
        }

        /// <summary>
        /// The name is the MD5 of the base directory, so copies in different folders can run side
        /// by side.
        /// </summary>
        public static Mutex mutex = new Mutex(true, Cryptography.GetMD5(AppDomain.CurrentDomain.BaseDirectory));
    }
}
