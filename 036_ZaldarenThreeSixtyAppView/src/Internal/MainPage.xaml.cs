/*
 * Code-behind for the main page; the constructor only loads the XAML.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System.Windows.Controls;

internal sealed partial class MainPage : UserControl
{
    public MainPage()
    {
        InitializeComponent();
    }
}
