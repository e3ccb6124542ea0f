/*
 * User control that exposes text box settings as dependency properties, so callers can bind Text,
 * Placeholder, MaxLength, AcceptsReturn and TextWrapping on it. The values live in the WPF
 * property system. The CLR wrappers only call GetValue and SetValue, because bindings set values
 * without going through them. CaretIndex is the exception and talks to the inner TextBox directly.
 */
using System.Windows.Controls;
using System.Windows;

namespace ElbeLia.MathEquations.View
{
    /// <summary>
    /// Interaction logic for PlaceholderTextbox.xaml
    /// </summary>
    public partial class PlaceholderTextbox : UserControl
    {
        /// <summary>
        /// Binds two-way by default and pushes every keystroke to the source instead of waiting for
        /// focus loss. The default is an empty string, not null.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                nameof(Text),
                typeof(string),
                typeof(PlaceholderTextbox),
                new FrameworkPropertyMetadata(string.Empty)
                {
                    BindsTwoWayByDefault = true,
                    DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                });

        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.Register(
                nameof(Placeholder),
                typeof(string),
                typeof(PlaceholderTextbox),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register(
                nameof(MaxLength),
                typeof(int),
                typeof(PlaceholderTextbox),
                new PropertyMetadata(0));

        public static readonly DependencyProperty AcceptsReturnProperty =
            DependencyProperty.Register(
                nameof(AcceptsReturn),
                typeof(bool),
                typeof(PlaceholderTextbox),
                new PropertyMetadata(false));

        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register(
                nameof(TextWrapping),
                typeof(TextWrapping),
                typeof(PlaceholderTextbox),
                new PropertyMetadata(TextWrapping.NoWrap));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public bool AcceptsReturn
        {
            get => (bool)GetValue(AcceptsReturnProperty);
            set => SetValue(AcceptsReturnProperty, value);
        }

        public TextWrapping TextWrapping
        {
            get => (TextWrapping)GetValue(TextWrappingProperty);
            set => SetValue(TextWrappingProperty, value);
        }

        /// <summary>
        /// A plain property, not bindable. It reads and moves the caret of the inner TextBox, which
        /// exists only after InitializeComponent.
        /// </summary>
        public int CaretIndex
        {
            get => TextBox.CaretIndex;
            set => TextBox.CaretIndex = value;
        }

        public PlaceholderTextbox()
        {
            InitializeComponent();
        }
    }
}
