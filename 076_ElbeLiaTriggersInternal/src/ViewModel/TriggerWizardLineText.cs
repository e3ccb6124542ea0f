
/*
 * Immutable holder of a wizard line's Line, Title and AddText strings, each set once in the
 * constructor.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;

internal class TriggerWizardLineText : ITriggerWizardLineText {
    public string Line { get; }
    public string Title { get; }
    public string AddText { get; }

    public TriggerWizardLineText(string line, string title, string addText) {
        Title = title;
        Line = line;
        AddText = addText;
    }
}
