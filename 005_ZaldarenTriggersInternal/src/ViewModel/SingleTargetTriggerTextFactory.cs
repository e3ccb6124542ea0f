/*
 * Builds trigger text for an action applied to a single target. It uses the stored full sentence,
 * an action line, and a line labelled with the Target resource showing the stored target title and
 * add-target text. Create ignores trigger and grouping, so the output depends only on the
 * constructor arguments.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class SingleTargetTriggerTextFactory : ITriggerTextFactory
    {
        private readonly string fullText;
        private readonly string actionText;
        private readonly string targetTitle;
        private readonly string addTargetText;

        public SingleTargetTriggerTextFactory(string fullText, string actionText, string targetTitle, string addTargetText)
        {
            this.fullText = fullText;
            this.actionText = actionText;
            this.targetTitle = targetTitle;
            this.addTargetText = addTargetText;
        }

        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            return new TriggerText(this.fullText, new ActionTriggerWizardLineText(this.actionText),
                new TriggerWizardLineText(Properties.WizardResources.Target, this.targetTitle, this.addTargetText));
        }
    }
}
