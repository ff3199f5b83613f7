/*
 * Registers the email and key typed by the user, and reports the outcome to the window that opened
 * it through DialogResult. A success closes the dialog with true, and a refusal leaves it open and
 * shows the reason.
 */
using System.Windows;
using LorsaRix.Licensing;

namespace LorsaRix_Common_WPF
{
    /// <summary>
    /// Takes an email and a key and registers them through the licensing library.
    /// </summary>
    public partial class RegistrationWindow : Window
    {
        private readonly LicensingLibrary _library;

        public RegistrationWindow(LicensingLibrary library)
        {
            InitializeComponent();
            _library = library;
            Title = GuiException.ProgramName;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            if (_library.Register(txtEmail.Text, txtKey.Text))
            {
                // Setting DialogResult closes the dialog and makes ShowDialog return true.
                DialogResult = true;
            }
            else
            {
                // The window stays open here, showing the refusal that Register stored, so the
                // user can correct the entry and try again.
                txtInfo.Text = _library.AdditionalInfo;
            }
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
