/*
 * Sign-in page code-behind, whose constructor just loads its XAML layout.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System.Windows.Controls;

internal partial class SignInPage : UserControl
{
    public SignInPage()
    {
        InitializeComponent();
    }
}
