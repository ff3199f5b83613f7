using System.Diagnostics;

namespace LorsaRix.Common
{
    public static class ProcessUtil
    {
        /// <summary>
        /// Opens file through the shell with args, and waits for it to end when wait is true.
        /// </summary>
        public static void Shell(string file, string args, ProcessWindowStyle windowStyle, bool wait)
        {
            var startInfo = new ProcessStartInfo(file, args)
            {
                UseShellExecute = true,
                WindowStyle = windowStyle
            };
            using (Process process = Process.Start(startInfo))
            {
                if (wait && process != null)
                {
                    process.WaitForExit();
                }
            }
        }
    }
}
