/*
 * Sets how many of a trigger's state objects must match, as one TriggerWizardInclude value stored
 * through a trigger unit. The label is fixed at construction, and the block always reports itself
 * as assigned and editable. GetOptions makes one option per enum value, with a localized name and
 * a change action that writes that value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceStateIncludeBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<TriggerWizardInclude> triggerUnit;

        public override string DisplayText { get; }

        public override bool IsAssigned => true;

        protected override bool IsEditable => true;

        public SourceStateIncludeBlock(ITrigger trigger, string displayText, ITriggerUnit<TriggerWizardInclude> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            DisplayText = displayText;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return EnumHelper.GetValues<TriggerWizardInclude>().Select(include => new TriggerOption(GetDisplayName(include), string.Empty, this.IsSelected(include), this.CreateUnitChangeAction(this.triggerUnit, include), true));
        }

        private bool IsSelected(TriggerWizardInclude include)
        {
            return triggerUnit.GetCurrent(Trigger).Equals(include);
        }

        /// <summary>
        /// All, AtLeastOne and None map to resource strings.
        /// </summary>
        private static string GetDisplayName(TriggerWizardInclude include)
        {
            switch (include)
            {
                case TriggerWizardInclude.All:
                    return Design.Properties.Resources.All;
                case TriggerWizardInclude.AtLeastOne:
                    return Design.Properties.Resources.AtLeastOne;
                case TriggerWizardInclude.None:
                    return Design.Properties.Resources.None;
                default:
                    // Any other value throws. A member added to TriggerWizardInclude needs a case
                    // here, or enumerating GetOptions will fail.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
