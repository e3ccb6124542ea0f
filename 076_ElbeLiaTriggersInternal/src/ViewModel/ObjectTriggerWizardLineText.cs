/*
 * Wizard line text whose label is fixed to the design library's Object resource.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ObjectTriggerWizardLineText : TriggerWizardLineText
{
    public ObjectTriggerWizardLineText(string line, string placeholderText) : base(line, Zaldaren.Design.Properties.Resources.Object, placeholderText)
    {
    }
}
