/*
 * Text factory for triggers without a target: every trigger gets the same fixed action text, used
 * as both the full sentence and the only wizard line, with no target lines.
 */
using System.Linq;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class NoTargetTriggerTextFactory : ITriggerTextFactory
    {
        private readonly string actionText;

        public NoTargetTriggerTextFactory(string actionText)
        {
            this.actionText = actionText;
        }

        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            return new TriggerText(this.actionText, new ActionTriggerWizardLineText(this.actionText), Enumerable.Empty<ITriggerWizardLineText>());
        }
    }
}
