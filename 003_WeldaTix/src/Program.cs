/*
 * Application entry point. It installs handlers that show unhandled exceptions in a message box,
 * shows a splash screen, runs the main form with the command-line arguments and saves user
 * settings when the form's message loop ends. Setup errors of the three caught kinds are reported
 * and startup continues. An exception escaping the main form is also reported, and settings are
 * still saved.
 */
using System;
using System.IO;
using System.Windows.Forms;
using RenrevoSplashScreen;

namespace WeldaTix
{
    static class 
    Program
    {
        /// <summary>
        ///     Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void
        Main(string[] Args)
        {
            /*
             * Gardé supra-TRY..., avec doublons de messages d'erreurs à l'intérieur.
             * En déboggage, on va ainsi éviter :
             * - de passer par celui ci plusieurs fois
             * - de se taper les MessageBox si on n'a pas envie
             */
            try
            {
                // Both hooks are needed: this one sees exceptions from any thread, while
                // ThreadException covers those raised on the Windows Forms UI thread.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                Application.ThreadException += OnUnhandledException;
                Application.EnableVisualStyles();
	        }
	        catch (ApplicationException Ex)
	        {
		        MessageBox.Show("ApplicationException: " + Ex.Message);
	        }
	        catch (FieldAccessException Ex)
	        {
		        MessageBox.Show("FieldAccessException : " + Ex.Message);
	        }
	        catch (FileNotFoundException Ex)
	        {
		        MessageBox.Show("FileNotFoundException : " + Ex.Message);
	        }

            try
            {
                int waitTime = 2;       // argument nul
                // Only an exact first argument of "emailto:" shortens the splash wait to 1; any
                // other argument, or none, keeps 2.
                if (Args.Length > 0)
                    if (Args[0] == "emailto:")
                        waitTime = 1;

                SplashScreen.ShowSplashScreen(waitTime);
                Application.DoEvents();
                Application.Run( new MainFrm(Args));
            }
            catch (Exception Ex)
            {
                MessageBox.Show("MainFrm Exception : " + Ex.Message);
            }

            // Reached either after Run returns or after its exception has been caught and shown.
            Properties.Settings.Default.Save();
        }

        private static void 
        CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exc = e.ExceptionObject as Exception;
            MessageBox.Show("CurrentDomain_UnhandledException : " + exc.Message);
        }

        private static void 
        OnUnhandledException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            MessageBox.Show("OnUnhandledException : " + e.Exception.Message);
        }

    }
}
