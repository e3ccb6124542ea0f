/*
 * Code-behind that only loads the XAML markup of the labs badge.
 */
namespace Zaldaren.Design.AccessibilityChecker.View.UserControls;

using System.Windows;
using System.Windows.Controls;

public partial class LabsBadge : UserControl
{
    public LabsBadge()
    {
        InitializeComponent();
    }
}
