/*
 * Starts the application on FPrincipale after installing global exception handlers. UI-thread
 * exceptions are caught and shown with their message only, while exceptions from other threads are
 * shown with their whole inner-exception chain.
 */
using System;
using System.Windows.Forms;

namespace SimuClickGraph
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must be called before any window is created; CatchException sends UI-thread
            // exceptions to ThreadException instead of the default error dialog.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            // Add the event handler for handling UI thread exceptions to the event.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            // Add the event handler for handling non-UI thread exceptions to the event. 
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new FPrincipale());
        }

        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "Unhandled Thread Exception");
        }

        /// <summary>
        /// Walks the InnerException chain, adding message, source, type and stack trace at each
        /// level. If ExceptionObject is not an Exception, only its string form is shown. This only
        /// reports the error; it does not stop the process from ending.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string message = "";
            Exception premiere = e.ExceptionObject as Exception;
            Exception ex = premiere;
            while (ex != null)
            {
                message = message + "\n message : " + ex.Message + " Source " + ex.Source + " Type " + ex.GetType().ToString() + " StackTrace " + ex.StackTrace;

                ex = ex.InnerException;
            }

            MessageBox.Show((premiere != null ? premiere.Message : "") + e.ExceptionObject + message, "Unhandled UI Exception // Object : ");
        }
    }
}
