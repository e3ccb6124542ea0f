/*
 * Code-behind that only loads the XAML markup of an issue summary tile.
 */
using System.Windows.Controls;

namespace Zaldaren.Design.AccessibilityChecker.View;

public partial class AccessibilityIssueSummaryTile : UserControl
{
    public AccessibilityIssueSummaryTile()
    {
        InitializeComponent();
    }
}
