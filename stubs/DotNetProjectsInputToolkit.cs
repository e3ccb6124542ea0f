// Stand-in for the AutoCompleteBox of the WPF input toolkit (DotNetProjects.Input.Toolkit, namespace
// System.Windows.Controls), which no package registry here serves. The control keeps the typed
// text, filters its items by it (items whose text starts with it, ignoring case), hands the
// filtered list to its selection adapter (the template part "Selector"), opens and closes the
// drop-down, and puts the committed item's text into the box. Its template is the caller's: the
// parts "Text" (a TextBox) and "Selector" are looked up by name.
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Automation.Peers;
using System.Windows.Input;

namespace System.Windows.Controls
{
    /// <summary>What the AutoCompleteBox needs of its drop-down list.</summary>
    public interface ISelectionAdapter
    {
        object SelectedItem { get; set; }

        event SelectionChangedEventHandler SelectionChanged;

        IEnumerable ItemsSource { get; set; }

        event RoutedEventHandler Commit;

        event RoutedEventHandler Cancel;

        void HandleKeyDown(KeyEventArgs e);

        AutomationPeer CreateAutomationPeer();
    }

    /// <summary>Raised before the items are filtered; setting Cancel leaves the list as it is.</summary>
    public class PopulatingEventArgs : RoutedEventArgs
    {
        public PopulatingEventArgs(string parameter)
        {
            Parameter = parameter;
        }

        public string Parameter { get; }

        public bool Cancel { get; set; }
    }

    /// <summary>Raised after the items were filtered, with the items that passed.</summary>
    public class PopulatedEventArgs : RoutedEventArgs
    {
        public PopulatedEventArgs(IEnumerable data)
        {
            Data = data;
        }

        public IEnumerable Data { get; }
    }

    /// <summary>A text box with a drop-down of the items that start with its text.</summary>
    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(AutoCompleteBox),
            new PropertyMetadata(null, (d, _) => ((AutoCompleteBox)d).RefreshView()));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen), typeof(bool), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsDropDownOpenChanged));

        public static readonly DependencyProperty MinimumPrefixLengthProperty = DependencyProperty.Register(
            nameof(MinimumPrefixLength), typeof(int), typeof(AutoCompleteBox), new PropertyMetadata(1));

        private readonly ObservableCollection<object> view = new ObservableCollection<object>();
        private ISelectionAdapter selectionAdapter;
        private TextBox textBox;

        public event EventHandler<PopulatingEventArgs> Populating;

        public event EventHandler<PopulatedEventArgs> Populated;

        public event RoutedPropertyChangedEventHandler<bool> DropDownOpened;

        public event RoutedPropertyChangedEventHandler<bool> DropDownClosed;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool IsDropDownOpen
        {
            get => (bool)GetValue(IsDropDownOpenProperty);
            set => SetValue(IsDropDownOpenProperty, value);
        }

        /// <summary>How many characters must be typed before the list is filtered and opened.</summary>
        public int MinimumPrefixLength
        {
            get => (int)GetValue(MinimumPrefixLengthProperty);
            set => SetValue(MinimumPrefixLengthProperty, value);
        }

        /// <summary>The drop-down list; it gets the filtered items and reports commits and cancels.</summary>
        protected ISelectionAdapter SelectionAdapter
        {
            get => selectionAdapter;
            set
            {
                if (selectionAdapter != null)
                {
                    selectionAdapter.Commit -= OnAdapterCommit;
                    selectionAdapter.Cancel -= OnAdapterCancel;
                    selectionAdapter.ItemsSource = null;
                }

                selectionAdapter = value;
                if (selectionAdapter != null)
                {
                    selectionAdapter.Commit += OnAdapterCommit;
                    selectionAdapter.Cancel += OnAdapterCancel;
                    selectionAdapter.ItemsSource = view;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            if (textBox != null)
            {
                textBox.TextChanged -= OnTextBoxTextChanged;
            }

            base.OnApplyTemplate();
            textBox = GetTemplateChild("Text") as TextBox;
            if (textBox != null)
            {
                textBox.Text = Text;
                textBox.TextChanged += OnTextBoxTextChanged;
            }

            SelectionAdapter = GetSelectionAdapterPart();
            RefreshView();
        }

        /// <summary>The template's "Selector" part, where it is a selection adapter itself.</summary>
        protected virtual ISelectionAdapter GetSelectionAdapterPart() => GetTemplateChild("Selector") as ISelectionAdapter;

        /// <summary>Filters the items by the text, gives them to the list and opens it when any passed.</summary>
        public void PopulateComplete()
        {
            RefreshView();
            OnPopulated(new PopulatedEventArgs(new ReadOnlyCollection<object>(view)));
            if (view.Count > 0 && (textBox?.IsKeyboardFocusWithin ?? IsKeyboardFocusWithin))
            {
                IsDropDownOpen = true;
            }
        }

        protected virtual void OnPopulating(PopulatingEventArgs e) => Populating?.Invoke(this, e);

        protected virtual void OnPopulated(PopulatedEventArgs e) => Populated?.Invoke(this, e);

        protected virtual void OnDropDownOpened(RoutedPropertyChangedEventArgs<bool> e) => DropDownOpened?.Invoke(this, e);

        protected virtual void OnDropDownClosed(RoutedPropertyChangedEventArgs<bool> e) => DropDownClosed?.Invoke(this, e);

        /// <summary>F4 opens or closes the list, Escape closes it; other keys go to the open list.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || !IsEnabled)
            {
                return;
            }

            if (e.Key == Key.F4)
            {
                IsDropDownOpen = !IsDropDownOpen;
                e.Handled = true;
                return;
            }

            if (IsDropDownOpen && selectionAdapter != null)
            {
                selectionAdapter.HandleKeyDown(e);
                if (e.Handled)
                {
                    return;
                }
            }

            if (e.Key == Key.Escape && IsDropDownOpen)
            {
                IsDropDownOpen = false;
                e.Handled = true;
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (AutoCompleteBox)d;
            var text = (string)e.NewValue ?? string.Empty;
            if (box.textBox != null && box.textBox.Text != text)
            {
                box.textBox.Text = text;
            }
        }

        private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (AutoCompleteBox)d;
            var args = new RoutedPropertyChangedEventArgs<bool>((bool)e.OldValue, (bool)e.NewValue);
            if ((bool)e.NewValue)
            {
                box.OnDropDownOpened(args);
            }
            else
            {
                box.OnDropDownClosed(args);
            }
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            Text = textBox.Text;
            if (Text.Length < MinimumPrefixLength)
            {
                RefreshView();
                return;
            }

            var populating = new PopulatingEventArgs(Text);
            OnPopulating(populating);
            if (!populating.Cancel)
            {
                PopulateComplete();
            }
        }

        private void OnAdapterCommit(object sender, RoutedEventArgs e)
        {
            var item = selectionAdapter?.SelectedItem;
            if (item != null)
            {
                SelectedItem = item;
                Text = item.ToString();
            }

            IsDropDownOpen = false;
        }

        private void OnAdapterCancel(object sender, RoutedEventArgs e) => IsDropDownOpen = false;

        /// <summary>Keeps the items whose text starts with the typed text (all items for no text).</summary>
        private void RefreshView()
        {
            view.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            var text = Text ?? string.Empty;
            foreach (var item in ItemsSource)
            {
                var itemText = item?.ToString() ?? string.Empty;
                if (text.Length == 0 || CultureInfo.CurrentCulture.CompareInfo.IsPrefix(itemText, text, CompareOptions.IgnoreCase))
                {
                    view.Add(item);
                }
            }
        }
    }
}
