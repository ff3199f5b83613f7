/*
 * Opens a compiled help file from the current directory when the Help command runs; the command is
 * always enabled.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using LorsaRix.Common;

namespace Wpf.Commands
{
    //==============================================================================
    internal static class HelpCommand
    {
        //==============================================================================
        public static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The file is looked up in the directory reported by FileUtil.
            string helpFilename = Path.Combine(FileUtil.GetCurrentDirectory(), "LorsaRix-Help.chm");

            // Any exception thrown while launching the file is swallowed, so a failed launch gives
            // the user no message.
            try
            {
                ProcessUtil.Shell(helpFilename, string.Empty, ProcessWindowStyle.Maximized, false);
            }
            catch
            {
            }
        }

        //==============================================================================
        public static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
    }
}
