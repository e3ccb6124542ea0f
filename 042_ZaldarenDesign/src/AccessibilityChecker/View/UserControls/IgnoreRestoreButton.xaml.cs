/*
 * Code-behind that only loads the XAML markup of the ignore/restore button.
 */
using System.Windows.Controls;

namespace Zaldaren.Design.AccessibilityChecker.View.UserControls;

public partial class IgnoreRestoreButton : UserControl
{
    public IgnoreRestoreButton()
    {
        InitializeComponent();
    }
}
