/*
 * Builds the About dialog's settings from resource strings, the running assembly's version and the
 * license status, then shows the dialog modally over the window that raised the command.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using LorsaRix_Common_WPF;
using Wpf.Properties;

namespace Wpf.Commands
{
    //==============================================================================
    internal static class AboutCommand
    {
        //==============================================================================
        public static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;

            AboutSettings settings = new AboutSettings();
            settings.CompanyName = Resources.CompanyName;
            settings.ProgramName = Resources.ProductName;
            settings.Version = Resources.ProductName + " " + version.Major.ToString() + "." + version.Minor.ToString();
            settings.SalesEmail = Resources.SalesEmail;
            settings.SalesPhone = Resources.SalesPhone;
            settings.SupportEmail = Resources.SupportEmail;
            settings.WebSite = Resources.WebSite;
            settings.LicenseStatus = LicenseManager.GetLicenseInfo();
            AboutWindow aboutWindow = new AboutWindow(settings);
            // If the sender is not a Window, the cast yields null and the dialog opens with no
            // owner.
            aboutWindow.Owner = sender as Window;
            aboutWindow.ShowDialog();
        }

        //==============================================================================
        public static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
    }
}
