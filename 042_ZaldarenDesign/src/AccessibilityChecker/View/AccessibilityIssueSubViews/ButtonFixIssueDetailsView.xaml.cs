/*
 * Shows or hides the bottom separator of the button-fix details as its scroll viewer scrolls. The
 * separator is visible only when the vertical scrollbar is showing and the view model's
 * ShowBottomSeparator is true.
 */
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews;

/// <summary>
/// Interaction logic for ButtonFixIssueDetailsView.xaml
/// </summary>
public partial class ButtonFixIssueDetailsView : UserControl
{
    public ButtonFixIssueDetailsView()
    {
        InitializeComponent();
    }

    private void DetailScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // With any other data context, the separator keeps its current visibility.
        if (DataContext is not AccessibilityIssueViewModel viewModel)
            return;

        DetailsBottomSeparator.Visibility = DetailScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible && viewModel.ShowBottomSeparator
            ? Visibility.Visible : Visibility.Collapsed;
    }
}
