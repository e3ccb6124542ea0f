using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.Ai.Audio.View;

/// <summary>
/// Focus for a text box that may not be shown yet (in a popup that is just opening).
/// </summary>
internal static class TextBoxFocusExtensions
{
    /// <summary>
    /// Focuses the box now when it is loaded, else once it is: the task ends when it has focus.
    /// </summary>
    public static Task FocusTextBoxOnceInVisualTreeAsync(this TextBox textBox)
    {
        if (textBox.IsLoaded)
        {
            textBox.Focus();
            return Task.CompletedTask;
        }

        var focused = new TaskCompletionSource<bool>();
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            textBox.Loaded -= OnLoaded;
            textBox.Focus();
            focused.TrySetResult(true);
        }

        textBox.Loaded += OnLoaded;
        return focused.Task;
    }
}
