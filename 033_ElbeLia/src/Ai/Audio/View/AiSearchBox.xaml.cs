/*
 * Search box control whose Text can be bound two-way and can be cleared, with focus helpers that
 * delegate to its inner box.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ElbeLia.Ai.Audio.View;

public partial class AiSearchBox
{
    /// <summary>
    /// Defaults to an empty string, binds two-way without being asked, and pushes every keystroke
    /// to the source rather than waiting for focus loss.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(AiSearchBox),
            new FrameworkPropertyMetadata(string.Empty)
            {
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                BindsTwoWayByDefault = true
            });

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public AiSearchBox() => InitializeComponent();

    public Task FocusTextBoxAsync() => this.SearchBox.FocusTextBoxOnceInVisualTreeAsync();

    /// <summary>
    /// Clearing goes through the Text property so bound sources also get the empty string, then
    /// focus returns to the inner box.
    /// </summary>
    private void Clear(object sender, RoutedEventArgs e)
    {
        this.Text = string.Empty;
        this.SearchBox.Focus();
    }
    
}
