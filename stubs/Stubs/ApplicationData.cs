// Stand-in for the Windows SDK's Windows.Storage (not served by any registry here): the local
// folder is a folder of the program's under the user's local application data.
using System;
using System.IO;
using System.Reflection;

namespace Windows.Storage
{
    public class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        public StorageFolder LocalFolder { get; } = new StorageFolder
        {
            Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name)
        };
    }

    public class StorageFolder
    {
        public string Path { get; internal set; }
    }
}
