/*
 * Base view model for timer-option entries. It holds a label that only subclasses set, and a
 * checked state that raises a change notification only when the value actually changes.
 */
namespace ElbeLia.UI.Quiz;

public abstract class TimerOptionsViewModel : NotifyPropertyChangedSource
{
    private bool isChecked;

    public bool IsChecked
    {
        get => isChecked;
        set
        {
            if ( value == isChecked )
            {
                return;
            }

            isChecked = value;

            NotifyPropertyChanged( nameof( IsChecked ) );
        }
    }

    public virtual bool IsEnabled => true;

    public string Label { get; protected set; }

    protected TimerOptionsViewModel()
    {
    }

}
