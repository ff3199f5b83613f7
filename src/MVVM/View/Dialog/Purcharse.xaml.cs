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
            // The layout is an empty Grid, so the dialog shows no content of its own beyond what
            // the ChildWindow supplies.
            InitializeComponent();
        }
    }
}
