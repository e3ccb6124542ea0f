/*
 * Wraps one player timer format as a checkable menu entry, taking its label, tooltip and icon from
 * the format.
 */
using Zaldaren.Design.Publish.Player;
using ElbeLia.Shared.Properties;
using Zaldaren.Wpf;

namespace ElbeLia.UI.Quiz;

public sealed class PlayerTimerFormatViewModel : TimerOptionsViewModel
{
    public PlayerTimerFormat Format { get; }

    public string SectionAccessibilityPrefix => Resources.Display;

    /// <summary>
    /// The icon is converted anew on each read rather than cached.
    /// </summary>
    public System.Windows.Media.Imaging.BitmapImage Icon => Format.ToMenuIcon().ToBitmapImage();

    public string ToolTip { get; }

    public PlayerTimerFormatViewModel(PlayerTimerFormat format, bool isChecked)
    {
        Format = format;
        IsChecked = isChecked;
        Label = format.ToDisplayString();
        ToolTip = format.ToToolTip();
    }
}
