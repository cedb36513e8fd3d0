/*
 * Starts the Windows Forms application and lets only one copy run, using a mutex named after the
 * Program type's full name. While it holds the mutex, it applies any saved language, prepares the
 * license file folder, builds the main form from the loaded settings and runs it. Exceptions on
 * the UI thread are shown in a message box, and temp directories are cleared on exit.
 */
using CoreEngine;
using System;
using System.Threading;
using System.Windows.Forms;
using ImageStation.Properties;
using ImageStation.Entities;

namespace ImageStation
{
    static class Program
    {
        /// <summary>
        /// Głowna funkcja aplikacji - main()
        /// </summary>
        [STAThread]
        static void Main()
        {
            //Włącza style wyglądu XP
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //deklaracje obsługi wyjątków i zamknięcia aplikacji
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.ApplicationExit += new System.EventHandler(Application_ApplicationExit);

            //chcemy załadować tylko jedną kopię tego programu
            using (System.Threading.Mutex m = new System.Threading.Mutex(false, typeof(Program).FullName))
            {
                // Waits up to one second for the mutex; if another instance still holds it, the
                // call returns false and only a message is shown.
                if (m.WaitOne(TimeSpan.FromSeconds(1.0)))
                {
                    RunApplication();
                }
                else
                {
                    MessageBox.Show(Resources.AnotherCopyIsRunning);
                }
            }
        }

        private static void RunApplication()
        {
            var sm = new SettingsManager(null);
            //zmiana języka, gdy określony inny niż w ustawieniach systemu
            if (!String.IsNullOrEmpty(sm.Settings.LanguageCode))
            {
                // Skipped for a null or empty code, so the current culture then stays in effect.
                CultureManager.Instance.ChangeCulture(sm.Settings.LanguageCode);
            }

            //przygotowanie folderu pliku z licencją
            LicenseHelper.PrepareLicenseFileFolder();

            //uruchamiamy główny formularz
            var mainForm = new MainForm(sm);
            mainForm.Initialize();
            Application.Run(mainForm);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (e.Exception != null)
            {
                // Shows the inner exception when there is one, otherwise the exception itself;
                // only one level is unwrapped.
                var exc = e.Exception.InnerException ?? e.Exception;
                MessageBox.Show(exc.ToString());
            }
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            ImageObjectManager.ClearTempDirs();
        }
    }
}
