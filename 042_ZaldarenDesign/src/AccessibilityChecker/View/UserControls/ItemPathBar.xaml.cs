/*
 * Code-behind that only loads the XAML markup of the item path bar.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Design.AccessibilityChecker.View.UserControls;

public partial class ItemPathBar : UserControl
{
    public ItemPathBar()
    {
        InitializeComponent();
    }
}
