/*
 * Timer-options entry with no label that always reports itself disabled.
 */
namespace ElbeLia.UI.Quiz;

public sealed class TimerOptionsMenuSeparatorViewModel : TimerOptionsViewModel
{
    public override bool IsEnabled => false;
    public TimerOptionsMenuSeparatorViewModel()
    {
    }
}
