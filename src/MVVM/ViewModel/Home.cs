/*
 * An empty view model whose members all come from ObservableObject.
 */
using Wpf.Core;

namespace Wpf.MVVM.ViewModel
{
    internal class Home : ObservableObject
    {
    }
}
