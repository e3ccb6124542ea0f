/*
 * Code-behind for a grouped DataGrid of accessibility issues, with one Expander per group. Clicks
 * and keyboard focus select rows and move focus into their cells. Arrow keys move between group
 * expanders, collapse or expand a group, or jump to the details pane, and Return or Space navigate
 * to an issue. When the data context changes, it caches the view model, subscribes once per view
 * model to its FocusRequested event, and restores saved state from JSON. Group selection goes
 * through AccessibilityIssueGroupKey.SelectGroup, and lastFocusedExpander is shared between row
 * selection and expander focus so that an expanded group is not selected again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;
using Key = System.Windows.Input.Key;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.View
{
    public partial class AccessibilityIssueListView
    {
        /// <summary>
        /// Cached view model. The DataContext change handler resets it, and the ViewModel property
        /// fills it lazily.
        /// </summary>
        private AccessibilityIssueListViewModel viewModel;

        /// <summary>
        /// Last deserialized saved state. It is applied only when deserialization yields an object.
        /// </summary>
        private AccessibilityIssueListViewModelState state;

        /// <summary>
        /// Records which view models already have a FocusRequested handler, keyed weakly so the
        /// view models are not kept alive. The value is just a marker object.
        /// </summary>
        private readonly ConditionalWeakTable<AccessibilityIssueListViewModel, object> focusSubscriptions = new();

        public AccessibilityIssueListView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// If the cache is null and the DataContext is not the expected type, this returns null and
        /// tries the cast again on the next access.
        /// </summary>
        private AccessibilityIssueListViewModel ViewModel
            => viewModel ??= DataContext as AccessibilityIssueListViewModel;

        /// <summary>
        /// Does nothing when no ScrollViewer is found in the grid's visual tree or no vertical
        /// scroll bar is visible, because then there is nothing to scroll.
        /// </summary>
        public void ScrollToSelectedItem()
        {
            var scrollViewer = this.DataGrid.FindVisualChild<ScrollViewer>();
            if (scrollViewer == null || scrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Visible)
            {
                return;
            }

            if (this.DataGrid.SelectedItem is not null)
            {
                this.DataGrid.ScrollIntoView(this.DataGrid.SelectedItem);
            }
        }

        private void LoadSettings()
        {
            // Reads the serialized state string from Workspace.AccessibilityIssueListViewState.
            state =
                Newtonsoft.Json.JsonConvert
                    .DeserializeObject<AccessibilityIssueListViewModelState>(Workspace
                        .AccessibilityIssueListViewState);

            if (state != null)
            {
                // Callers reach this only after checking that ViewModel is not null.
                ViewModel.LoadState(state);
            }
        }

        private void RowDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is not DataGridRow row || row.Item is not AccessibilityIssueViewModel issue)
                return;

            // Unlike Return and Space in DataGridRow_PreviewKeyDown, a double-click navigates even
            // for passed issues.
            issue.NavigateIssue();
            e.Handled = true;
        }

        private void DataGridRow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The event is handled unless the click landed inside a Button. This stops the grid's
            // own selection logic from running while buttons in the row still receive their
            // clicks. SelectRow then selects the row by hand.
            e.Handled = (e.OriginalSource as DependencyObject).FindVisualParent<Button>() == null;
            SelectRow(sender);
        }

        private void DataGridRow_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            SelectRow(sender);
            e.Handled = true;
        }

        private void SelectRow(object senderRow)
        {
            if (senderRow is not DataGridRow row)
            {
                return;
            }

            // Remembering the row's expander lets Expander_OnGotKeyboardFocus skip selecting that
            // group again when focus returns to it.
            if ((row.FindVisualParent<Expander>() is { } expander))
            {
                lastFocusedExpander = expander;
            }


            row.IsSelected = true;

            // Focus goes to the first ContentControl in the row's visual tree, the cell, rather
            // than to the row itself.
            this.FocusRow(row);
        }

        private void FocusRow(DataGridRow row)
        {
            if (row.FindVisualChild<ContentControl>() is { } cell)
            {
                Keyboard.Focus(cell);
            }
        }

        private void DataGrid_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Set the width of the column to the width of the viewport
            // which will fill the whole viewport and get an automatic horizontal scroll bar
            // when needed
            foreach (var column in DataGrid.Columns)
            {
                // Each column takes the full viewport width, so it fills the view, and wider
                // content gets a horizontal scroll bar.
                column.Width = e.ViewportWidth;
            }
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            SelectExpanderGroup(sender);
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Checks e.Source rather than sender, and clears the selected issue only when the
            // collapsed group is the selected one.
            if (e.Source is not Expander { DataContext: CollectionViewGroup { Name: AccessibilityIssueGroupKey { GroupSelected: true } } })
                return;

            ViewModel.SelectedIssue = null;
        }

        private void Expander_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is not Expander expander)
            {
                return;
            }

            switch (e.Key)
            {
                // Left collapses an expanded group and focuses its first Control. On an already
                // collapsed group, the key is swallowed and nothing happens.
                case Key.Left:
                    e.Handled = true;
                    if (!expander.IsExpanded)
                        return;
                    expander.IsExpanded = false;
                    Keyboard.Focus(expander.FindVisualChild<Control>());
                    break;
                // Right moves into the details pane only when the group is open and an issue is
                // selected. Otherwise it sets the group expanded.
                case Key.Right:
                    {
                        if (expander.IsExpanded && ViewModel.SelectedIssue != null)
                        {
                            IssueDetailsView.SetFocus();
                        }
                        else
                        {
                            expander.IsExpanded = true;
                        }

                        e.Handled = true;
                        break;
                    }
                // Up and Down are handled here only on collapsed groups. On an open group they
                // keep their default behaviour, so focus can move into the rows. At the first or
                // last group they are left unhandled.
                case Key.Up or Key.Down when !expander.IsExpanded:
                    {
                        if (FindNextExpander(expander, e.Key == Key.Up) is { } nextExpander)
                        {
                            SelectExpanderGroup(nextExpander);
                            e.Handled = true;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Finds the next expander that can have keyboard focus
        /// </summary>
        private Expander FindNextExpander(Expander currentExpander, bool up = false)
        {
            // Groups come from the default collection view, in display order. For example, index 0
            // going up gives -1 and returns null, and the last index going down gives Count and
            // also returns null.
            var groups = CollectionViewSource
                .GetDefaultView(DataGrid.ItemsSource)
                .Groups
                .ToList();
            var group = currentExpander.FindVisualParent<GroupItem>();
            if (group?.DataContext == null)
            {
                return null;
            }

            var currentIndex = groups.IndexOf(group.DataContext);
            var nextIndex = up ? currentIndex - 1 : currentIndex + 1;
            if (nextIndex < 0 || nextIndex >= groups.Count)
            {
                return null;
            }

            var expander = groups[nextIndex];

            // The next group's first item is scrolled into view and the layout updated, so the
            // group's container is in the visual tree before ContainerFromItem is called. Empty
            // groups skip this step and may yield no container.
            if (expander is CollectionViewGroup { ItemCount: > 0 } nextGroup)
            {
                DataGrid.ScrollIntoView(
                    ((ReadOnlyObservableCollection<object>)nextGroup.Items)[0]);

                DataGrid.UpdateLayout();
            }

            var container = DataGrid.ItemContainerGenerator.ContainerFromItem(expander);
            if (container == null)
            {
                return null;
            }

            var nextControl = container.FindVisualChild<Expander>();
            // An expander that is not visible counts as no next expander.
            if (nextControl == null || !nextControl.IsVisible)
            {
                return null;
            }

            return nextControl;
        }

        private void DataGridRow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Tab on the first item of a group moves focus back to that group's expander and
            // selects the group instead of using default tab order. A row outside a keyed group
            // ends the handler here.
            if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                if (sender is not DataGridRow row)
                    return;
                if (row.FindVisualParent<Expander>() is { } expander
                && expander.DataContext is CollectionViewGroup group
                && group.Name is AccessibilityIssueGroupKey key
                && group.Items is { } items
                && expander is var previousExpander)
                {
                    if (ViewModel.SelectedIssue == items.FirstOrDefault())
                    {
                        key.SelectGroup();
                        Keyboard.Focus(previousExpander);
                        e.Handled = true;
                    }
                }
                else
                {
                    return;
                }
            }
            switch (e.Key)
            {
                case Key.Return:
                case Key.Space:
                    // Return and Space navigate only for issues not marked Passed. The return
                    // leaves other keys to their default handling.
                    if (sender is DataGridRow { Item: AccessibilityIssueViewModel issue and not { Passed: true } })
                    {
                        issue.NavigateIssue();
                        e.Handled = true;
                    }

                    return;
            }
        }

        private void RightSideDetails_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A Left press coming from a text box is left alone, so it still moves the caret.
            if (e.Key != Key.Left || e.OriginalSource is TextBoxBase)
            {
                return;
            }

            Keyboard.Focus(this.DataGrid);

            // If the selected row has no generated container, for example when it is scrolled out
            // of view, focus stays on the grid itself and the key is not marked handled.
            if (this.DataGrid.ItemContainerGenerator.ContainerFromItem(this.DataGrid.SelectedItem) is DataGridRow row)
            {
                FocusRow(row);
                e.Handled = true;
            }
        }

        private void FilterPopup_Opened(object sender, EventArgs e)
        {
            // Compares the screen Y of the popup border with that of the toggle. A smaller popup Y
            // means the popup opened above the button, and the view model stores that fact.
            var rootPosition = FilterPopupBorder.PointToScreen(new Point(0, 0));
            var buttonPosition = FiltersToggle.PointToScreen(new Point(0, 0));
            Keyboard.Focus(FailedCheckBox);
            ViewModel.FilterPopupOpeningUpwards = rootPosition.Y < buttonPosition.Y;
        }

        private void SortPopup_Opened(object sender, EventArgs e)
        {
            var rootPosition = SortPopupBorder.PointToScreen(new Point(0, 0));
            var buttonPosition = SortToggle.PointToScreen(new Point(0, 0));
            Keyboard.Focus(StatusRadio);
            ViewModel.SortPopupOpeningUpwards = rootPosition.Y < buttonPosition.Y;
        }

        private void Popup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return and Escape both close whichever popup raised the event.
            if (sender is Popup popup && e.Key is Key.Return or Key.Escape)
            {
                popup.IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Right jumps from the instance area to the details pane.
        /// </summary>
        private void Instance_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Right)
                return;

            IssueDetailsView.SetFocus();
            e.Handled = true;
        }

        private void AccessibilityIssueListView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The cache is reset so ViewModel reflects the new DataContext.
            viewModel = DataContext as AccessibilityIssueListViewModel;
            if (ViewModel == null)
                return;

            // This handler is added once per view model and acts only while that view model is
            // the current data context.
            if (focusSubscriptions.TryGetValue(ViewModel, out _))
            {
                // This view model is already subscribed, so only the saved state is reapplied.
                this.LoadSettings();
                return;
            }

            focusSubscriptions.Add(ViewModel, new object());
            // Captured so that a handler attached for an earlier view model ignores requests once
            // the DataContext has moved on.
            var subscribedViewModel = ViewModel;
            subscribedViewModel.FocusRequested += (s, tuple) =>
            {
                if (!ReferenceEquals(subscribedViewModel, viewModel))
                    return;
                // A null group key means focus goes to the filter button border instead of a
                // group.
                if (tuple.Item1 == null)
                {
                    Keyboard.Focus(FilterButtonBorder);
                    return;
                }

                foreach (var expander in this.DataGrid.FindChildren<Expander>())
                {
                    if (expander != null)
                    {
                        if (expander.DataContext is CollectionViewGroup { Name: AccessibilityIssueGroupKey key } &&
                            Equals(key, tuple.Item1))
                        {
                            UIElement uiElement;

                            // Item2 chooses the target: false focuses the expander's first
                            // Control, true its first Button. Only the first expander with a
                            // matching key is used, and if it has no such child, nothing is
                            // focused.
                            if (!tuple.Item2)
                            {
                                uiElement = expander.FindVisualChild<Control>();
                            }
                            else
                            {
                                uiElement = expander.FindVisualChild<Button>();
                            }

                            if (uiElement == null)
                            {
                                return;
                            }

                            uiElement.Focus();
                            break;
                        }
                    }
                }
            };

            this.LoadSettings();
        }

        /// <summary>
        /// Shared by SelectRow and Expander_OnGotKeyboardFocus to tell a fresh focus from a return
        /// to the same expander.
        /// </summary>
        private Expander lastFocusedExpander;

        private void Expander_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            SelectExpanderGroup(sender);
        }

        private void Expander_OnIsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reports the group to the view model whenever keyboard focus enters the expander or
            // any element inside it.
            if ((bool)e.NewValue)
                if (sender is Expander expander)
                {
                    if (expander.DataContext is CollectionViewGroup { Name: AccessibilityIssueGroupKey key })
                    {
                        ViewModel.NotifyGroupSelected(key);
                    }
                }
        }

        private void Expander_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is Expander expander)
            {
                if (expander.DataContext is CollectionViewGroup { Name: AccessibilityIssueGroupKey key })
                {
                    // Flips the Expanded flag on the group key.
                    key.Expanded = !key.Expanded;
                }
            }
        }

        private void ExpanderToggleButton_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks on the header toggle button are consumed at the preview stage, so they
            // go no further as a double-click.
            e.Handled = true;
        }

        /// <summary>
        /// Used for expanding, mouse down and Up/Down navigation. It selects the group and focuses
        /// its expander. Senders that are not a keyed group expander are ignored.
        /// </summary>
        private void SelectExpanderGroup(object sender)
        {
            if (sender is Expander expander)
            {
                if (expander.DataContext is CollectionViewGroup { Name: AccessibilityIssueGroupKey key })
                {
                    key.SelectGroup();
                    Keyboard.Focus(expander);
                }
            }
        }

        private void Expander_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is Expander expander)
            {
                if (expander.DataContext is CollectionViewGroup { Name: AccessibilityIssueGroupKey key })
                {
                    // Skips selecting again when focus comes back to the expander last recorded,
                    // for example by SelectRow, while its group is expanded.
                    if (lastFocusedExpander == expander && key.Expanded)
                        return;

                    lastFocusedExpander = expander;
                    key.SelectGroup();
                    Keyboard.Focus(expander);
                }
            }
        }
    }

}
