/*
 * Code-behind for a web product item; it only loads XAML.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System.Windows.Controls;

internal sealed partial class WebProductItem : UserControl
{
    public WebProductItem()
    {
        InitializeComponent();
    }
}
