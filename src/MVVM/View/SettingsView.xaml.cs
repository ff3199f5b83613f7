/*
 * Passes the loaded event and the accent selection on to commands of the Settings view model that
 * is its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace Wpf.MVVM.View
{
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A DataContext that is not a Settings throws InvalidCastException. A null one gives null,
        /// and then the Execute calls throw.
        /// </summary>
        private ViewModel.Settings ViewModel => (ViewModel.Settings)DataContext;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.FrmLoadedCmd.Execute(null);
        }

        private void OnAccentSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the user's choice changes the theme: loading the form sets the selection too.
            if (accentList.IsKeyboardFocusWithin)
            {
                ViewModel.ThemeSelectionChangedCmd.Execute(null);
            }
        }
    }
}
