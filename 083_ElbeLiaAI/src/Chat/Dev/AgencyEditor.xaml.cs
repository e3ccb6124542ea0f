/*
 * Code-behind for a WPF agency editor dialog. ShowAsync builds the view model, creates the window,
 * hooks its events and shows it. After ShowCenteredDialog returns, it reads the result back from
 * the view model. The window listens to the selected agency view model and mirrors its two
 * expanded flags onto two collapsible grid columns: agency settings and the agents list. Changes
 * to those flags animate the column width, while a change of selected agency snaps the columns
 * into place. The window also shows the selected agent's context tree, and it lets the view model
 * veto closing.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Zaldaren.Dialogs;
using ElbeLia.AI.Chat.Agents;
using Zaldaren.Wpf.View;

namespace ElbeLia.AI.Chat.Dev;

[DialogAnalyticsIgnore]
internal partial class AgencyEditor : DialogWindow
{
    /// <summary>
    /// Null when DataContext is not an AgencyEditorViewModel, which is why every use below goes
    /// through a null-conditional or a null check.
    /// </summary>
    private AgencyEditorViewModel ViewModel => DataContext as AgencyEditorViewModel;

    /// <summary>
    /// The view model is awaited with ConfigureAwait(true), so the window is created and shown on
    /// the captured UI context. The result is read from the view model only after
    /// ShowCenteredDialog returns, so it reflects the state when the window closed.
    /// </summary>
    internal static async Task<AgencyEditorResult> ShowAsync(
        nint parent,
        IReadOnlyList<Agency> mergedAgencies,
        IEnumerable<Agency> productionAgenciesForCopy,
        Agency initialSelectedAgency = null)
    {
        var viewModel = await AgencyEditorViewModel
            .CreateAsync(mergedAgencies, productionAgenciesForCopy, initialSelectedAgency)
            .ConfigureAwait(true);
        var window = new AgencyEditor { DataContext = viewModel };
        // Both handlers are attached before the window is shown, so title and selection changes
        // raised during loading are not missed.
        viewModel.ContextChanged += window.HandleContextChanged;
        viewModel.PropertyChanged += window.OnViewModelPropertyChanged;
        window.UpdateTitle();
        window.ShowCenteredDialog(parent);
        return new AgencyEditorResult
        {
            AgenciesChangedOnDisk = viewModel.AgenciesChangedOnDisk,
            SelectedAgencyNameOnClose = viewModel.SelectedAgency?.Name,
        };
    }

    /// <summary>
    /// 28 is the width of the strip left when a panel is collapsed, which holds its expand button.
    /// The two minimum widths apply only while a panel is fully expanded.
    /// </summary>
    private const double CollapsedPanelWidth = 28.0;
    private const double InitialAgencySettingsWidth = 250.0;
    private const double InitialAgentsListWidth = 220.0;
    private const double AgencySettingsMinWidth = 200.0;
    private const double AgentsListMinWidth = 180.0;
    private const int ExpandCollapseDurationMs = 500;

    /// <summary>
    /// The single agency view model whose PropertyChanged is hooked. At most one is subscribed at a
    /// time, and it is swapped whenever the selection changes.
    /// </summary>
    private AgencyViewModel subscribedAgencyViewModel;
    /// <summary>
    /// Set while SyncPanelStates runs, so property changes raised during a sync do not also start
    /// animations.
    /// </summary>
    private bool isSyncingPanelState;
    /// <summary>
    /// The widths a panel returns to when expanded. They start at the initial widths and are
    /// updated by the Track methods after a splitter drag or before a collapse.
    /// </summary>
    private double previousAgencySettingsWidth = InitialAgencySettingsWidth;
    private double previousAgentsListWidth = InitialAgentsListWidth;

    private AgencyEditor()
    {
        InitializeComponent();
        Closing += OnClosing;
        Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Subscribes first, because SyncPanelStates does nothing without a subscribed agency. The
        // sync snaps the columns to the stored flags with no animation.
        SubscribeToAgencyViewModel(ViewModel?.SelectedAgency);
        SyncPanelStates(animate: false);

        // After a splitter drag, the width the user dragged to is remembered for the next expand.
        AgencySettingsSplitter.DragCompleted += (_, _) => TrackAgencySettingsWidth();
        AgentsListSplitter.DragCompleted += (_, _) => TrackAgentsListWidth();
    }

    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AgencyEditorViewModel.WindowTitle))
        {
            UpdateTitle();
            return;
        }

        // On a new selection, the old agency is unhooked and the new one hooked. The panels then
        // jump straight to the new agency's flags instead of animating from the previous agency's
        // layout.
        if (e.PropertyName == nameof(AgencyEditorViewModel.SelectedAgency))
        {
            SubscribeToAgencyViewModel(ViewModel?.SelectedAgency);
            SyncPanelStates(animate: false);
        }
    }

    /// <summary>
    /// The old subscription is always removed first, so a previously selected agency can no longer
    /// drive the panels. A null agency leaves nothing subscribed.
    /// </summary>
    private void SubscribeToAgencyViewModel(AgencyViewModel agency)
    {
        if (subscribedAgencyViewModel != null)
        {
            subscribedAgencyViewModel.PropertyChanged -= OnAgencyViewModelPropertyChanged;
        }

        subscribedAgencyViewModel = agency;

        if (agency != null)
        {
            agency.PropertyChanged += OnAgencyViewModelPropertyChanged;
        }
    }

    private void OnAgencyViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Changes are ignored while a sync is in progress, or when no agency is subscribed.
        if (isSyncingPanelState || subscribedAgencyViewModel == null)
        {
            return;
        }

        // Only the two expanded flags matter here. Each one animates its own column independently.
        if (e.PropertyName == nameof(AgencyViewModel.IsAgencySettingsPanelExpanded))
        {
            ApplyAgencySettingsPanelState(subscribedAgencyViewModel.IsAgencySettingsPanelExpanded, animate: true);
        }
        else if (e.PropertyName == nameof(AgencyViewModel.IsAgentsListExpanded))
        {
            ApplyAgentsListPanelState(subscribedAgencyViewModel.IsAgentsListExpanded, animate: true);
        }
    }

    private void SyncPanelStates(bool animate)
    {
        if (subscribedAgencyViewModel == null)
        {
            return;
        }

        // The finally block resets the guard even if applying a state throws; otherwise all later
        // flag changes would be ignored.
        isSyncingPanelState = true;
        try
        {
            ApplyAgencySettingsPanelState(subscribedAgencyViewModel.IsAgencySettingsPanelExpanded, animate);
            ApplyAgentsListPanelState(subscribedAgencyViewModel.IsAgentsListExpanded, animate);
        }
        finally
        {
            isSyncingPanelState = false;
        }
    }

    private void ApplyAgencySettingsPanelState(bool expanded, bool animate)
    {
        // Passing null removes any running width animation on this column, so a new expand or
        // collapse does not compete with an unfinished one.
        AgencySettingsColumn.BeginAnimation(AttachedProperties.GridLengthAnimationHelper.AnimatedWidthProperty, null);

        if (!animate)
        {
            SetAgencySettingsPanelExpanded(expanded);
            return;
        }

        // Expanding shows the 4-pixel splitter at once, but keeps the panel hidden and the expand
        // button visible until the animation completes. MinWidth is held at 28 so the column can
        // start narrow. For example, a column at 28 grows to the remembered 250 over 500 ms, and
        // only then is MinWidth raised to 200.
        if (expanded)
        {
            AgencySettingsSplitterColumn.Width = new GridLength(4.0);
            AgencySettingsSplitter.Visibility = Visibility.Visible;

            var animation = new DoubleAnimation(AgencySettingsColumn.ActualWidth, previousAgencySettingsWidth, TimeSpan.FromMilliseconds(ExpandCollapseDurationMs))
            {
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut },
            };

            animation.Completed += (_, _) =>
            {
                AgencySettingsPanel.Visibility = Visibility.Visible;
                AgencySettingsExpandButton.Visibility = Visibility.Collapsed;
                AgencySettingsColumn.MinWidth = AgencySettingsMinWidth;
            };

            AgencySettingsPanel.Visibility = Visibility.Collapsed;
            AgencySettingsExpandButton.Visibility = Visibility.Visible;
            AgencySettingsColumn.MinWidth = CollapsedPanelWidth;
            AgencySettingsColumn.BeginAnimation(AttachedProperties.GridLengthAnimationHelper.AnimatedWidthProperty, animation);
        }
        else
        {
            // The current width is recorded before shrinking. TrackAgencySettingsWidth stores it
            // only when the view model still reports the panel expanded and the column is wider
            // than 29.
            TrackAgencySettingsWidth();
            AgencySettingsPanel.Visibility = Visibility.Collapsed;
            AgencySettingsSplitter.Visibility = Visibility.Collapsed;
            AgencySettingsSplitterColumn.Width = new GridLength(0);
            AgencySettingsColumn.MinWidth = CollapsedPanelWidth;

            // Content, splitter and splitter column are removed before the column shrinks to 28.
            // The expand button appears only when the animation completes.
            var animation = new DoubleAnimation(AgencySettingsColumn.ActualWidth, CollapsedPanelWidth, TimeSpan.FromMilliseconds(ExpandCollapseDurationMs))
            {
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut },
            };
            animation.Completed += (_, _) =>
            {
                AgencySettingsExpandButton.Visibility = Visibility.Visible;
            };

            AgencySettingsColumn.BeginAnimation(AttachedProperties.GridLengthAnimationHelper.AnimatedWidthProperty, animation);
        }
    }

    /// <summary>
    /// Same steps as ApplyAgencySettingsPanelState, applied to the agents list column with its own
    /// remembered width and its 180 minimum.
    /// </summary>
    private void ApplyAgentsListPanelState(bool expanded, bool animate)
    {
        AgentsListColumn.BeginAnimation(AttachedProperties.GridLengthAnimationHelper.AnimatedWidthProperty, null);

        if (!animate)
        {
            SetAgentsListPanelExpanded(expanded);
            return;
        }

        if (expanded)
        {
            AgentsListSplitterColumn.Width = new GridLength(4.0);
            AgentsListSplitter.Visibility = Visibility.Visible;

            var animation = new DoubleAnimation(AgentsListColumn.ActualWidth, previousAgentsListWidth, TimeSpan.FromMilliseconds(ExpandCollapseDurationMs))
            {
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut },
            };

            animation.Completed += (_, _) =>
            {
                AgentsListPanel.Visibility = Visibility.Visible;
                AgentsListExpandButton.Visibility = Visibility.Collapsed;
                AgentsListColumn.MinWidth = AgentsListMinWidth;
            };

            AgentsListPanel.Visibility = Visibility.Collapsed;
            AgentsListExpandButton.Visibility = Visibility.Visible;
            AgentsListColumn.MinWidth = CollapsedPanelWidth;
            AgentsListColumn.BeginAnimation(AttachedProperties.GridLengthAnimationHelper.AnimatedWidthProperty, animation);
        }
        else
        {
            TrackAgentsListWidth();
            AgentsListPanel.Visibility = Visibility.Collapsed;
            AgentsListSplitter.Visibility = Visibility.Collapsed;
            AgentsListSplitterColumn.Width = new GridLength(0);
            AgentsListColumn.MinWidth = CollapsedPanelWidth;

            var animation = new DoubleAnimation(AgentsListColumn.ActualWidth, CollapsedPanelWidth, TimeSpan.FromMilliseconds(ExpandCollapseDurationMs))
            {
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut },
            };
            animation.Completed += (_, _) =>
            {
                AgentsListExpandButton.Visibility = Visibility.Visible;
            };

            AgentsListColumn.BeginAnimation(AttachedProperties.GridLengthAnimationHelper.AnimatedWidthProperty, animation);
        }
    }

    /// <summary>
    /// Instant version used when not animating. It sets the column width, minimum width, splitter
    /// column width and all visibilities directly in one pass.
    /// </summary>
    private void SetAgencySettingsPanelExpanded(bool expanded)
    {
        if (expanded)
        {
            AgencySettingsColumn.Width = new GridLength(previousAgencySettingsWidth);
            AgencySettingsColumn.MinWidth = AgencySettingsMinWidth;
            AgencySettingsSplitterColumn.Width = new GridLength(4);
            AgencySettingsPanel.Visibility = Visibility.Visible;
            AgencySettingsExpandButton.Visibility = Visibility.Collapsed;
            AgencySettingsSplitter.Visibility = Visibility.Visible;
        }
        else
        {
            AgencySettingsColumn.Width = new GridLength(CollapsedPanelWidth);
            AgencySettingsColumn.MinWidth = CollapsedPanelWidth;
            AgencySettingsSplitterColumn.Width = new GridLength(0);
            AgencySettingsPanel.Visibility = Visibility.Collapsed;
            AgencySettingsExpandButton.Visibility = Visibility.Visible;
            AgencySettingsSplitter.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Instant counterpart for the agents list, with the same layout as the agency settings
    /// version.
    /// </summary>
    private void SetAgentsListPanelExpanded(bool expanded)
    {
        if (expanded)
        {
            AgentsListColumn.Width = new GridLength(previousAgentsListWidth);
            AgentsListColumn.MinWidth = AgentsListMinWidth;
            AgentsListSplitterColumn.Width = new GridLength(4);
            AgentsListPanel.Visibility = Visibility.Visible;
            AgentsListExpandButton.Visibility = Visibility.Collapsed;
            AgentsListSplitter.Visibility = Visibility.Visible;
        }
        else
        {
            AgentsListColumn.Width = new GridLength(CollapsedPanelWidth);
            AgentsListColumn.MinWidth = CollapsedPanelWidth;
            AgentsListSplitterColumn.Width = new GridLength(0);
            AgentsListPanel.Visibility = Visibility.Collapsed;
            AgentsListExpandButton.Visibility = Visibility.Visible;
            AgentsListSplitter.Visibility = Visibility.Collapsed;
        }
    }

    private void TrackAgencySettingsWidth()
    {
        // The threshold is 28 + 1 = 29. A width of 28, or one just above it mid-collapse, is not
        // remembered, so a later expand never restores the panel to the collapsed strip.
        if (subscribedAgencyViewModel?.IsAgencySettingsPanelExpanded == true && AgencySettingsColumn.ActualWidth > CollapsedPanelWidth + 1)
        {
            previousAgencySettingsWidth = AgencySettingsColumn.ActualWidth;
        }
    }

    private void TrackAgentsListWidth()
    {
        if (subscribedAgencyViewModel?.IsAgentsListExpanded == true && AgentsListColumn.ActualWidth > CollapsedPanelWidth + 1)
        {
            previousAgentsListWidth = AgentsListColumn.ActualWidth;
        }
    }

    private void UpdateTitle()
    {
        // Falls back to "Agencies" when there is no view model or it has no title.
        Title = ViewModel?.WindowTitle ?? "Agencies";
    }

    private void OnClosing(object sender, CancelEventArgs e)
    {
        if (ViewModel == null)
        {
            return;
        }

        // If the view model refuses to close, the close is cancelled and DialogResult is cleared.
        if (!ViewModel.TryClose())
        {
            e.Cancel = true;
            DialogResult = null;
        }
    }

    /// <summary>
    /// Validation runs on every keystroke using the combo box's typed text, not a selected item. It
    /// only applies when the combo box is bound to an AgentViewModel.
    /// </summary>
    private void OnAgentModelTextChanged(object sender, TextChangedEventArgs e)
    {
        if (sender is not ComboBox comboBox ||
            comboBox.DataContext is not AgentViewModel agent)
        {
            return;
        }

        // Models may be null here if the view model is missing. That value is passed through
        // unchanged.
        agent.ValidateFallbackModelRequirement(comboBox.Text, ViewModel?.Models);
    }

    private void SaveButtonClick(object sender, RoutedEventArgs e)
    {

        // Marking the routed click as handled stops it from bubbling to parent elements before the
        // save command runs.
        e.Handled = true;
        ViewModel?.SaveCommand.Execute(null);

    }

    private void HandleContextChanged(object sender, EventArgs e)
    {
        // The sender may be either an agency or the editor view model. In both cases the root
        // comes from the currently selected agent. Any other sender, or no selected agent, gives
        // null and leaves the tree unchanged.
        ContextNode root = sender switch
        {
            AgencyViewModel ag => ag.SelectedAgent?.ContextRoot,
            AgencyEditorViewModel ed => ed.SelectedAgency?.SelectedAgent?.ContextRoot,
            _ => null
        };

        if (root == null)
        {
            return;
        }

        // The tree always holds exactly one item after this: the selected agent's context root.
        ContextTreeView.Items.Clear();
        ContextTreeView.Items.Add(root);
    }

    private void ExpandButton_Click(object sender, EventArgs e)
    {
        var root = ContextTreeView?.Items;
        if (root == null || root.Count <= 0)
        {
            return;
        }

        // ContainerFromItem returns null until WPF has generated the container for the root item.
        // In that case the click does nothing.
        if (ContextTreeView.ItemContainerGenerator.ContainerFromItem(ContextTreeView.Items[0]) is TreeViewItem item)
        {
            item.ExpandSubtree();
        }
    }

    private void AddToolButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button btn || btn.ContextMenu is not ContextMenu menu)
        {
            return;
        }
        // WPF doesn't auto-open buttons with a ContextMenu — wire it manually
        menu.PlacementTarget = btn;
        menu.IsOpen = true;

    }

    private void CollapseButton_Click(object sender, EventArgs e)
    {
        var items = ContextTreeView?.Items;
        if (items == null || items.Count <= 0)
        {
            return;
        }

        // Every top-level item is collapsed. In practice that is the single root added by
        // HandleContextChanged.
        foreach (var row in ContextTreeView.Items)
        {
            if (ContextTreeView.ItemContainerGenerator.ContainerFromItem(row) is TreeViewItem item)
            {
                CollapseTreeViewItem(item);
            }
        }
    }

    /// <summary>
    /// Recurses only through containers that have already been generated. Branches that were never
    /// expanded have no containers and are skipped, which is harmless because they are already
    /// collapsed.
    /// </summary>
    private static void CollapseTreeViewItem(TreeViewItem root)
    {
        root.IsExpanded = false;

        foreach (var child in root.Items)
        {
            if (root.ItemContainerGenerator.ContainerFromItem(child) is TreeViewItem item)
            {
                item.IsExpanded = false;
                if (item.HasItems)
                {
                    CollapseTreeViewItem(item);
                }
            }
        }
    }
}
