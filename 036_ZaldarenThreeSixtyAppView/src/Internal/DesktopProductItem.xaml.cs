/*
 * User control whose constructor only loads its XAML markup.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

internal sealed partial class DesktopProductItem
{
    public DesktopProductItem()
    {
        this.InitializeComponent();
    }
}
