/*
 * Path and conversion helpers for the licensing code. PathSlash is implemented here; Writable,
 * cDate, cInt and ExtractPath forward to FileUtil and ConvertUtil.
 */
using LorsaRix.Common;
using System;
using System.Diagnostics.Contracts;
using System.IO;
namespace LorsaRix.Licensing
{
    static class Util
    {
        public static string GetCurrentDirectory()
        {
            return PathSlash(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Appends the platform directory separator unless the path is empty or already ends with
        /// it. On Windows "C:\app" becomes "C:\app\", while "C:\app\" is returned as is.
        /// </summary>
        public static string PathSlash(string path)
        {
            var res = Convert.ToString(Path.DirectorySeparatorChar); // "\";

            if (path.Length == 0)
                return path;
            else if (path.EndsWith(res))
                return path;
            else
                return path + res;
        }

        public static bool Writable(string path)
        {
            return FileUtil.Writable(path);
        }

        public static DateTime cDate(object value)
        {
            return ConvertUtil.cDate(value);
        }

        public static int cInt(object value)
        {
            return ConvertUtil.cInt(value);
        }

        public static string ExtractPath(string fullPath)
        {
            return FileUtil.ExtractPath(fullPath);
        }
    }
}
