/*
 * Non-event unit that reads and writes the trigger's ReviewOnlyIncorrectQuestions flag directly,
 * with no other side effects.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class ReviewIncorrectOnlyUnitFactory : TriggerUnitFactory<bool>
    {
        protected override bool IsEventUnit => false;

        public ReviewIncorrectOnlyUnitFactory(TriggerUnit<bool>.Factory factory) : base(factory)
        {
        }

        protected override bool Getter(ITrigger trigger) => trigger.ReviewOnlyIncorrectQuestions;

        protected override void Setter(bool value, ITrigger trigger) => trigger.ReviewOnlyIncorrectQuestions = value;
    }
}
