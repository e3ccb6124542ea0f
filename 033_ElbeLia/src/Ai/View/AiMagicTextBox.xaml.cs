/*
 * Code-behind for a prompt text box with a generate command. Text binds two-way and sends each
 * keystroke to its source. Return without Shift runs GenerateCommand, while Shift+Return is left
 * to the text box. Once loaded, mouse wheel input on the inner ScrollViewer is taken over to
 * scroll in smaller steps.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Zaldaren.Wpf;

namespace ElbeLia.Ai.View;

public partial class AiMagicTextBox : UserControl
{
    /// <summary>
    /// Binding is two-way by default and updates on every change, so a bound source sees each
    /// keystroke without waiting for focus to leave.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(AiMagicTextBox),
            new FrameworkPropertyMetadata(string.Empty)
            {
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                BindsTwoWayByDefault = true
            });

    public static readonly DependencyProperty PlaceholderProperty =
        DependencyProperty.Register(
            "Placeholder",
            typeof(string),
            typeof(AiMagicTextBox),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty MaxLengthProperty =
        DependencyProperty.Register(
            "MaxLength",
            typeof(int),
            typeof(AiMagicTextBox),
            new PropertyMetadata(0));

    public static readonly DependencyProperty GenerateCommandProperty =
        DependencyProperty.Register(
            "GenerateCommand",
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
    

    public AiMagicTextBox() => InitializeComponent();

    /// <summary>
    /// Moves the caret to the end of the text after focusing; with null Text the caret goes to 0.
    /// </summary>
    public void FocusTextBox()
    {
        TextBox.Focus();
        TextBox.CaretIndex = Text?.Length ?? 0;
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Return with either Shift key held, or any other key, is left alone here.
        if (e.Key != Key.Return
            || Keyboard.IsKeyDown(Key.LeftShift)
            || Keyboard.IsKeyDown(Key.RightShift))
        {
            return;
        }
        // With no command bound nothing runs, but the key is still marked handled and goes no
        // further.
        GenerateCommand?.Execute(null);
        e.Handled = true;
    }

    private void AiMagicTextBox_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Uses the first ScrollViewer found below this control; if there is none, wheel input is
        // left as is.
        var scrollViewer = VisualTreeHelperUtilities.FindVisualChild<ScrollViewer>(this);
        if (scrollViewer is not null)
        {
            void TextBoxPreviewMouseWheel(object _, MouseWheelEventArgs eventArgs)
            {
                // Scrolls by a tenth of the wheel delta: a 120 notch upward subtracts 12 from the
                // offset, a downward notch adds 12.
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - eventArgs.Delta / 10.0);
                // Marked handled so the wheel event goes no further once this scroll is applied.
                eventArgs.Handled = true;
            }
            scrollViewer.PreviewMouseWheel += TextBoxPreviewMouseWheel;
        }
    }
}
