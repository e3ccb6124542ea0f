/*
 * Shows and edits the state name that a trigger tests, held as a string in a trigger unit. The
 * block counts as assigned when that string is non-empty. It then displays the name localized by
 * ShapeStateNameTranslator; otherwise it shows the unassigned label. GetOptions gathers state
 * names from the shapes listed in StatesObjectsGuids. The list opens with an unassigned entry that
 * writes null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceStateBlock : ComboBoxBlock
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

                return Design.ShapeStateNameTranslator.GetLocalName(triggerUnit.GetCurrent(Trigger), CharacterFactory.IllustratedCharacterFactory);
            }
        }

        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public override bool IsAssigned => !string.IsNullOrEmpty(triggerUnit.GetCurrent(this.Trigger));

        public SourceStateBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Guids that no longer resolve to a shape are dropped before their states are read.
            // Distinct then removes repeated entries by IStateName's own equality, so a state
            // shared by several shapes is listed once when its entries compare equal.
            IEnumerable<IStateName> stateNames = this.Trigger.StatesObjectsGuids
                .Select(guid => this.Trigger.FindShape(guid))
                .Where(shape => shape != null)
                .SelectMany(shape => shape.GetAllStateNames())
                .Distinct();

            // Each option's label is the localized name and its group is the state's Category,
            // while the change action stores the raw Name, not the localized text.
            return this.PrependUnassignedOption(this.triggerUnit, (string)null, stateNames.Select(stateName => new TriggerOption(new Design.ShapeStateName(stateName.Name).LocalName, stateName.Category, this.IsSelected(stateName), this.CreateUnitChangeAction(this.triggerUnit, stateName.Name), true)));
        }

        private bool IsSelected(IStateName stateName)
        {
            // Uses a culture-sensitive comparison, and a null current value counts as not
            // selected.
            return triggerUnit.GetCurrent(Trigger)?.Equals(stateName.Name, StringComparison.CurrentCulture) ?? false;
        }
    }
}
