// Stand-in for MahApps.Metro's message dialogs (not served by any registry here): the title and
// message are shown in a message box owned by the window.
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogStyle
    {
        Affirmative
    }

    public enum MetroDialogColorScheme
    {
        Accented
    }

    public class MetroDialogSettings
    {
        public MetroDialogColorScheme ColorScheme { get; set; }
    }

    public static class DialogManager
    {
        /// <summary>
        /// Completes when the user has closed the message box.
        /// </summary>
        public static Task ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            MessageBox.Show(window, message, title);
            return Task.CompletedTask;
        }
    }
}
