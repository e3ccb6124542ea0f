/*
 * A text input control where Enter runs GenerateCommand, while Shift+Enter is left to the inner
 * text box. Its properties are dependency properties that the XAML binds to. When the control
 * loads, it hooks the mouse wheel of a ScrollViewer in its visual tree and replaces the default
 * wheel scrolling with a scaled offset change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Zaldaren.Wpf;

namespace ElbeLia.AI.View;

public partial class AiMagicTextBox : UserControl
{
    /// <summary>
    /// The binding is two-way by default and updates on every change, so a bound view model sees
    /// each keystroke without setting Mode or UpdateSourceTrigger in the binding.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text),
        typeof(string),
        typeof(AiMagicTextBox),
        new FrameworkPropertyMetadata(string.Empty)
        {
            DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            BindsTwoWayByDefault = true
        });

    public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.Register(
        nameof(Placeholder),
        typeof(string),
        typeof(AiMagicTextBox),
        new(string.Empty));

    public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(
        nameof(MaxLength),
        typeof(int),
        typeof(AiMagicTextBox),
        new(0));

    public static readonly DependencyProperty GenerateCommandProperty = DependencyProperty.Register(
        nameof(GenerateCommand),
        typeof(ICommand),
        typeof(AiMagicTextBox));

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

    public ICommand GenerateCommand
    {
        get => (ICommand)GetValue(GenerateCommandProperty);
        set => SetValue(GenerateCommandProperty, value);
    }

    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
    }

    /// <summary>
    /// Moves focus to the named inner TextBox and puts the caret after the last character. A null
    /// Text places the caret at index 0.
    /// </summary>
    public void FocusTextBox()
    {
        TextBox.Focus();
        TextBox.CaretIndex = Text?.Length ?? 0;
    }

    public AiMagicTextBox() => InitializeComponent();

    #region Event handlers

    /// <summary>
    /// Being a preview handler, this runs before the text box handles the key. Plain Enter calls
    /// Execute directly with a null parameter and marks the event handled, so the text box never
    /// receives that Enter. If either Shift key is held, the key passes through unchanged.
    /// </summary>
    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key != Key.Enter || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
        {
            return;
        }

        GenerateCommand?.Execute(null);
        e.Handled = true;
    }

    private void AiMagicTextBox_OnLoaded(object sender, RoutedEventArgs e)
    {
        var scrollViewer = this.FindVisualChild<ScrollViewer>();

        if (scrollViewer != null)
        {
            // Removing the handler before adding it keeps exactly one subscription if Loaded fires
            // more than once.
            scrollViewer.PreviewMouseWheel -= OnScrollViewerPreviewMouseWheel;
            scrollViewer.PreviewMouseWheel += OnScrollViewerPreviewMouseWheel;
        }
    }

    private void OnScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs eventArgs)
    {
        var scrollViewer = (ScrollViewer)sender;
        // The offset changes by a tenth of the wheel delta. For example, a delta of 120 moves the
        // view up by 12 units, and a delta of -120 moves it down by 12.
        scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - eventArgs.Delta / 10.0);
        // Marking the event handled stops the ScrollViewer's own wheel scrolling from also
        // running.
        eventArgs.Handled = true;
    }

    #endregion
}
