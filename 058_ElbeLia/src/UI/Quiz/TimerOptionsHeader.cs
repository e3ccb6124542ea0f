/*
 * Timer-options entry that carries a fixed label and always reports itself disabled.
 */
namespace ElbeLia.UI.Quiz;

public sealed class TimerOptionsHeader : TimerOptionsViewModel
{
    public override bool IsEnabled => false;
    public TimerOptionsHeader( string label )
    {
        Label = label;
    }
}
