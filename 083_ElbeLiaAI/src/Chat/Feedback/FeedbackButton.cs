/*
 * Holds bindable state for one feedback button: the icon, tooltip and command are set once at
 * creation, while selection and enabled state can change later.
 */
using System.Windows.Input;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Chat.Feedback;

internal class FeedbackButton : NotifyPropertyChangedSource
{
    private bool isSelected;
    /// <summary>
    /// Starts as true, so a new button is enabled until something turns it off.
    /// </summary>
    private bool isEnabled = true;

    public IconType IconType { get; init; }

    public string ToolTip { get; init; }

    public bool IsSelected
    {
        get => isSelected;
        set => SetField(ref isSelected, value);
    }

    public bool IsEnabled
    {
        get => isEnabled;
        set => SetField(ref isEnabled, value);
    }

    public ICommand Command { get; init; }
}
