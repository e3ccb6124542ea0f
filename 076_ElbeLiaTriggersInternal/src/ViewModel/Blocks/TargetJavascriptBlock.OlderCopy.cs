/*
 * Editable block for a trigger's JavaScript text, read and written through the injected trigger
 * unit. It counts as assigned when the text is non-empty. Edit opens a modal JavaScript dialog and
 * applies the edited text only when the dialog reports success.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers.UI;
using JetBrains.Annotations;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks {
	internal class TargetJavascriptBlock : EditableBlock, IJavascriptBlock {
		private readonly ITriggerUnit<string> triggerUnit;

		public override string DisplayText => Resources.Javascript;

		public override EditorType EditorType => EditorType.Javascript;

		protected override System.Drawing.Color AssignedColor => TriggersListStyles.ObjectFontColor;

		protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

		public override bool IsAssigned => !string.IsNullOrEmpty(triggerUnit.GetCurrent(Trigger));

		public TargetJavascriptBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit) : base(trigger) {
			this.triggerUnit = triggerUnit;
		}

		public void Edit() {
			string current = triggerUnit.GetCurrent(Trigger);
			if (JavaScriptDialog.ShowJavaScriptDialog(ref current)) {
				// CreateUnitChangeAction returns an action, which is invoked immediately to apply
				// the new value.
				this.CreateUnitChangeAction(triggerUnit, current)();
			}
		}
	}
}
