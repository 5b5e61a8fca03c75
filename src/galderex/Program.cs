/*
 * Starts the app: without administrator rights it tries to relaunch itself elevated and exits once
 * that launch starts; otherwise it shows ProbeForm.
 */
using System;
using System.Windows.Forms;

namespace GaldeRex
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!RunAsAdmin.hasAdminRights())
                if (RunAsAdmin.RunElevated())
                    return;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ProbeForm());
        }
    }
}
