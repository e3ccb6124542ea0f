/*
 * Code-behind of a XAML-defined control: the constructor loads its markup, and the rest registers
 * the dependency properties that markup and callers bind to. It holds placeholder text and colour,
 * validity and drop-down flags, plus its own ItemsSource, SelectedItem and
 * IsSynchronizedWithCurrentItem, each registered with this type as owner. No property has a change
 * callback, so every effect of these values comes from bindings in the markup. SelectedItem alone
 * binds two-way by default, so selection flows back to the bound source without a Mode setting.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Zaldaren.Wpf.Controls
{
    public partial class ComboBoxWithDefaultBadge
    {
        public ComboBoxWithDefaultBadge()
        {
            // Loads the markup part of the control; named elements from the markup can be used
            // only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty PlaceholderTextProperty = DependencyProperty.Register(
            nameof(PlaceholderText), typeof(string), typeof(ComboBoxWithDefaultBadge), new PropertyMetadata(string.Empty));

        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            set => SetValue(PlaceholderTextProperty, value);
        }

        /// <summary>
        /// The grey brush is parsed from its hex string once, when the property is registered, and
        /// that single brush is the default for every instance.
        /// </summary>
        public static readonly DependencyProperty PlaceholderTextForegroundProperty = DependencyProperty.Register(
            nameof(PlaceholderTextForeground), typeof(Brush), typeof(ComboBoxWithDefaultBadge),
            new PropertyMetadata(new SolidColorBrush((Color) ColorConverter.ConvertFromString("#8F8F8F"))));

        public Brush PlaceholderTextForeground
        {
            get => (Brush)GetValue(PlaceholderTextForegroundProperty);
            set => SetValue(PlaceholderTextForegroundProperty, value);
        }

        /// <summary>
        /// Defaults to true, so a control counts as valid until something sets it false.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
            nameof(IsValid), typeof(bool), typeof(ComboBoxWithDefaultBadge), new PropertyMetadata(true));

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        /// <summary>
        /// Defaults to true; the flag only takes effect where the markup binds to it.
        /// </summary>
        public static readonly DependencyProperty CanDropDownProperty = DependencyProperty.Register(
            nameof(CanDropDown), typeof(bool), typeof(ComboBoxWithDefaultBadge), new PropertyMetadata(true));

        public bool CanDropDown
        {
            get => (bool)GetValue(CanDropDownProperty);
            set => SetValue(CanDropDownProperty, value);
        }

        /// <summary>
        /// The `default` literal here is of type object, so the default items source is null.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(ComboBoxWithDefaultBadge), new PropertyMetadata(default));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(ComboBoxWithDefaultBadge),
            new FrameworkPropertyMetadata(default, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Defaults to false, as on the standard selector.
        /// </summary>
        public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty = DependencyProperty.Register(
            nameof(IsSynchronizedWithCurrentItem), typeof(bool), typeof(ComboBoxWithDefaultBadge), new PropertyMetadata(false));

        public bool IsSynchronizedWithCurrentItem
        {
            get => (bool)GetValue(IsSynchronizedWithCurrentItemProperty);
            set => SetValue(IsSynchronizedWithCurrentItemProperty, value);
        }
    }
}
