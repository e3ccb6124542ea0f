/*
 * Edits the e-mail address a trigger targets as free text stored in a trigger unit. A null or
 * empty value counts as unassigned.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal class TargetEmailBlock : EditableBlock, IValueBlock<string>
    {
        private readonly ITriggerUnit<string> triggerUnit;

        public override string DisplayText
        {
            get
            {
                if (!this.IsAssigned)
                {
                    return Design.Properties.Resources.Unassigned;
                }
                // The assigned text comes from Trigger.Email, while IsAssigned and Value read the
                // unit.
                return Trigger.Email;
            }
        }

        public override EditorType EditorType => EditorType.String;

        public string Value
        {
            get => triggerUnit.GetCurrent(Trigger);
            // Each write builds the change action and invokes it immediately.
            set => CreateUnitChangeAction(triggerUnit, value)();
        }

        public override bool IsAssigned => !string.IsNullOrEmpty(triggerUnit.GetCurrent(this.Trigger));

        /// <summary>
        /// Assigned values use the object font colours, not the value colours.
        /// </summary>
        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        public TargetEmailBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }
    }
}
