using System;
using System.Globalization;

namespace LorsaRix.Common
{
    public static class ConvertUtil
    {
        /// <summary>
        /// Reads a date written in the invariant culture, e.g. "2026-12-14"; null gives
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime cDate(object value)
        {
            return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads an integer written in the invariant culture; null gives 0.
        /// </summary>
        public static int cInt(object value)
        {
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }
    }
}
