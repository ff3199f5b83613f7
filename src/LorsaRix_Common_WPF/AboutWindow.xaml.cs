/*
 * Shows an AboutSettings through data binding, since it becomes the DataContext, and closes when
 * the close handler runs.
 */
using System.Windows;

namespace LorsaRix_Common_WPF
{
    public partial class AboutWindow : Window
    {
        public AboutWindow(AboutSettings settings)
        {
            InitializeComponent();
            DataContext = settings;
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
