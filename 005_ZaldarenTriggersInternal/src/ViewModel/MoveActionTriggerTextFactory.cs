/*
 * Supplies the fixed text set for move triggers, whatever trigger or grouping is passed in.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Resources.Properties;
using Zaldaren.Triggers.Properties;
using ActionTriggerWizardLineText = Zaldaren.Triggers.Internal.StringCatalog.ActionTriggerWizardLineText;
using TriggerText = Zaldaren.Triggers.Internal.StringCatalog.TriggerText;
using TriggerWizardLineText = Zaldaren.Triggers.Internal.StringCatalog.TriggerWizardLineText;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class MoveActionTriggerTextFactory : ITriggerTextFactory
    {
        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            // The two wizard lines ask first for the object to move and then for the path along
            // which it moves, each with its own plus-placeholder text.
            return new TriggerText(Design.Properties.Resources.Move,
                new ActionTriggerWizardLineText(WizardResources.MoveAction),
                new TriggerWizardLineText(WizardResources.TargetAlong, Design.Properties.Resources.Object, Properties.Resources.PlusObject),
                new TriggerWizardLineText(WizardResources.TargetPath, Zaldaren.Resources.Properties.Resources.Path, Properties.Resources.PlusPath));
        }
    }
}
