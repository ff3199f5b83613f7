/*
 * Main shell window. It wires its Loaded and Closing events to the MainViewModel and binds the
 * exit, about, register and help commands. It also opens a per-version registry key for the
 * current user and checks the license before the view model's load command runs.
 */
using LorsaRix_Common_WPF;
using MahApps.Metro.Controls;
using MahApps.Metro.SimpleChildWindow;
using Microsoft.Win32;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Wpf.Commands;
using Wpf.MVVM.View.Dialog;
using Wpf.MVVM.ViewModel;
using Wpf.Properties;

namespace Wpf
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        private RegistryKey _registryKey;

        public MainWindow()
        {
            InitializeComponent();
            this.Loaded += Window_Loaded;
            // The cast requires DataContext to be a MainViewModel when the window closes;
            // Window_Loaded has the same need.
            this.Closing += (sender, e) => ((MainViewModel)DataContext).MainWindowClosingCmd.Execute(null);
            BindCommands();
            // Fixes the thread's culture to en-US, so formatting on this thread does not follow
            // the user's regional settings.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            GuiException.ProgramName = Properties.Resources.ProductName;
            // Creates HKCU\Software\ProductName\ProductVersion, with names taken from resources,
            // and keeps the deepest key open for writing. CreateSubKey leaves a key that already
            // exists untouched.
            _registryKey = Registry.CurrentUser.OpenSubKey("Software", true);
            _registryKey.CreateSubKey(Properties.Resources.ProductName);
            _registryKey = _registryKey.OpenSubKey(Properties.Resources.ProductName, true);
            _registryKey.CreateSubKey(Properties.Resources.ProductVersion);
            _registryKey = _registryKey.OpenSubKey(Properties.Resources.ProductVersion, true);
        }

        private void BindCommands()
        {
            Wpf.Commands.CommandsBinder.BindExitCommand(this);
            Wpf.Commands.CommandsBinder.BindAboutCommand(this);
            Wpf.Commands.CommandsBinder.BindRegisterCommand(this);
            Wpf.Commands.CommandsBinder.BindHelpCommand(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs before the view model's loaded command, and may shut the application down when
            // the license check fails.
            LicenseManager.CheckLicense(this);
            ((MainViewModel)DataContext).MainWindowLoadedCmd.Execute(null);
        }

        private async void OnPurchaseClick(object sender, RoutedEventArgs e)
        {
            // Shows the purchase view as a child window whose overlay covers the whole main
            // window.
            await this.ShowChildWindowAsync(new Purcharse(), ChildWindowManager.OverlayFillBehavior.FullWindow);
        }
    }
}
