/*
 * Dialog code-behind with no logic beyond loading its XAML layout.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System.Windows.Controls;

internal sealed partial class ObsoleteDialog : UserControl
{
    public ObsoleteDialog()
    {
        InitializeComponent();
    }
}
