/*
 * Exposes a numeric assignment value to a numeric editor. Value reads the current number through
 * the trigger unit. Its setter builds the unit change action and runs it at once, so edits take
 * the same path as combo-box choices. DisplayText formats the value in the current culture.
 */
using System.Drawing;
using Zaldaren.Design.Triggers;
using Globalization = System.Globalization;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal class AssignmentValueNumericBlock : EditableBlock, INumericEditorBlock
    {
        private readonly ITriggerUnit<double> triggerUnit;

        public override string DisplayText { get { return Value.ToString(Globalization.CultureInfo.CurrentCulture); } }

        public override EditorType EditorType
        {
            get { return EditorType.Numeric; }
        }
        public double Value
        {
            get { return triggerUnit.GetCurrent(Trigger); }
            set
            {
                CreateUnitChangeAction(triggerUnit, value)();
            }
        }

        /// <summary>
        /// By default the editor allows two decimals, steps of 1 and the full double range;
        /// subclasses override these to narrow input.
        /// </summary>
        public virtual int DecimalPlaces { get { return 2; } }
        public virtual double Increment { get { return 1; } }
        public virtual double Minimum { get { return double.MinValue; } }
        public virtual double Maximum { get { return double.MaxValue; } }

        public override bool IsAssigned { get { return true; } }

        protected override Color AssignedColor { get { return TriggersListStyles.ValueFontColor; } }
        protected override Color AssignedSelectedColor { get { return TriggersListStyles.SelectedValueFontColor; } }

        public AssignmentValueNumericBlock(ITrigger trigger, ITriggerUnit<double> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }
    }
}
