/*
 * Base for voice combo box entries: holds a visibility flag that raises a change notification, and
 * lets subclasses say whether the entry can be selected.
 */
namespace ElbeLia.AI.Audio.ViewModel;

/// <summary>
///     Base item for the voice-selection combo box.
/// </summary>
internal abstract class MyVoiceBaseComboBoxItem : NotifyPropertyChangedSource
{
    public bool IsVisible
    {
        get => _visible;
        set
        {
            // Returning early on an unchanged value means no change notification is raised for it.
            if (_visible == value)
            {
                return;
            }

            _visible = value;
            NotifyPropertyChanged(nameof(IsVisible));
        }
    }

    /// <summary>
    /// Items start out visible.
    /// </summary>
    bool _visible = true;

    public abstract bool IsSelectable { get; }
}
