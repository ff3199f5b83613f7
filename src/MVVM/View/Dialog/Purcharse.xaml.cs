using System.Windows;
using System.Windows.Controls;
using LorsaRix.Common;
using Microsoft.Win32;

namespace Wpf.MVVM.View.Dialog
{
    public partial class Purcharse : MahApps.Metro.SimpleChildWindow.ChildWindow
    {
        //==============================================================================
        public Purcharse()
        {
            // The XAML sets the DataContext, a Purchase view model, during InitializeComponent.
            InitializeComponent();
        }

        //==============================================================================
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ((Wpf.MVVM.ViewModel.Purchase)DataContext).FrmPurchaseLoadedCmd.Execute(null);
        }
    }
}
