/*
 * Checks whether the current Windows identity is in the Administrators role, and relaunches this
 * same executable with the runas verb, which asks Windows for elevation.
 */
using System.Diagnostics;
using System.Security.Principal;
using System.Windows.Forms;

namespace GaldeRex
{
    public static class RunAsAdmin
    {
        public static bool hasAdminRights()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        public static bool RunElevated()
        {
            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.Verb = "runas";
            processInfo.FileName = Application.ExecutablePath;

            try
            {
                Process.Start(processInfo);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // A failed start, such as a declined elevation prompt, returns false so the caller
                // keeps running unelevated.
                return false;
            }
            return true;
        }
    }
}
