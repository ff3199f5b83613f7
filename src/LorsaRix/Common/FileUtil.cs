using System;
using System.IO;

namespace LorsaRix.Common
{
    public static class FileUtil
    {
        /// <summary>
        /// The folder the program runs from.
        /// </summary>
        public static string GetCurrentDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// True when a file can be created in the folder path.
        /// </summary>
        public static bool Writable(string path)
        {
            try
            {
                using (File.Create(Path.Combine(path, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                {
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The folder part of fullPath, e.g. "C:\data" for "C:\data\a.lic".
        /// </summary>
        public static string ExtractPath(string fullPath)
        {
            return Path.GetDirectoryName(fullPath);
        }
    }
}
