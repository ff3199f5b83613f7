// Stand-in for MahApps.Metro.SimpleChildWindow (not served by any registry here): the child
// window's content is shown in a plain window owned by the MetroWindow.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace MahApps.Metro.SimpleChildWindow
{
    public class ChildWindow : ContentControl
    {
        /// <summary>
        /// Closes the window that shows this child.
        /// </summary>
        public void Close()
        {
            Window.GetWindow(this)?.Close();
        }
    }

    public static class ChildWindowManager
    {
        public enum OverlayFillBehavior
        {
            FullWindow
        }

        /// <summary>
        /// Completes when the child has been closed.
        /// </summary>
        public static Task ShowChildWindowAsync(this MetroWindow window, ChildWindow dialog, OverlayFillBehavior overlayFillBehavior)
        {
            var closed = new TaskCompletionSource<object>();
            var host = new Window
            {
                Owner = window,
                Title = window.Title,
                Content = dialog,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            host.Closed += (sender, e) => closed.SetResult(null);
            host.Show();
            return closed.Task;
        }
    }
}
