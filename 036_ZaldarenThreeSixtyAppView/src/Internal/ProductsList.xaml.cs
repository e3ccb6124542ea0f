/*
 * Products list code-behind; its constructor only runs InitializeComponent.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System.Windows.Controls;

internal sealed partial class ProductsList : UserControl
{
    public ProductsList()
    {
        InitializeComponent();
    }
}
