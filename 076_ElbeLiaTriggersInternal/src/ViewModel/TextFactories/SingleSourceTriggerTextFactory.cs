/*
 * Turns caller-supplied panel and event strings into trigger text with one source line. Only
 * IsHyperlinkTrigger is read: hyperlink triggers get a text-titled source line with a hyperlink
 * example, others an object line with a shape example.
 */
using Zaldaren.Design;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class SingleSourceTriggerTextFactory : ITriggerTextFactory
{
    private readonly string fullText;
    private readonly string eventText;

    public SingleSourceTriggerTextFactory(string fullText, string eventText)
    {
        this.fullText = fullText;
        this.eventText = eventText;
    }

    public ITriggerText Create(ITrigger trigger)
    {
        var lineText = trigger.IsHyperlinkTrigger
            ? new TriggerWizardLineText(WizardResources.Source, Resources.Text, ExampleText.Hyperlink)
            : new ObjectTriggerWizardLineText(WizardResources.Source, ExampleText.Shape);

        return new TriggerText(
            fullText,
            new EventTriggerWizardLineText(eventText),
            [lineText]);
    }
}
