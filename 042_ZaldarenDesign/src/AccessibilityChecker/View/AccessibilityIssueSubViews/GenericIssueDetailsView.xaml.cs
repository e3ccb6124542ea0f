/*
 * Fits the footer buttons of the generic issue details to the panel width and manages the bottom
 * separator while scrolling. RepositionDetailFooterButtons compares the border's width with the
 * summed widths and margins of the three buttons. It then places the buttons in one row or splits
 * them over two rows. It runs whenever the border resizes, and also, deferred to Loaded priority,
 * whenever a new AccessibilityIssueViewModel becomes the data context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using Zaldaren.Design.AccessibilityChecker.View.UserControls;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Licensing.Internal.Subscription;

namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews;

/// <summary>
/// Interaction logic for GenericIssueDetails.xaml
/// </summary>
public partial class GenericIssueDetailsView
{
    public GenericIssueDetailsView()
    {
        InitializeComponent();
        DataContextChanged += OnDataContextChanged;
    }

    /// <summary>
    /// Handler for the ScrollChanged event that is triggered whenever the contained ScrollViewer scrolls either horizontally or vertically
    /// </summary>
    private void DetailScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        if (DataContext is not AccessibilityIssueViewModel viewModel)
            return;

        // The separator shows only while the vertical scrollbar is visible and the view model's
        // ShowBottomSeparator is true.
        DetailsBottomSeparator.Visibility = DetailScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible && viewModel.ShowBottomSeparator
            ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Handler when <see cref="FrameworkElement.DataContext"/> is changed
    /// </summary>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is not AccessibilityIssueViewModel)
            return;

        // Defer the reposition until after the container has laid out with its real
        // (possibly newly shrunk) width. RepositionDetailFooterButtons reads
        // DetailsViewBorder.ActualWidth and re-arranges the grid's buttons based on it.
        Dispatcher.BeginInvoke(new Action(RepositionDetailFooterButtons),
            System.Windows.Threading.DispatcherPriority.Loaded);
    }

    private void DetailsViewBorder_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (sender is not Border)
            return;

        RepositionDetailFooterButtons();
    }

    private void RepositionDetailFooterButtons()
    {
        // Nothing is changed until an AccessibilityIssueViewModel is bound and the border exists.
        if (DataContext is not AccessibilityIssueViewModel || DetailsViewBorder == null)
            return;

        var detailsPanelWidth = DetailsViewBorder.ActualWidth;
        var buttonMarginWidth = DetailsFooterGrid.Margin.Left + DetailsFooterGrid.Margin.Right;
        var ignoreRestoreButtonWidth = IgnoreRestoreButton.Margin.Left + IgnoreRestoreButton.Margin.Right +
            IgnoreRestoreButton.ActualWidth;
        var bulkFixButtonWidth =
            BulkFixButton.Margin.Left + BulkFixButton.Margin.Right + BulkFixButton.ActualWidth;
        var reviewInstancesButtonWidth =
            ReviewInstancesButton.Margin.Left + ReviewInstancesButton.Margin.Right + ReviewInstancesButton.ActualWidth;

        // Example: footer grid margins of 24 plus three buttons, each 100 wide with 8 of margin,
        // give 24 + 3 × 108 = 348. A 400-wide panel then takes the one-row layout, and a 300-wide
        // panel takes the two-row layout.
        var totalButtonWidth = buttonMarginWidth + ignoreRestoreButtonWidth + bulkFixButtonWidth +
            reviewInstancesButtonWidth;

        // With enough room, all three buttons share row 1 in columns 0 to 2, and
        // IgnoreRestoreButton drops its left and bottom margins.
        if (detailsPanelWidth > totalButtonWidth)
        {
            Grid.SetRow(IgnoreRestoreButton, 1);
            Grid.SetColumn(IgnoreRestoreButton, 0);
            var currentMargin = IgnoreRestoreButton.Margin;
            IgnoreRestoreButton.Margin = new Thickness(
                0,
                currentMargin.Top,
                currentMargin.Right,
                0
            );
            Grid.SetRow(BulkFixButton, 1);
            Grid.SetColumn(BulkFixButton, 1);
            Grid.SetRow(ReviewInstancesButton, 1);
            Grid.SetColumn(ReviewInstancesButton, 2);
        }
        else
        {
            // When too narrow, IgnoreRestoreButton moves alone to row 0 with a left margin of 12
            // and a bottom margin of 8, while the other two buttons take columns 0 and 1 of row 1.
            Grid.SetRow(IgnoreRestoreButton, 0);
            Grid.SetColumn(IgnoreRestoreButton, 0);
            var currentMargin = IgnoreRestoreButton.Margin;
            IgnoreRestoreButton.Margin = new Thickness(
                12,
                currentMargin.Top,
                currentMargin.Right,
                8
            );
            Grid.SetRow(BulkFixButton, 1);
            Grid.SetColumn(BulkFixButton, 0);
            Grid.SetRow(ReviewInstancesButton, 1);
            Grid.SetColumn(ReviewInstancesButton, 1);
        }
    }
}
