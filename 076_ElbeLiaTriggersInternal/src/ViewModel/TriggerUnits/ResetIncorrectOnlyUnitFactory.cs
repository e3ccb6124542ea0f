/*
 * Non-event unit that reads and writes the trigger's ResetIncorrectQuestionsOnly flag directly,
 * with no other side effects.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class ResetIncorrectOnlyUnitFactory : TriggerUnitFactory<bool>
    {
        protected override bool IsEventUnit => false;

        public ResetIncorrectOnlyUnitFactory(TriggerUnit<bool>.Factory factory) : base(factory)
        {
        }

        protected override bool Getter(ITrigger trigger) => trigger.ResetIncorrectQuestionsOnly;

        protected override void Setter(bool value, ITrigger trigger) => trigger.ResetIncorrectQuestionsOnly = value;
    }
}
