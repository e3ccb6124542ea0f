/*
 * Trigger unit factory whose units read and write a trigger's Data.JavaScript string. It reports
 * itself as not an event unit.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits {
	internal sealed class JavascriptUnitFactory : TriggerUnitFactory<string> {
		protected override bool IsEventUnit => false;

		public JavascriptUnitFactory(TriggerUnit<string>.Factory factory) : base(factory) {
		}

		protected override string Getter(ITrigger trigger) {
			return trigger.Data.JavaScript;
		}

		protected override void Setter(string value, ITrigger trigger) {
			trigger.Data.JavaScript = value;
		}
	}

}
