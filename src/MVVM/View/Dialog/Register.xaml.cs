/*
 * Code-behind for the registration dialog that moves keyboard focus to a text box whenever its
 * view model asks.
 */
using System.Windows;
using System.Windows.Controls;
using LorsaRix.Common;
using Wpf.MVVM.ViewModel;
using Wpf.Utility;

namespace Wpf.MVVM.View.Dialog
{
    public partial class Register : MahApps.Metro.SimpleChildWindow.ChildWindow
    {
        //==============================================================================
        public Register()
        {
            InitializeComponent();
            // The XAML must set a DataContext implementing IRequestFocus during
            // InitializeComponent; otherwise the cast or the subscription throws.
            IRequestFocus registerViewModel = (IRequestFocus)DataContext;
            registerViewModel.FocusRequested += OnFocusRequested;
        }

        //==============================================================================
        private void OnFocusRequested(object sender, FocusRequestedEventArgs e)
        {
            // Names other than Email and Serial are ignored.
            switch (e.PropertyName)
            {
                case "Email":
                    txbEmail.Focus();
                    break;

                case "Serial":
                    txbSerial.Focus();
                    break;
            }
        }
    }
}
