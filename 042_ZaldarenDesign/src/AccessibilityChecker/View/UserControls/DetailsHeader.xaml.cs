/*
 * Code-behind that only loads the XAML markup of the details header control, with no logic of its
 * own.
 */
namespace Zaldaren.Design.AccessibilityChecker.View.UserControls;

using Zaldaren.Design.AccessibilityChecker.ViewModel;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Design.Properties;

public partial class DetailsHeader : UserControl
{
    public DetailsHeader()
    {
        InitializeComponent();
    }
}
