/*
 * Nags a user who holds no licence, offering to buy or to register. It shows the AdditionalInfo of
 * the library it is given, so CheckLicense or Register must run first. The buy handler opens the
 * web site, and the register handler opens a RegistrationWindow as a dialog.
 */
using System.Diagnostics;
using System.Windows;
using LorsaRix.Common;
using LorsaRix.Licensing;

namespace LorsaRix_Common_WPF
{
    /// <summary>
    /// Shown to users without a licence: the licence state, with the ways to buy or register.
    /// </summary>
    public partial class NagWindow : Window
    {
        private readonly LicensingLibrary _library;
        private readonly string _webSite;

        public NagWindow(LicensingLibrary library, string webSite)
        {
            InitializeComponent();
            _library = library;
            _webSite = webSite;
            Title = GuiException.ProgramName;
            // This is the line written by the library's last CheckLicense or Register, and it
            // stays null if neither has run.
            txtInfo.Text = library.AdditionalInfo;
        }

        private void OnBuy(object sender, RoutedEventArgs e)
        {
            // Opening the address through the shell starts the default browser, and passing false
            // means the window does not wait for it.
            ProcessUtil.Shell(_webSite, string.Empty, ProcessWindowStyle.Normal, false);
        }

        private void OnRegister(object sender, RoutedEventArgs e)
        {
            // ShowDialog gives true only when RegistrationWindow set DialogResult after Register
            // succeeded, and only then is the nag closed. Cancelling or closing the dialog gives
            // false or null, which leaves the nag open.
            if (new RegistrationWindow(_library) { Owner = this }.ShowDialog() == true)
            {
                Close();
            }
        }

        private void OnContinue(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
