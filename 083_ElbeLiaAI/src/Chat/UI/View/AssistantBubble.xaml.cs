/*
 * Code-behind for an assistant chat bubble that reacts to its view model and keeps tool-view
 * headers pinned while their content scrolls. On each DataContext change it moves its
 * PropertyChanged subscription to the new view model. It then announces activity text to screen
 * readers, refreshes markdown when streaming ends and widens the bubble when animated tool views
 * appear. On load it finds the enclosing ScrollViewer and recomputes header offsets on every
 * scroll or size change; on unload it unhooks both.
 */
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Controls.MarkdownViewer;
using Duration = System.Windows.Duration;
using String = System.String;

namespace ElbeLia.AI.Chat.UI.View;

public partial class AssistantBubble : UserControl
{
    private ScrollViewer scrollViewer;
    private AssistantBubbleViewModel viewModel;

    public AssistantBubble()
    {
        InitializeComponent();
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
        DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
        // Unsubscribes from the previous view model first so a reused bubble stops reacting to an
        // old message. A context of another type leaves viewModel null.
        if (viewModel is not null)
        {
            viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }

        viewModel = args.NewValue as AssistantBubbleViewModel;
        // Pushes the markdown viewer's registered inline tag names to the view model; this is
        // repeated on load.
        SyncStreamingInlineTagNames();

        if (viewModel is not null)
        {
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
        }
    }

    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
    {
        if (viewModel is null)
        {
            return;
        }

        if (eventArgs.PropertyName == nameof(AssistantBubbleViewModel.ActivityText))
        {
            AnnounceActivityStatus();
            return;
        }

        // Refresh the markdown when response streaming completes so any markdown
        // accumulated since the last chunk-triggered refresh is rendered.
        if (eventArgs.PropertyName == nameof(AssistantBubbleViewModel.IsResponding) &&
            !viewModel.IsResponding)
        {
            MessageMarkdownViewer.Refresh();
        }

        // Animation runs only when tool views became visible and at least one implements
        // IAnimateInToolViewModel. Every other ToolModelVisible change stretches the grid at once.
        if (eventArgs.PropertyName != nameof(AssistantBubbleViewModel.ToolModelVisible))
        {
            return;
        }

        if (viewModel.ToolModelVisible && viewModel.ToolViewModels.OfType<IAnimateInToolViewModel>().Any())
        {
            AnimateGridWidth();
            return;
        }

        BubbleGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
    }

    private void AnnounceActivityStatus()
    {
        if (viewModel is null || !viewModel.HasActivity)
        {
            return;
        }

        // Reuses the element's automation peer or creates one, then raises LiveRegionChanged so
        // assistive technology reads the new activity text.
        AutomationPeer? peer = UIElementAutomationPeer.FromElement(ActivityStatusTextBlock) ??
                               UIElementAutomationPeer.CreatePeerForElement(ActivityStatusTextBlock);
        peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
    }

    private void SyncStreamingInlineTagNames()
    {
        viewModel?.SetStreamingInlineTagNames(MarkdownViewer.RegisteredInlineTagNames);
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        SyncStreamingInlineTagNames();
        // Looked up again on every load. If none is found, UpdateStickyHeaders does nothing.
        scrollViewer = VisualTreeHelperUtilities.FindVisualParent<ScrollViewer>(this);

        if (scrollViewer is not null)
        {
            scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
        }

        SizeChanged += OnLayoutChanged;
        UpdateStickyHeaders();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        if (scrollViewer is not null)
        {
            scrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
            scrollViewer = null;
        }

        SizeChanged -= OnLayoutChanged;
    }

    private void OnLayoutChanged(object sender, SizeChangedEventArgs e)
    {
        UpdateStickyHeaders();
    }

