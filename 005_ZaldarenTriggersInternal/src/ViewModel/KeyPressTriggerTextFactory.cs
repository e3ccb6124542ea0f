/*
 * Supplies the fixed text set for key-press event triggers.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Resources.Properties;
using Zaldaren.Triggers.Properties;
using EventTriggerWizardLineText = Zaldaren.Triggers.Internal.StringCatalog.EventTriggerWizardLineText;
using ObjectTriggerWizardLineText = Zaldaren.Triggers.Internal.StringCatalog.ObjectTriggerWizardLineText;
using TriggerText = Zaldaren.Triggers.Internal.StringCatalog.TriggerText;
using TriggerWizardLineText = Zaldaren.Triggers.Internal.StringCatalog.TriggerWizardLineText;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class KeyPressTriggerTextFactory : ITriggerTextFactory
    {
        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            // The trigger and grouping are ignored, so every call returns the same four parts: the
            // full sentence, the event wizard line, a source line with key and plus-key
            // placeholders, and the source object line.
            return new TriggerText(
                Design.Properties.Resources.UserPressesKey,
                new EventTriggerWizardLineText(WizardResources.KeyPressEvent),
                new TriggerWizardLineText(WizardResources.Source, Properties.Resources.Key, Properties.Resources.PlusKey),
                new ObjectTriggerWizardLineText(WizardResources.KeyPressSourceObject));
        }
    }
}
