/*
 * The text parts of one wizard line: the line itself, its title and its add text.
 */
namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerWizardLineText
    {
        string Line { get; }
        string Title { get; }
        string AddText { get; }
    }
}
