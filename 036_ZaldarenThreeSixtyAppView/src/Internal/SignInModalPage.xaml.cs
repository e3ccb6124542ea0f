/*
 * Code-behind for the modal sign-in page; it only loads XAML.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System.Windows.Controls;

internal sealed partial class SignInModalPage : UserControl
{
    public SignInModalPage()
    {
        InitializeComponent();
    }
}
