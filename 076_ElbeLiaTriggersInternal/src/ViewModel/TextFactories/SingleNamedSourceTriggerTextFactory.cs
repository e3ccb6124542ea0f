/*
 * Produces fixed text for event triggers with one source, using strings supplied by the caller.
 * The trigger argument is not read, so every call gives the same wording.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class SingleNamedSourceTriggerTextFactory : ITriggerTextFactory
{
    private readonly string fullText;
    private readonly string eventText;
    private readonly string objectTypeName;
    private readonly string createObjectText;

    public SingleNamedSourceTriggerTextFactory(string fullText, string eventText, string objectTypeName,
        string createObjectText)
    {
        this.fullText = fullText;
        this.eventText = eventText;
        this.objectTypeName = objectTypeName;
        this.createObjectText = createObjectText;
    }

    public ITriggerText Create(ITrigger trigger)
    {
        // objectTypeName and createObjectText fill the second and third slots of the source line,
        // after the shared Source text.
        var lineText = new TriggerWizardLineText(WizardResources.Source, objectTypeName, createObjectText);

        return new TriggerText(
            fullText,
            new EventTriggerWizardLineText(eventText),
            [lineText]);
    }
}
