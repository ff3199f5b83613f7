/*
 * Plain data classes for app information, theme, encoding and split settings; they only hold
 * values.
 */
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using LorsaRix.Licensing;
using System.Windows;

namespace Wpf.Utility
{
    public class ResourceClass
    {
        public class AppInformation
        {
            public string AppLicense { get; set; }
            public string AppName { get; set; }
            public string AppVersion { get; set; }
            public string Email { get; set; }
            public string Website { get; set; }
        }
        /// <summary>
        /// Its three properties match the keys in the JSON default of the appTheme user setting.
        /// </summary>
        public class AppTheme
        {
            public string BaseColorScheme { get; set; }
            public string ColorScheme { get; set; }
            public string Name { get; set; }
        }
        /// <summary>
        /// Same shape as App.SplitEncoding: an Encoding paired with its display name.
        /// </summary>
        public class SplitEncoding
        {
            public Encoding Id { get; set; }
            public string Encoding { get; set; }
            
        }

        /// <summary>
        /// Each section is a string-to-string map; nothing in this file fills them.
        /// </summary>
        public class SplitSettings
        {
            public Dictionary<string,string> Encoding { get; set; }
            public Dictionary<string,string> Method { get;set; }
            public Dictionary<string,string> SplitScript { get; set; }

        }
    }

}
