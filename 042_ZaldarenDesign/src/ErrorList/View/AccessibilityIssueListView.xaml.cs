/*
 * Code-behind for a WPF user control that lists accessibility checker issues in a grouped DataGrid
 * beside a details pane. The constructor wires the view model's focus requests and layout
 * handlers, measures localized text so the view model can size its columns, and restores the saved
 * state from workspace JSON; SaveSettings writes that state back. Double-clicks, issue hyperlinks
 * and Enter or Space on a row all go through NavigateIssue, which picks a target from the issue's
 * shape, slide, scene or code. Arrow-key handlers move focus between group expanders, rows and the
 * details pane. While a details text box has keyboard focus, its clipboard and undo/redo wrappers
 * are registered with FormatterContext, and they are unregistered when it loses focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls.CollapsiblePanel;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;
using Newtonsoft.Json;
using Keyboard = System.Windows.Input.Keyboard;
using Key = System.Windows.Input.Key;
using DataGrid = System.Windows.Controls.DataGrid;
using System.Windows.Data;

namespace Zaldaren.Design.ErrorList.View
{
    using Hyperlink = System.Windows.Documents.Hyperlink;

    /// <summary>
    /// Interaction logic for AccessibilityIssueListView.xaml
    /// </summary>
    public partial class AccessibilityIssueListView : UserControl, IFloatableTabPageControl, Zaldaren.Design.AccessibilityChecker.IAccessibilityIssueListView
    {
        /// <summary>
        /// Supplied by the constructor and also set as the DataContext, so the XAML bindings and
        /// these handlers share one instance.
        /// </summary>
        private readonly AccessibilityIssueListViewModel viewModel;
        /// <summary>
        /// Holds the state restored by LoadSettings; it is null when no saved state deserialized.
        /// </summary>
        private AccessibilityIssueListViewModelState state;
        /// <summary>
        /// Created anew each time a text box gains focus and stays null until the first one does;
        /// TextBox_SelectionChanged notifies it.
        /// </summary>
        private AccessibilityIssueClipboard accessibilityIssueClipboard;
        /// <summary>
        /// Created together with the clipboard wrapper for the same text box; TextBox_TextChanged
        /// notifies it.
        /// </summary>
        private AccessibilityIssueUndoRedo accessibilityIssueUndoRedo;

        #region Constructors

        /// <summary>
        /// The main window's checker list over the program's one list view model (the status bar's
        /// checker command reads it too).
        /// </summary>
        public AccessibilityIssueListView(AccessibilityIssueListViewModel viewModel)
        {
            InitializeComponent();

            this.viewModel = viewModel;
            // A null key moves focus to the status header. Otherwise the first expander whose
            // group key equals the requested key gets focus, on its Button when isButton is set
            // and on its first Control when it is not. When no group matches, focus does not
            // change.
            viewModel.FocusRequested += delegate(object _, (AccessibilityIssueGroupKey key, bool isButton) tuple)
            {
                if (tuple.key == null)
                {
                    Keyboard.Focus(StatusHeader);
                }
                else
                {
                    foreach (Expander expander in DataGrid.FindChildren<Expander>())
                    {
                        if (expander?.DataContext is CollectionViewGroup {Name: AccessibilityIssueGroupKey key} &&
                            Equals(key, tuple.key))
                        {
                            Control? control = tuple.isButton
                                ? expander.FindVisualChild<Button>()
                                : expander.FindVisualChild<Control>();

                            if (control == null)
                                return;

                            control.Focus();
                            return;
                        }
                    }
                }
            };

            // Handlers are attached before DataContext is set, so the first data context change
            // already queues an expansion check.
            SizeChanged += AccessibilityIssueListView_SizeChanged;
            SolutionText.DataContextChanged += SolutionText_DataContextChanged;
            DataContext = viewModel;

            // Runs after InitializeComponent because the measurement reads the DataGrid's font and
            // this control's DPI.
            SetViewModelDesiredWidths();
            LoadSettings();
        }

        #endregion

        #region Public Methods

        public void NotifyCollapsedChanged(bool collapsed)
        {
            viewModel.NotifyCollapsedChanged(collapsed);
        }

        /// <summary>
        /// Selects the first issue with the code and expands its group; false when no issue has it.
        /// </summary>
        public bool SelectFirstFromGroup(IssueCode code)
        {
            // Only items the collection view currently exposes are searched, so an issue the
            // view's filters exclude is not found and the method returns false.
            var issue = viewModel.IssuesCollectionView.OfType<AccessibilityIssueViewModel>().FirstOrDefault(item => item.Code == code);
            if (issue is null)
            {
                return false;
            }

            viewModel.SelectedIssue = issue;
            // Expanding the group ensures the selected issue's row appears inside it.
            issue.GroupKey.Expanded = true;
            return true;
        }

        public void ScrollToSelectedItem()
        {
            var scrollViewer = DataGrid.FindVisualChild<ScrollViewer>();
            // With no vertical scroll bar every row is already in view.
            if (scrollViewer == null || scrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Visible)
            {
                return;
            }

            if (DataGrid.SelectedItem is not null)
            {
                // Only the selected item is scrolled into view, so a null selection leaves the
                // scroll position unchanged.
                DataGrid.ScrollIntoView(DataGrid.SelectedItem);
            }
        }

        public void SaveSettings()
        {
            // Writes the JSON form of the view model state; LoadSettings reads the same workspace
            // property back.
            Workspace.AccessibilityIssueListViewState = JsonConvert.SerializeObject(viewModel.SaveState());
        }

        #endregion

        #region Private Methods

        private void SetViewModelDesiredWidths()
        {
            // Measures a string with the DataGrid's font family, style, weight, stretch and size
            // at the current DPI, which gives widths in device-independent units.
            double GetTextWidth(string text)
            {
                return new FormattedText(
                    text,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(DataGrid.FontFamily, DataGrid.FontStyle, DataGrid.FontWeight, DataGrid.FontStretch),
                    DataGrid.FontSize,
                    Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip).Width;
            }

            // Uses 999 as the count in both formatted labels, so the width is measured for a
            // three-digit count, and adds a fixed 26 to it.
            double hiddenGroupMinWidth = 26 + GetTextWidth(string.Format(Properties.Resources.AccessibilityCheckerHiddenPlural, 999)) + GetTextWidth(string.Format(Properties.Resources.AccessibilityCheckerInstances, 999));
            double visbilitySwitchExpectedWidth = 66 + Math.Max(GetTextWidth(Properties.Resources.HideAllAccessibilityIssues), GetTextWidth(Properties.Resources.UnhideAllAccessibilityIssues));
            // The status column must fit whichever is wider, the error label or the passed label.
            double statusColumnExpectedWidth = Math.Max(GetTextWidth(Properties.Resources.IssueSeverityError), GetTextWidth(Properties.Resources.AccessibilityListPassed));

            viewModel.SetDesiredWidths(hiddenGroupMinWidth, visbilitySwitchExpectedWidth, statusColumnExpectedWidth);
        }

        private void LoadSettings()
        {
            state = JsonConvert.DeserializeObject<AccessibilityIssueListViewModelState>(Workspace.AccessibilityIssueListViewState);
            if (state != null)
            {
                // When deserialization gives null, the view model keeps the state it already had.
                viewModel.LoadState(state);
            }
        }

        private void RowDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks on rows whose item is not an IPotentialIssue are ignored.
            if (sender is not DataGridRow {Item: IPotentialIssue issue})
                return;

            NavigateIssue(issue);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // A click from any other source, or from a hyperlink not bound to an issue, is marked
            // handled and goes no further.
            if (e.OriginalSource is not Hyperlink {DataContext: IPotentialIssue issue})
            {
                e.Handled = true;
                return;
            }

            NavigateIssue(issue);
        }

        /// <summary>
        /// Checks are made in order and the first match wins. For example, an issue with both a
        /// Shape and a Slide opens the shape. Passed issues do nothing, and an issue with no target
        /// and no matching code also does nothing.
        /// </summary>
        private void NavigateIssue(IPotentialIssue issue)
        {
            if (issue.Passed)
                return;

            // Nav to Elements
            if (issue.Shape != null)
            {
                ProjectNavigator.ShowShape(issue.Shape, true);
                return;
            }

            if (issue.Slide != null)
            {
                // The slide-advances-automatically code passes an extra true to ShowSlide; the
                // other slide issues use the two-argument call.
                if (issue.Code == IssueCode.A11yIssueSlideAdvancesAutomatically)
                {
                    ProjectNavigator.ShowSlide(issue.Slide, true, true);
                    return;
                }

                ProjectNavigator.ShowSlide(issue.Slide, true);
                return;
            }

            if (issue.Scene != null)
            {
                ProjectNavigator.ShowScene(issue.Scene);
                return;
            }

            // Nav to player properties
            if (issue.Code.IsPlayer())
            {
                // Only the disabled skip-navigation code maps to a tab (Other). Every other player
                // code passes null to the command.
                PlayerTabType? playerTabType = issue.Code switch
                {
                    IssueCode.A11yIssueDisabledSkipNav => PlayerTabType.Other,
                    _ => null
                };

                // The command is looked up by name, so when no command is registered under that
                // name nothing happens.
                var properties = Zaldaren.Design.Commands.Command.GetCommand("RibbonPlayerProperties");

                properties?.Execute(playerTabType);
                return;
            }

            // Actions
            if (issue.Code == IssueCode.A11yIssueMissingModernText)
            {
                Zaldaren.Design.Commands.Command.GetCommand<RibbonUpgradeAutofitCommand>().Execute();
                return;
            }

            if (issue.Code is IssueCode.A11yIssueBackgroundAudioVolume or IssueCode.A11yIssueBackgroundAudioNotPaused)
            {
                Zaldaren.Design.Commands.Command.GetCommand<RibbonCreateBackgroundAudioPlaylistCommand>().Execute();
                return;
            }

            if (issue.Code == IssueCode.A11yIssueRestrictedOrientation)
            {
                using ResponsivePlaybackPropertiesDialog dialog = new ResponsivePlaybackPropertiesDialog();
                // The responsive playback dialog is shown with the main form as its owner.
                new ResponsivePlaybackPropertiesViewModel(dialog, ProjectFile.Current.Project).Show(MainFormBase.Current);
            }
        }

        private void Expander_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Handles clicks raised by the expander itself; child elements use
            // ExpanderChild_MouseDown, which walks up to the enclosing expander.
            if (e.Source is Expander expander)
            {
                ExpanderClicked(expander);
            }
        }

        private void ExpanderChild_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Figure out the expander we've clicked on
            if (VisualTreeHelperUtilities.FindVisualParent<Expander>(e.Source as DependencyObject) is { } expander)
            {
                ExpanderClicked(expander);
            }
        }

        private void ExpanderClicked(Expander expander)
        {
            // Toggles the group, then moves focus into the expander so keyboard navigation can
            // continue from the header.
            expander.IsExpanded = !expander.IsExpanded;

            expander.FindVisualChild<Control>()?.Focus();
        }

        private void ExplanationToggleButton_Click(object sender, RoutedEventArgs e)
        {
            ExplanationPanel.BringIntoView();
        }

        private void SolutionToggleButton_Click(object sender, RoutedEventArgs e)
        {
            SolutionPanel.BringIntoView();
        }

        private void DataGridRow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse presses and keyboard focus both use SelectRow, so clicking and tabbing select
            // a row in the same way.
            SelectRow(sender);
        }

        private void DataGridRow_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            SelectRow(sender);
        }

        private void SelectRow(object senderRow)
        {
            if (senderRow is not DataGridRow row)
                return;

            // Select on focus
            row.IsSelected = true;

            // Focus goes to the ContentControl nested inside the row's first ContentControl, not
            // to the row itself.
            FocusRow(row);
        }

        private void FocusRow(DataGridRow row)
        {
            // Then focus inside the row, on the first highlight in there
            // which is the issue name.
            if (row.FindVisualChild<ContentControl>() is { } item)
            {
                Keyboard.Focus(item.FindVisualChild<ContentControl>());
            }
        }

        public void NotifyFloatingChanged(bool floating)
        {
            viewModel.NotifyFloatingChanged(floating);
        }

        private void DataGrid_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            foreach (DataGridColumn column in DataGrid.Columns)
            {
                // Each column is set to the full viewport width, so it fills the visible area
                // whether or not a scroll bar takes space.
                column.Width = e.ViewportWidth;
            }

            if (DataGrid.FindVisualChild<ScrollViewer>() is { } scrollViewer)
            {
                // The view model receives the vertical scroll bar state, which changes as rows are
                // added or groups expand.
                viewModel.IsDataGridScrollBarVisible = scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible;
            }
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Collapsing the group that holds the selection clears it, so the details pane does
            // not show an issue whose row is hidden.
            if (e.Source is Expander {DataContext: CollectionViewGroup {Name: AccessibilityIssueGroupKey key}}
                && key.GroupSelected)
            {
                viewModel.SelectedIssue = null;
            }
        }

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // New wrappers are built for the text box that just gained focus, which replaces
                // the wrappers from any earlier text box.
                accessibilityIssueClipboard = new AccessibilityIssueClipboard(textBox);
                FormatterContext.ClipboardBinding = accessibilityIssueClipboard;

                accessibilityIssueUndoRedo = new AccessibilityIssueUndoRedo(textBox);
                FormatterContext.UndoRedoBinding = accessibilityIssueUndoRedo;

                // Registering the box on the main form lets the application's shared edit commands
                // act on this panel's text box.
                MainFormBase.Current.FocusedPanelTextBox = textBox;
            }
        }

        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only the global registrations are cleared; the wrapper fields keep their last
            // values, so later notifications still reach them.
            FormatterContext.ClipboardBinding = null;
            FormatterContext.UndoRedoBinding = null;
            MainFormBase.Current.FocusedPanelTextBox = null;
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            accessibilityIssueClipboard?.NotifySelectionChanged();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            accessibilityIssueUndoRedo?.NotifyTextChanged();
        }

        private void AccessibilityIssueListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only height changes matter, because the fit test compares vertical extent with
            // viewport height.
            if (e.HeightChanged)
            {
                UpdateSelectedIssueExpansion();
            }
        }

        private void SolutionText_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Queued at Render priority instead of running inside the change notification, so
            // pending data binding for the new issue runs first.
            _ = Dispatcher.BeginInvoke(new Action(UpdateSelectedIssueExpansion), System.Windows.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// Starts with both detail sections expanded, then collapses both when they overflow. For
        /// example, a viewport of 300 with an extent of 420 collapses both, while an extent of 280
        /// keeps them open.
        /// </summary>
        private void UpdateSelectedIssueExpansion()
        {
            if (viewModel.SelectedIssue is not AccessibilityIssueViewModel selectedIssue)
                return;

            selectedIssue.PrquavoLinplanationExpanded = true;
            selectedIssue.ProblemSolutionExpanded = true;

            // Forces layout so ExtentHeight reflects the sections that were just expanded before
            // the comparison.
            DetailScrollViewer.UpdateLayout();
            // Auto-collapse if issue details doesn't fit when maximised
            if (DetailScrollViewer.ExtentHeight > DetailScrollViewer.ViewportHeight)
            {
                selectedIssue.PrquavoLinplanationExpanded = false;
                selectedIssue.ProblemSolutionExpanded = false;
            }
        }

        private void Expander_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is not Expander expander)
                return;
            // Left is always handled: a collapsed group stays as it is, and an expanded one
            // collapses and focus returns to its header control.
            if (e.Key == Key.Left)
            {
                e.Handled = true;

                if (!expander.IsExpanded)
                    return;

                expander.IsExpanded = false; // then focus gets shifted for us

                Keyboard.Focus(expander.FindVisualChild<Control>());
            }
            else if ((e.Key == Key.Right))
            {
                // Right on an open group with a selection moves into the details pane; otherwise
                // it expands the group, and the key is handled either way.
                if (expander.IsExpanded && viewModel.SelectedIssue != null)
                {
                    Keyboard.Focus(DetailScrollViewer);
                }
                else
                {
                    expander.IsExpanded = true;
                }

                e.Handled = true;
            }
            else if ((e.Key == Key.Up || e.Key == Key.Down) && !expander.IsExpanded)
            {
                Expander? next = FindNextExpander(expander, e.Key == Key.Up);
                if (next != null)
                {
                    Keyboard.Focus(next.FindVisualChild<Control>());
                    // When there is no collapsed, visible neighbour, the key stays unhandled and
                    // default handling applies.
                    e.Handled = true;
                }
            }
        }

        private Expander? FindNextExpander(Expander currentExpander, bool up = false)
        {

            // Group order is taken from the default view of the grid's items, which is the order
            // in which the groups are shown.
            List<object> groups = CollectionViewSource.GetDefaultView(DataGrid.ItemsSource).Groups.ToList();

            GroupItem current = VisualTreeHelperUtilities.FindVisualParent<GroupItem>(currentExpander);
            int currentIndex = groups.IndexOf(current.DataContext);

            int nextIndex = up ? currentIndex - 1 : currentIndex + 1;
            // Stepping past either end returns null. For example, with three groups, Up from index
            // 0 gives -1 and Down from index 2 gives 3.
            if (nextIndex < 0 || nextIndex >= groups.Count)
            {
                return null;
            }

            object nextGroup = groups[nextIndex];
            Expander nextExpander = DataGrid.ItemContainerGenerator.ContainerFromItem(nextGroup).FindVisualChild<Expander>();

            // Only a neighbour that is collapsed and visible is returned, because an expanded
            // neighbour's rows are reached through the grid's own navigation.
            if (!nextExpander.IsExpanded && nextExpander.IsVisible)
            {
                return nextExpander;
            }
            return null;
        }

        private void DataGridRow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                case Key.Space:
                    // Enter and Space navigate only from failed issues; on a passed row the key is
                    // left unhandled.
                    if (sender is DataGridRow {Item: IPotentialIssue issue and not {Passed: true}})
                    {
                        NavigateIssue(issue);
                        e.Handled = true;
                    }

                    break;
            }
        }

        private void RightSideDetails_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Left)
                return;
            // Focus goes to the grid first. The selected row is then focused only when its
            // container exists; otherwise focus stays on the grid and the key is not handled.
            Keyboard.Focus(DataGrid);

            if (DataGrid.ItemContainerGenerator.ContainerFromItem(DataGrid.SelectedItem) is DataGridRow row)
            {
                FocusRow(row);
                e.Handled = true;
            }
        }

        private void FilterPopup_Opened(object sender, EventArgs e)
        {
            // Screen positions are compared because the popup may open above or below the toggle,
            // depending on the space available.
            double filterPopupY = FilterPopupBorder.PointToScreen(new Point(0, 0)).Y;
            double filterButtonY = FiltersToggle.PointToScreen(new Point(0, 0)).Y;

            Keyboard.Focus(FailedCheckBox);
            
            // A popup top above the button's top means it opened upwards.
            viewModel.FilterPopupOpeningUpwards = filterPopupY < filterButtonY;
        }

        private void FilterPopup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return and Escape both close the popup; the filter choices are not changed by the
            // key.
            if (e.Key is Key.Return or Key.Escape)
            {
                FilterPopup.IsOpen = false;
                e.Handled = true;
            }
        }

        private void PassedItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Right)
                return;

            // Right moves from a passed item into the details pane, matching the behaviour of
            // expanded groups.
            Keyboard.Focus(DetailScrollViewer);
            e.Handled = true;
        }

        private void TopHeaderWrapPanel_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Ensure that the issue list items line up
            // with the issue details when they've
            // wrapped onto a separate line to the issue name.
            Point issueNameGridTopLeft = IssueNameGrid.TransformToAncestor(this).Transform(new Point(0, 0));
            // A label top lower than the name grid's top means the WCAG label has wrapped onto its
            // own line.
            Point wcagLabelTopLeft = WcagLabel.TransformToAncestor(this).Transform(new Point(0, 0));

            if (wcagLabelTopLeft.Y > issueNameGridTopLeft.Y)
            {
                // In the wrapped layout the label gets a fixed 60 minimum width and the panel gets
                // an 8 bottom margin.
                WcagLabel.MinWidth = 60;
                TopHeaderWrapPanel.Margin = TopHeaderWrapPanel.Margin with {Bottom = 8};
            }
            else
            {
                // On a shared line the label fills the rest of the row; for example, a 400-wide
                // panel with a 250-wide name grid gives a minimum width of 150.
                WcagLabel.MinWidth = TopHeaderWrapPanel.ActualWidth - IssueNameGrid.ActualWidth;
                TopHeaderWrapPanel.Margin = TopHeaderWrapPanel.Margin with {Bottom = 0};
            }
        }

        #endregion
    }
}
