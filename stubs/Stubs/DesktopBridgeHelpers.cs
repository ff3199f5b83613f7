// Stand-in for DesktopBridge.Helpers (not served by any registry here).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DesktopBridge
{
    public class Helpers
    {
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetCurrentPackageFullName(ref int packageFullNameLength, StringBuilder packageFullName);

        /// <summary>
        /// True when the process has a package identity: asked with an empty buffer, Windows
        /// answers that the buffer is too small for the package's full name. Where the call does
        /// not exist (older Windows, other systems) the process is not packaged.
        /// </summary>
        public bool IsRunningAsUwp()
        {
            try
            {
                int length = 0;
                return GetCurrentPackageFullName(ref length, null) == ERROR_INSUFFICIENT_BUFFER;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }
    }
}
