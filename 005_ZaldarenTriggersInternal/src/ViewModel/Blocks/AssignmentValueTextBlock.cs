/*
 * Edits a text assignment value with a string editor. Value reads and writes through the trigger
 * unit, and the setter runs the change action at once. When the trigger's StringValue is null or
 * empty, the display falls back to the TriggerBlank resource.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class AssignmentValueTextBlock : EditableBlock, IValueBlock<string>
    {
        private readonly ITriggerUnit<string> triggerUnit;

        public override string DisplayText
        {
            get
            {
                // Display reads Trigger.StringValue directly, while Value goes through the trigger
                // unit.
                if (!string.IsNullOrEmpty(Trigger.StringValue))
                {
                    return Trigger.StringValue;
                }
                return Zaldaren.Design.Properties.Resources.TriggerBlank;
            }
        }

        public override EditorType EditorType
        {
            get { return EditorType.String; }
        }

        public override bool IsAssigned
        {
            get { return true; }
        }

        protected override Color AssignedColor { get { return TriggersListStyles.ValueFontColor; } }
        protected override Color AssignedSelectedColor { get { return TriggersListStyles.SelectedValueFontColor; } }

        public string Value
        {
            get { return triggerUnit.GetCurrent(Trigger); }
            set
            {
                CreateUnitChangeAction(triggerUnit, value)();
            }
        }

        public AssignmentValueTextBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }
    }
}
