/*
 * User control whose constructor only loads its XAML markup.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

internal sealed partial class Header
{
    public Header()
    {
        this.InitializeComponent();
    }
}
