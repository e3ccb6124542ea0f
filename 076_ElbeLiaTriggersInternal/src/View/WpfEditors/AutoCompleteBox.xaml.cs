/*
 * Extends the WPF toolkit AutoCompleteBox into a trigger-option picker whose drop-down list is a
 * templated ListBox driven by a custom selection adapter. Keys and mouse actions on that list go
 * to the nested adapter, which reports commits through an observable stream. CommitSelectedItem
 * then either opens a category or hands the chosen option and typed text to the
 * AutoCompleteBoxViewModelBase in DataContext. While text is typed, the list's grouping is swapped
 * for a relevance sort by SearchSorter, and each populate refills the list or adds a no-match or
 * free-text placeholder. The isFirstPopulate flag and the view model's text-input mode are the
 * state that most branches check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View.WpfEditors;

public partial class AutoCompleteBox : System.Windows.Controls.AutoCompleteBox
{
    /// <summary>
    /// Defaults to true; it decides whether Escape is marked handled in the adapter and, when
    /// false, lets Enter keep bubbling after OnKeyDown.
    /// </summary>
    public static readonly DependencyProperty HandleEscapeKeyProperty = DependencyProperty.Register("HandleEscapeKey", typeof(bool),
        typeof(AutoCompleteBox), new PropertyMetadata(true));

    /// <summary>
    /// Mirrors the drop-down list's current selection; CommitSelectedItem and the Tab handler read
    /// it to decide what gets committed.
    /// </summary>
    public static readonly DependencyProperty HighlightedItemProperty = DependencyProperty.Register("HighlightedItem", typeof(object),
        typeof(AutoCompleteBox), new PropertyMetadata(null));

    public static readonly DependencyProperty HighlightSelectedItemProperty = DependencyProperty.Register("HighlightSelectedItem", typeof(bool),
        typeof(AutoCompleteBox), new PropertyMetadata(true));

    public static readonly DependencyProperty ChromeVisibilityProperty = DependencyProperty.Register("ChromeVisibility", typeof(Visibility),
        typeof(AutoCompleteBox), new PropertyMetadata(Visibility.Visible));

    public static readonly DependencyProperty FocusVisibilityProperty = DependencyProperty.Register("FocusVisibility", typeof(Visibility),
        typeof(AutoCompleteBox), new PropertyMetadata(Visibility.Hidden));

    /// <summary>
    /// Set by the TextChanged handler to true while the list is in sorted search mode and back to
    /// false when the text is empty.
    /// </summary>
    public static readonly DependencyProperty IsFilteringProperty = DependencyProperty.Register("IsFiltering", typeof(bool),
        typeof(AutoCompleteBox), new FrameworkPropertyMetadata(false) { BindsTwoWayByDefault = false });

    private const string SelectorElementName = "Selector";
    private const string TextBoxElementName = "Text";

    /// <summary>
    /// Created once on the first OnApplyTemplate and installed as the list's CustomSort only while
    /// text is entered.
    /// </summary>
    private SearchSorter searchSorter;
    /// <summary>
    /// True until a populate has copied ItemsSource into the list; OnDropDownClosed sets it back so
    /// the next opening copies again.
    /// </summary>
    private bool isFirstPopulate = true;

    public bool HandleEscapeKey
    {
        get => (bool)GetValue(HandleEscapeKeyProperty);
        set => SetValue(HandleEscapeKeyProperty, value);
    }

    public object HighlightedItem
    {
        get => GetValue(HighlightedItemProperty);
        set => SetValue(HighlightedItemProperty, value);
    }

    public bool HighlightSelectedItem
    {
        get => (bool)GetValue(HighlightSelectedItemProperty);
        set => SetValue(HighlightSelectedItemProperty, value);
    }

    public Visibility ChromeVisibility
    {
        get => (Visibility)GetValue(ChromeVisibilityProperty);
        set => SetValue(ChromeVisibilityProperty, value);
    }

    public Visibility FocusVisibility
    {
        get => (Visibility)GetValue(FocusVisibilityProperty);
        set => SetValue(FocusVisibilityProperty, value);
    }

    public bool IsFiltering
    {
        get => (bool)GetValue(IsFilteringProperty);
        set => SetValue(IsFilteringProperty, value);
    }

    /// <summary>
    /// Both helpers return false when DataContext isn't an AutoCompleteBoxViewModelBase, so every
    /// text-input branch is skipped then.
    /// </summary>
    private bool IsTextInputMode => (DataContext as AutoCompleteBoxViewModelBase)?.IsTextInputMode ?? false;

    private bool SupportsTextInput => (DataContext as AutoCompleteBoxViewModelBase)?.SupportsTextInput ?? false;

    /// <summary>
    /// The base control calls this while applying the template to get the object that drives the
    /// drop-down list.
    /// </summary>
    protected override ISelectionAdapter GetSelectionAdapterPart()
    {
        Selector selector = (Selector)GetTemplateChild(SelectorElementName);
        // Keeps HighlightedItem in step with every selection change, including ones made by mouse
        // hover and arrow keys.
        selector.SelectionChanged += (_, _) => HighlightedItem = selector.SelectedItem;
        SelectorSelectionAdapter selectionAdapter = new SelectorSelectionAdapter(
            selector,
            () =>
            {
                // The cancel action clears the typed text before telling the view model to cancel;
                // the escape callback reads HandleEscapeKey at key time, so later changes to the
                // property take effect.
                Text = string.Empty;
                (DataContext as AutoCompleteBoxViewModelBase)?.Cancel();
            },
            () => HandleEscapeKey);
        // Every commit the adapter raises, from mouse click, Enter, Right or Tab, goes through
        // CommitSelectedItem.
        selectionAdapter.WhenCommit.Subscribe(CommitSelectedItem);
        return selectionAdapter;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Reading the template part through a null-conditional means a missing selector counts as
        // not visible.
        bool selectorIsVisible = ((Selector)GetTemplateChild(SelectorElementName))?.IsVisible ?? false;
        if (selectorIsVisible)
        {
            IsDropDownOpen = true;
        }

        // Down with a hidden list only opens it and stops there, so the first press does not also
        // move the selection.
        if (e.Key == Key.Down && !selectorIsVisible)
        {
            IsDropDownOpen = true;
            e.Handled = true;
        }
        // The base class forwards keys to the selection adapter's HandleKeyDown while the
        // drop-down is open.
        base.OnKeyDown(e);
        // With HandleEscapeKey false, Enter is reset to unhandled after the base handling so
        // parent elements can still react to it.
        if (e.Key == Key.Enter && !HandleEscapeKey)
        {
            e.Handled = false;
        }
    }

    private void CommitSelectedItem(NavigationDirection navigationDirection)
    {
        switch (HighlightedItem)
        {
            // Checked before the general case, so an expandable option opens its categories and
            // the drop-down stays open.
            case ExpandableTriggerOption expandableOption:
                {
                    (DataContext as AutoCompleteBoxViewModelBase)?.SetCategories(expandableOption);
                    break;
                }
            // A disabled option, or any highlighted value that isn't an ITriggerOption, commits
            // nothing. The typed text is stored as CustomText before Commit so the view model sees
            // it.
            case ITriggerOption option when option.IsEnabled:
                (DataContext as AutoCompleteBoxViewModelBase)?.CustomText = Text;
                (DataContext as AutoCompleteBoxViewModelBase)?.Commit(option, navigationDirection);
                IsDropDownOpen = false;
                break;
        }
    }

    protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
    {
        base.OnPreviewMouseUp(e);
        // Clicks that land on the list itself are left to the adapter's MouseLeftButtonUp commit.
        if (Equals(e.Source, GetTemplateChild(SelectorElementName)))
        {
            return;
        }

        // Deferred to Loaded priority so it runs after the current mouse input has finished
        // processing.
        Dispatcher.BeginInvoke(
            System.Windows.Threading.DispatcherPriority.Loaded,
            new Action(() =>
            {
                if (!IsDropDownOpen)
                {
                    IsDropDownOpen = true;
                }

                if (IsMouseOver)
                {
                    // In text-input mode with the inner text box already focused, a click
                    // highlights the first entry instead of moving focus.
                    if (IsTextInputMode && ((TextBox)GetTemplateChild(TextBoxElementName)).IsFocused)
                    {
                        ((SelectorSelectionAdapter)SelectionAdapter).SelectFirstItem();
                    }
                    else
                    {
                        Focus();
                    }
                }
            }));
    }

    protected override void OnDropDownClosed(RoutedPropertyChangedEventArgs<bool> e)
    {
        // Resetting the flag makes the next populate copy ItemsSource into the list again instead
        // of keeping the earlier contents.
        this.isFirstPopulate = true;
        if (DataContext is AutoCompleteBoxViewModelBase context)
        {
            context.HighlightedTriggerOption = null;
        }
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        ListBox selector = (ListBox)GetTemplateChild(SelectorElementName);
        // The list starts grouped by the items' EditorGroup property; the TextChanged handler
        // removes this grouping while searching and restores it when the text is empty.
        CollectionViewSource.GetDefaultView(selector.ItemsSource).GroupDescriptions.Add(new PropertyGroupDescription("EditorGroup"));
        TextBox textBox = (TextBox)GetTemplateChild(TextBoxElementName);

        // The sorter reads textBox.Text through a closure, so each comparison uses the current
        // text without a new sorter.
        if (searchSorter == null)
        {
            // To limit the number of eval checks to be performed when sorting
            // the text is passed as a function and not evaluated until required
            searchSorter = new SearchSorter(() => textBox.Text);
        }

        // When the list loads, it scrolls to the option already marked IsSelected, if there is
        // one.
        selector.Loaded += (_, _) =>
        {
            ITriggerOption selectedOption =
                selector.Items.OfType<ITriggerOption>().FirstOrDefault(option => option.IsSelected);
            if (selectedOption != null)
            {
                selector.ScrollIntoView(selectedOption);
            }
        };

        // Captured by the handlers below; it records whether the view is currently in search-sort
        // mode rather than grouped mode.
        bool isTextEntered = false;
        // Shows the current value's display name, or an empty string when no option is marked
        // selected; text-input mode replaces it with the view model's custom text.
        Text = selector.Items.OfType<ITriggerOption>().FirstOrDefault(option => option.IsSelected)?.DisplayName ?? string.Empty;

        if (IsTextInputMode && DataContext is AutoCompleteBoxViewModelBase context)
        {
            Text = context.CustomText;
        }

        textBox.TextChanged += (_, _) =>
        {
            // In text-input mode the text is free input, so only the first entry is highlighted
            // and no sorting or grouping change happens.
            if (IsTextInputMode)
            {
                ((SelectorSelectionAdapter)SelectionAdapter).SelectFirstItem();
                return;
            }
            ListCollectionView collectionView = CollectionViewSource.GetDefaultView(selector.ItemsSource) as ListCollectionView;
            bool forcedRefresh = false;
            // DeferRefresh batches the grouping and sort changes into a single refresh when the
            // block ends.
            using (collectionView.DeferRefresh())
            {
                // Only the change between empty and non-empty text switches mode. For example,
                // typing "s" then "so" switches to sorted mode on "s"; on "so" the mode stays the
                // same and forcedRefresh is set.
                if (!string.IsNullOrEmpty(textBox.Text) && !isTextEntered)
                {
                    CollectionViewSource.GetDefaultView(selector.ItemsSource).GroupDescriptions.Clear();
                    collectionView.CustomSort = searchSorter;
                    isTextEntered = true;
                }
                else if (string.IsNullOrEmpty(textBox.Text) && isTextEntered)
                {
                    CollectionViewSource.GetDefaultView(selector.ItemsSource).GroupDescriptions.Add(new PropertyGroupDescription("EditorGroup"));
                    collectionView.CustomSort = null;
                    isTextEntered = false;
                }
                else
                {
                    // The mode didn't change, so nothing above would re-sort; the forced refresh
                    // after PopulateComplete re-runs SearchSorter with the new text.
                    forcedRefresh = true;
                }
            }

            IsFiltering = isTextEntered;
            this.PopulateComplete();
            if (forcedRefresh)
            {
                collectionView.Refresh();
            }

            // Whitespace-only text clears the highlight. Otherwise the first entry is highlighted;
            // in a multi-select list SelectFirstItem uses index -1, so nothing is highlighted
            // there.
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                ((SelectorSelectionAdapter)SelectionAdapter).ClearSelection();
            }
            else
            {
                ((SelectorSelectionAdapter)SelectionAdapter).SelectFirstItem();
            }
        };

        textBox.PreviewKeyDown += (_, args) =>
        {
            if (args.Key == Key.Tab)
            {
                // Either Shift key turns Tab into backward navigation.
                NavigationDirection direction = Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.LeftShift)
                    ? NavigationDirection.Backwards
                    : NavigationDirection.Forwards;

                // When the list holds any multi-select option, Tab commits with no specific option
                // and is always marked handled.
                if (ItemsSource?.OfType<IMultiSelectTriggerOption>().Any() == true)
                {
                    (DataContext as AutoCompleteBoxViewModelBase)?.Commit(null, direction);
                    args.Handled = true;
                }
                else if (HighlightedItem is not ITriggerOption triggerOption || triggerOption is NoMatchesOption)
                {
                    // With nothing committable highlighted, the view model decides whether Tab is
                    // consumed; without one the key passes on.
                    args.Handled = (DataContext as AutoCompleteBoxViewModelBase)?.UpdateEditing(direction) ?? false;
                }
                else
                {
                    // This path commits in the direction computed above, backwards with Shift held.
                    CommitSelectedItem(direction);
                    args.Handled = true;
                }
            }
        };

        // After clicking elsewhere:
        // If nothing is selected, clear the text
        textBox.LostFocus += (_, args) =>
        {
            // Text typed in text-input mode is kept; in other modes unmatched text is dropped when
            // focus leaves while the list is closed.
            if (SelectedItem == null && !IsDropDownOpen && !IsTextInputMode)
            {
                Text = string.Empty;
            }
        };

        IsKeyboardFocusWithinChanged += (_, args) =>
        {
            // Losing keyboard focus in text-input mode commits the typed text through the list's
            // first TextInputTriggerOption, or null if there is none.
            if (args.NewValue is bool newValue && !newValue
                && this.IsTextInputMode
                && this.DataContext is AutoCompleteBoxViewModelBase context)
            {
                TextInputTriggerOption option = selector.Items.OfType<TextInputTriggerOption>().FirstOrDefault();
                context.CustomText = Text;
                context.Commit(option, NavigationDirection.None);
            }
        };
    }

    protected override void OnGotFocus(RoutedEventArgs e)
    {
        // ApplyTemplate only builds the visual tree when it isn't built yet, so OnApplyTemplate
        // and its handler wiring don't repeat on each focus.
        this.ApplyTemplate();
        base.OnGotFocus(e);

    }

    protected override void OnPopulated(PopulatedEventArgs e)
    {
        base.OnPopulated(e);

        ListBox selector = (ListBox)GetTemplateChild(SelectorElementName);

        // The list's ItemsSource must be an ObservableCollection<object>, since the code below
        // casts it directly.
        if (isFirstPopulate)
        {
            if (selector?.ItemsSource != null && ItemsSource != null)
            {
                ((ObservableCollection<object>)selector.ItemsSource).Clear();
                // The first populate after opening replaces the list contents with a full copy of
                // ItemsSource; the flag is cleared only when this copy happens.
                foreach (object item in ItemsSource)
                {
                    ((ObservableCollection<object>)selector.ItemsSource).Add(item);
                }
                this.isFirstPopulate = false;
            }
            else if (selector?.Items.Count == 0)
            {
                ObservableCollection<object> itemsSource = (ObservableCollection<object>)selector.ItemsSource;
                // An empty list gets a single placeholder: the shared NoMatchesOption, or a
                // text-input option built with the view model's custom-select action when free
                // text is supported.
                itemsSource.Add(!SupportsTextInput
                    ? (object)NoMatchesOption.Instance
                    : new TextInputTriggerOption(true, ((AutoCompleteBoxViewModelBase)DataContext).GetSelectCustomAction()));
            }
        }
        else if (selector?.Items.Count == 0)
        {
            ObservableCollection<object> itemsSource = (ObservableCollection<object>)selector.ItemsSource;
            itemsSource.Add(!SupportsTextInput
                ? (object)NoMatchesOption.Instance
                : new TextInputTriggerOption(true, ((AutoCompleteBoxViewModelBase)DataContext).GetSelectCustomAction()));
        }
    }

    /// <summary>
    /// Drives the ListBox for the base control. Commits are pushed through WhenCommit with a
    /// NavigationDirection instead of through the Commit event.
    /// </summary>
    private sealed class SelectorSelectionAdapter : ISelectionAdapter
    {
        private readonly Selector selectorControl;
        private readonly Action cancelAction;
        private readonly Func<bool> getHandleEscapeKey;
        private readonly System.Reactive.Subjects.ISubject<NavigationDirection> onCommitSubject;

        /// <summary>
        /// The add and remove accessors are empty, so handlers attached here are never called;
        /// selection changes reach the outer control through the Selector's own event.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged
        {
            add { }
            remove { }
        }

        public event RoutedEventHandler Commit
        {
            add { }
            remove { }
        }

        public System.IObservable<NavigationDirection> WhenCommit => this.onCommitSubject;

        /// <summary>
        /// Raised by OnCancel after the selection has been cleared.
        /// </summary>
        public event RoutedEventHandler Cancel;

        public IEnumerable ItemsSource
        {
            get => selectorControl.ItemsSource;
            set => selectorControl.ItemsSource = value;
        }

        public object SelectedItem
        {
            get => selectorControl.SelectedItem;
            // Writes through this property are ignored; the selection changes only through the
            // adapter's own keyboard, mouse and selection methods.
            set { }
        }

        /// <summary>
        /// Any multi-select option in the list puts the adapter in multi-select behaviour, which
        /// changes Enter, Tab, Space and the lowest index.
        /// </summary>
        private bool IsMultiSelect => selectorControl.Items.OfType<IMultiSelectTriggerOption>().Any();

        /// <summary>
        /// Derived from the list contents, separately from the view model's IsTextInputMode used by
        /// the outer control.
        /// </summary>
        private bool IsTextInputMode => selectorControl.Items.OfType<TextInputTriggerOption>().Any();

        /// <summary>
        /// In multi-select lists index -1 is allowed, so Up can move off the top to no highlight.
        /// </summary>
        private int MinSelectionIndex => this.IsMultiSelect ? -1 : 0;

        public SelectorSelectionAdapter(Selector selector, Action cancelAction, Func<bool> getHandleEscapeKey)
        {
            this.selectorControl = selector;
            this.cancelAction = cancelAction;
            this.getHandleEscapeKey = getHandleEscapeKey;
            // Releasing the left button anywhere over the list commits whatever is highlighted,
            // with no direction.
            selectorControl.MouseLeftButtonUp += (sender, e) => this.OnCommit(NavigationDirection.None);
            Point? lastMousePosition = null;
            selectorControl.MouseMove += (sender, args) =>
            {
                // Workaround for listbox capturing the mouse input and preventing scrolling using the scroll wheel
                if (lastMousePosition == null)
                {
                    // The first move after the list appears only records the pointer position, so
                    // a list opening under a still cursor does not highlight an item.
                    lastMousePosition = selector.PointToScreen(Mouse.GetPosition(selector));
                }
                else
                {
                    Point currentMousePosition = selector.PointToScreen(Mouse.GetPosition(selector));
                    // A MouseMove at an unchanged screen position, such as one raised while the
                    // content scrolls under a still pointer, leaves the highlight alone.
                    if (currentMousePosition == lastMousePosition)
                    {
                        return;
                    }

                    lastMousePosition = currentMousePosition;
                    // Highlights the data item of the element under the pointer, or clears the
                    // highlight when the hit isn't a FrameworkElement.
                    selectorControl.SelectedItem = (VisualTreeHelper.HitTest(selectorControl, args.GetPosition(selectorControl))?.VisualHit as FrameworkElement)?.DataContext;
                }
            };
            selectorControl.IsVisibleChanged += (sender, args) =>
            {
                // Hiding the list forgets the pointer position and the highlight, so the next
                // opening starts clean.
                if (!(bool)args.NewValue)
                {
                    lastMousePosition = null;
                    selectorControl.SelectedItem = null;
                }
            };
            this.onCommitSubject = new System.Reactive.Subjects.Subject<NavigationDirection>();
        }


        public void HandleKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    {
                        // In a multi-select list, Enter on a multi-select option commits; Enter on
                        // any other entry there does nothing and is left unhandled.
                        if (SelectedItem is IMultiSelectTriggerOption)
                        {
                            this.OnCommit(NavigationDirection.None);
                            e.Handled = true;
                        }
                        else if (this.IsMultiSelect)
                        {
                        }
                        else
                        {
                            // Enter with nothing highlighted cancels, except in text-input mode,
                            // where it commits so the typed text can be used.
                            if (SelectedItem == null && !this.IsTextInputMode)
                            {
                                this.OnCancel();
                            }
                            else
                            {
                                this.OnCommit(NavigationDirection.None);
                            }
                            e.Handled = true;
                        }

                        break;
                    }
                case Key.Down:
                    this.SelectedIndexIncrement();
                    e.Handled = true;
                    break;
                case Key.Up:
                    this.SelectedIndexDecrement();
                    e.Handled = true;
                    break;
                case Key.Right:
                    // Right on an expandable option commits it, and CommitSelectedItem opens its
                    // categories; otherwise it moves the view model's filter forward. The key
                    // stays unhandled in both cases.
                    if (SelectedItem is ExpandableTriggerOption)
                    {
                        this.OnCommit(NavigationDirection.None);
                    }
                    else if ((selectorControl.DataContext as AutoCompleteBoxViewModelBase) is AutoCompleteBoxViewModelBase context)
                    {
                        context.MoveFilter(true);
                    }

                    break;
                case Key.Left:
                    if ((selectorControl.DataContext as AutoCompleteBoxViewModelBase) is AutoCompleteBoxViewModelBase context2)
                    {
                        context2.MoveFilter(false);
                    }

                    break;
                case Key.Space:
                    // Space toggles the checkbox state of a highlighted multi-select option
                    // without committing.
                    if (SelectedItem is IMultiSelectTriggerOption multiSelectOption)
                    {
                        multiSelectOption.IsChecked = !multiSelectOption.IsChecked;
                        e.Handled = true;
                    }

                    break;
                case Key.Escape:
                    {
                        // Escape always cancels; marking it handled depends on HandleEscapeKey, so
                        // hosts can let it reach parent elements.
                        this.OnCancel();

                        if (this.getHandleEscapeKey())
                        {
                            e.Handled = true;
                        }
                    }
                    break;
                case Key.Tab:
                    // Tab with nothing highlighted does nothing here. On an expandable option it
                    // is ignored, on a multi-select option it clears the highlight, and any other
                    // option commits in the Shift-dependent direction.
                    switch (SelectedItem)
                    {
                        case ExpandableTriggerOption:
                            break;
                        case IMultiSelectTriggerOption:
                            this.ClearSelection();
                            break;
                        case ITriggerOption _:
                            this.OnCommit(Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.LeftShift)
                                ? NavigationDirection.Backwards
                                : NavigationDirection.Forwards);
                            break;
                    }

                    break;

                case Key.Back:
                    // Backspace returns to the previous category only when the filter text is
                    // empty and the filter can go back; otherwise it edits text as usual.
                    if ((selectorControl.DataContext as AutoCompleteBoxViewModelBase) is AutoCompleteBoxViewModelBase backContext && backContext.CategoryFilters.CanGoBack && String.IsNullOrEmpty(backContext.Text))
                    {
                        backContext.BackCommand.Execute(null);
                        e.Handled = true;
                    }
                    break;
            }
        }

        public AutomationPeer CreateAutomationPeer()
        {
            // No automation peer is supplied through this adapter.
            return null;
        }

        public void SelectFirstItem()
        {
            selectorControl.SelectedIndex = MinSelectionIndex;
        }

        public void ClearSelection()
        {
            // Both the item and the index are reset so no stale index remains after the item is
            // cleared.
            selectorControl.SelectedItem = null;
            selectorControl.SelectedIndex = -1;
        }

        private void SelectedIndexIncrement()
        {
            // When nothing is highlighted but an option is marked IsSelected, stepping starts from
            // that option. For example, with the selected option at index 3, Down goes to 4; with
            // no such option, Down from -1 goes to 0.
            ITriggerOption selected = selectorControl.Items.OfType<ITriggerOption>().FirstOrDefault(option => option.IsSelected);
            int increment;
            if (selected != null && selectorControl.SelectedItem == null)
            {
                increment = selectorControl.Items.IndexOf(selected) + 1;
            }
            else
            {
                increment = selectorControl.SelectedIndex + 1;
            }
            // The result is limited to Items.Count before being applied.
            selectorControl.SelectedIndex = Math.Min(increment, selectorControl.Items.Count);
            ScrollSelectedItemIntoView();
        }

        private void SelectedIndexDecrement()
        {
            // Mirrors the increment. With the marked option at index 3 and nothing highlighted, Up
            // goes to 2; the lower limit is 0, or -1 in multi-select lists.
            ITriggerOption selected = selectorControl.Items.OfType<ITriggerOption>().FirstOrDefault(option => option.IsSelected);
            int increment;
            if (selected != null && selectorControl.SelectedItem == null)
            {
                increment = selectorControl.Items.IndexOf(selected) - 1;
            }
            else
            {
                increment = selectorControl.SelectedIndex - 1;
            }
            selectorControl.SelectedIndex = Math.Max(increment, this.MinSelectionIndex);
            ScrollSelectedItemIntoView();
        }

        private void ScrollSelectedItemIntoView()
        {
            ((ListBox)selectorControl).ScrollIntoView(selectorControl.SelectedItem);
        }

        private void OnCommit(NavigationDirection reason)
        {
            // The only subscriber is the outer control's CommitSelectedItem.
            this.onCommitSubject.OnNext(reason);
        }

        private void OnCancel()
        {
            this.OnCancel(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Order matters: the highlight is cleared, the Cancel event is raised, and then the outer
        /// cancel action clears the text and notifies the view model.
        /// </summary>
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            ClearSelection();
            Cancel?.Invoke(sender, e);
            cancelAction.Invoke();
        }
    }

    /// <summary>
    /// Ranks options by where the search text occurs in their display names: matches at a word
    /// start come first, then matches inside a word, each ordered by earlier position, with
    /// case-insensitive name order breaking ties.
    /// </summary>
    private sealed class SearchSorter : IComparer
    {
        private readonly Func<string> getSearchText;

        public SearchSorter(Func<string> getSearchText)
        {
            this.getSearchText = getSearchText;
        }

        public int Compare(object x, object y)
        {
            // Only TriggerOption pairs are ranked; any other pair compares as equal.
            if (x is TriggerOption triggerX && y is TriggerOption triggerY)
            {
                // The text is regex-escaped so characters such as "." or "(" are matched
                // literally. It is re-read and escaped on every comparison.
                string escapedFilter = Regex.Escape(this.getSearchText());
                string wordFilter = @$"(\b{escapedFilter})";
                string noWordFilter = @$"(\B{escapedFilter})";

                // Check for wordBreak matches
                Match wordBreakMatchX = Regex.Match(triggerX.DisplayName, wordFilter, RegexOptions.IgnoreCase);
                Match wordBreakMatchY = Regex.Match(triggerY.DisplayName, wordFilter, RegexOptions.IgnoreCase);

                // Handle case where one of the matches is NULL. 
                if (wordBreakMatchX.Success && !wordBreakMatchY.Success)
                {
                    return -1;
                }

                // For example, with text "on", "Online" matches at a word start at index 0, while
                // "Button" only matches inside a word at index 4, so "Online" sorts first.
                if (!wordBreakMatchX.Success && wordBreakMatchY.Success)
                {
                    return 1;
                }

                // Handle case where both items are not NULL, and we need to check which to return. 
                if (wordBreakMatchX.Success && wordBreakMatchY.Success)
                {
                    // When both match at a word start, the earlier match wins. For example, "On
                    // click" at index 0 comes before "Sound on" at index 6.
                    if (wordBreakMatchX.Index < wordBreakMatchY.Index)
                    {
                        return -1;
                    }

                    if (wordBreakMatchX.Index > wordBreakMatchY.Index)
                    {
                        return 1;
                    }
                }

                // Check for noWordBreak matches
                Match noWordBreakMatchX = Regex.Match(triggerX.DisplayName, noWordFilter, RegexOptions.IgnoreCase);
                Match noWordBreakMatchY = Regex.Match(triggerY.DisplayName, noWordFilter, RegexOptions.IgnoreCase);

                // Handle case where one of the matches is NULL. 
                if (noWordBreakMatchX.Success && !noWordBreakMatchY.Success)
                {
                    return -1;
                }

                if (!noWordBreakMatchX.Success && noWordBreakMatchY.Success)
                {
                    return 1;
                }

                // Handle case where both items are not NULL, and we need to check which to return. 
                if (noWordBreakMatchX.Success && noWordBreakMatchY.Success)
                {
                    if (noWordBreakMatchX.Index < noWordBreakMatchY.Index)
                    {
                        return -1;
                    }

                    if (noWordBreakMatchX.Index > noWordBreakMatchY.Index)
                    {
                        return 1;
                    }
                }


                // When neither name matches, or both match at the same position, the order falls
                // back to the display names compared ordinally, ignoring case.
                return string.Compare(triggerX.DisplayName, triggerY.DisplayName, StringComparison.OrdinalIgnoreCase);
            }

            return 0;
        }
    }
}