    private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        UpdateStickyHeaders();
    }

    private void UpdateStickyHeaders()
    {
        if (ToolViewItemsControl is null || scrollViewer is null)
        {
            return;
        }

        foreach ((Grid containerGrid, Border headerBorder, Border footerBorder) in GetToolViewItemContainers())
        {
            ApplyStickyHeader(containerGrid, headerBorder, footerBorder);
        }
    }

    /// <summary>
    /// Walks from ItemsPresenter to its first child panel, then to each ContentPresenter's root
    /// element. It yields only roots that are Grids with both named borders; containers not yet
    /// generated or shaped otherwise are skipped.
    /// </summary>
    private IEnumerable<(Grid ContainerGrid, Border HeaderBorder, Border FooterBorder)> GetToolViewItemContainers()
    {
        ItemsPresenter itemsPresenter = VisualTreeHelperUtilities.FindVisualChild<ItemsPresenter>(ToolViewItemsControl);
        if (itemsPresenter is null)
        {
            yield break;
        }

        if (VisualTreeHelper.GetChildrenCount(itemsPresenter) == 0)
        {
            yield break;
        }

        if (VisualTreeHelper.GetChild(itemsPresenter, 0) is not Panel itemsPanel)
        {
            yield break;
        }

        foreach (object child in itemsPanel.Children)
        {
            if (child is not ContentPresenter { } presenter ||
                VisualTreeHelper.GetChildrenCount(presenter) == 0 ||
                VisualTreeHelper.GetChild(presenter, 0) is not FrameworkElement { } container)
            {
                continue;
            }

            if (container.FindName("ToolViewHeaderBorder") is not Border headerBorder ||
                container.FindName("ToolViewFooterBorder") is not Border footerBorder ||
                container is not Grid containerGrid)
            {
                continue;
            }

            yield return (containerGrid, headerBorder, footerBorder);
        }
    }

    private void ApplyStickyHeader(Grid containerGrid, Border headerBorder, Border footerBorder)
    {
        if (scrollViewer is null)
        {
            // Reset the transform when the ScrollViewer is unavailable
            EnsureTranslateTransform(headerBorder).Y = 0;
            return;
        }

        try
        {
            Point rectTopLeft = containerGrid.TransformToAncestor(scrollViewer).Transform(new Point(0, 0));
            double borderOffsetY = VisualTreeHelper.GetOffset(headerBorder).Y;
            double cornerRadius = Math.Max(headerBorder.CornerRadius.TopLeft, headerBorder.CornerRadius.TopRight);
            // Example: a container top 120 above the viewport (Y = -120), header offset 0 and
            // corner radius 8 give desiredY = -(-120 + 0 + 8) = 112, so the header moves down 112.
            // A container still below the top gives a negative value, which clamps to 0.
            double desiredY = -(rectTopLeft.Y + borderOffsetY + cornerRadius);
            // Keeps the header above the footer: a 300-high container with a 40 header and 30
            // footer allows at most 230.
            double maxOffset = containerGrid.ActualHeight - headerBorder.ActualHeight - footerBorder.ActualHeight;
            double clampedY = Math.Max(0, Math.Min(desiredY, maxOffset));
            EnsureTranslateTransform(headerBorder).Y = clampedY;
        }
        catch (InvalidOperationException)
        {
            // The container is no longer attached to the ScrollViewer's visual tree;
            // reset the header offset.
            EnsureTranslateTransform(headerBorder).Y = 0;
        }
    }

    /// <summary>
    /// Reuses an existing TranslateTransform so repeated scroll updates don't allocate; any other
    /// kind of render transform is replaced.
    /// </summary>
    private static TranslateTransform EnsureTranslateTransform(UIElement element)
    {
        if (element.RenderTransform is TranslateTransform existing)
        {
            return existing;
        }

        TranslateTransform created = new(0, 0);
        element.RenderTransform = created;
        return created;
    }

    private void AnimateGridWidth()
    {
        // Grows from the current width to the parent's width over half a second. FillBehavior.Stop
        // drops the animated value at the end, and the Completed handler sets Width to NaN (Auto)
        // and stretches the grid so layout takes over.
        DoubleAnimation animation = new()
        {
            From = BubbleGrid.ActualWidth,
            To = ((FrameworkElement)BubbleGrid.Parent).ActualWidth,
            Duration = TimeSpan.FromSeconds(0.5),
            FillBehavior = FillBehavior.Stop
        };

        animation.Completed += (_, _) =>
        {
            BubbleGrid.Width = double.NaN;
            BubbleGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
        };

        BubbleGrid.BeginAnimation(FrameworkElement.WidthProperty, animation);
    }
}
