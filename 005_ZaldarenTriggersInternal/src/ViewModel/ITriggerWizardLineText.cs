/*
 * Holds a wizard line's text, its title and its add text.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerWizardLineText
    {
        string Line { get; }

        string Title { get; }

        string AddText { get; }
    }
}
