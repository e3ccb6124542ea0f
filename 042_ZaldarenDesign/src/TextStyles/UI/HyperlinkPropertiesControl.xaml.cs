/*
 * Code-behind for the hyperlink properties panel. When the panel becomes visible, its per-state
 * view model becomes the active style that the parent hyperlink view model previews.
 */
#nullable disable
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Design.TextStyles.UI;

internal sealed partial class HyperlinkPropertiesControl : UserControl
{
    public HyperlinkPropertiesControl()
    {
        InitializeComponent();
    }
    private TextStyleHyperlinkStyleViewModel ViewModel => (TextStyleHyperlinkStyleViewModel) DataContext;
    private void HyperlinkPropertiesControl_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // DataContext can be null before binding, hence the guard. The check reads Visibility, not
        // the event's new value.
        if (Visibility == Visibility.Visible && ViewModel != null)
        {
            ViewModel.HyperlinkViewModel.ActiveStyle = ViewModel;
        }
    }
}
