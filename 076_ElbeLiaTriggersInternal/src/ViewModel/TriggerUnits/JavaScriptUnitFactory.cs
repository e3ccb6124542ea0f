/*
 * Exposes the trigger's JavaScript text as a non-event string unit. Both accessors go straight to
 * trigger.Data.JavaScript with no checks or trimming.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class JavaScriptUnitFactory : TriggerUnitFactory<string>
    {
        protected override bool IsEventUnit => false;

        public JavaScriptUnitFactory(TriggerUnit<string>.Factory factory) : base(factory)
        {
        }

        protected override string Getter(ITrigger trigger) => trigger.Data.JavaScript;

        protected override void Setter(string value, ITrigger trigger) => trigger.Data.JavaScript = value;
    }
}
