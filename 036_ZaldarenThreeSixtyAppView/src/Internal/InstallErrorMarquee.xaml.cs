/*
 * Code-behind whose constructor only loads the control's XAML-defined layout.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System.Windows;
using System.Windows.Controls;

internal sealed partial class InstallErrorMarquee : UserControl
{
    public InstallErrorMarquee()
    {
        InitializeComponent();
    }
}
