/*
 * Edits a trigger's time in seconds through a numeric editor, storing a double in a trigger unit.
 * The editor steps by 1, shows two decimal places, and is bounded from zero to the timeline's
 * length.
 */
using System;
using System.Drawing;
using Zaldaren.Design;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceTimelineTimeBlock : EditableBlock, INumericEditorBlock, IValueBlock<double>
    {
        private readonly ITriggerUnit<double> triggerUnit;

        /// <summary>
        /// Reads Trigger.TimeSeconds and keeps at most two decimals: 2.5 gives "2.5s", 3 gives "3s"
        /// and 1.234 gives "1.23s".
        /// </summary>
        public override string DisplayText => $"{Trigger.TimeSeconds:0.##}s";

        public override EditorType EditorType => EditorType.Numeric;

        public int DecimalPlaces => 2;

        public double Increment => 1;

        public double Minimum => TimeSpan.Zero.TotalSeconds;

        /// <summary>
        /// The duration is treated as milliseconds. If no timeline service or time manager is
        /// available, int.MaxValue ms is used, which is about 2147483.6 s.
        /// </summary>
        public double Maximum => TimeSpan.FromMilliseconds(ProjectFile.TimelineService?.TimeManager?.TotalDuration ?? int.MaxValue).TotalSeconds;

        public double Value
        {
            get => triggerUnit.GetCurrent(this.Trigger);
            // Setting the value builds the change action and invokes it at once.
            set => CreateUnitChangeAction(triggerUnit, value)();
        }

        public override bool IsAssigned => true;

        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public SourceTimelineTimeBlock(ITrigger trigger, ITriggerUnit<double> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }
    }
}
