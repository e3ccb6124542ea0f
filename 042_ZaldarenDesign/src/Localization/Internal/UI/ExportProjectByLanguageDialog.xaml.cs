/*
 * Code-behind for a WPF dialog that only loads its XAML layout.
 */
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.Localization.Internal.UI;

public partial class ExportProjectByLanguageDialog : DialogWindow
{
    public ExportProjectByLanguageDialog()
    {
        InitializeComponent();
    }
}
