/*
 * Event unit that reads and writes the trigger's HyperlinkTriggerText string directly, with no
 * validation of the text.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class OnHyperlinkTextUnitFactory : TriggerUnitFactory<string>
    {
        protected override bool IsEventUnit => true;

        public OnHyperlinkTextUnitFactory(TriggerUnit<string>.Factory factory) : base(factory)
        {
        }

        protected override string Getter(ITrigger trigger) => trigger.HyperlinkTriggerText;

        protected override void Setter(string value, ITrigger trigger) => trigger.HyperlinkTriggerText = value;
    }
}
