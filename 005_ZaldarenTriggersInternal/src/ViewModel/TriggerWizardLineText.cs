/*
 * Immutable holder for one wizard line's text, title and add text, all set once through the
 * constructor.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class TriggerWizardLineText : ITriggerWizardLineText
    {
        public string Line { get; }

        public string Title { get; }

        public string AddText { get; }

        public TriggerWizardLineText(string line, string title, string addText)
        {
            this.Title = title;
            this.Line = line;
            this.AddText = addText;
        }
    }
}
