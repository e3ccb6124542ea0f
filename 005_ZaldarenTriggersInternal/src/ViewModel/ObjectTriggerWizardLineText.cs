/*
 * A wizard line fixed to the object placeholder and the add-object label.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectTriggerWizardLineText : TriggerWizardLineText
    {
        public ObjectTriggerWizardLineText(string line) : base(line, Design.Properties.Resources.Object, Properties.Resources.PlusObject)
        {
        }
    }
}
