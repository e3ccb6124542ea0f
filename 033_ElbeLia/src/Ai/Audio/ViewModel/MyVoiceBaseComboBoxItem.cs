/*
 * Base for entries in the voice combo box. Each subclass states whether it can be selected, and
 * IsVisible notifies listeners only when its value changes.
 */
using Zaldaren;

namespace ElbeLia.Ai.Audio.ViewModel;

internal abstract class MyVoiceBaseComboBoxItem : NotifyPropertyChangedSource
{
    public abstract bool IsSelectable { get; }

    public bool IsVisible
    {
        get => isVisible;
        set
        {
            if (isVisible == value)
            {
                return;
            }

            isVisible = value;
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Entries start visible.
    /// </summary>
    private bool isVisible = true;
}
