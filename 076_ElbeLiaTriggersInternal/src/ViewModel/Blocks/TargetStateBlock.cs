/*
 * Offers and shows the state name a trigger sets on its target. States come from the target shape
 * found by SetShapeStateGuid, or from the player-control state table when the frame state guid is
 * a navigation button. Under the NOT operator, only toggle states are listed. The stored value is
 * the raw state name, and DisplayText translates it for display.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using Zaldaren.ThreeSixty.Facade;
using Properties_Resources=Zaldaren.Design.Properties.Resources;

#endregion

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetStateBlock : ComboBoxBlock
    {
        #region Fields
        /// <summary>
        /// Holds the raw state name; the options' change actions write state keys or names through
        /// it.
        /// </summary>
        private readonly ITriggerUnit<string> triggerUnit;
        #endregion

        #region Properties
        public override string DisplayText
        {
            get
            {
                if(!IsAssigned)
                {
                    return Properties_Resources.Unassigned;
                }

                // The stored name is localized through the translator with the
                // illustrated-character factory before display.
                return
                    ShapeStateNameTranslator
                        .GetLocalName(triggerUnit.GetCurrent(Trigger), Factory.CharacterFactory.IllustratedCharacterFactory);
            }
        }
        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;
        /// <summary>
        /// Computed once in the constructor, so later edits to the state name do not change it on
        /// this instance.
        /// </summary>
        public override bool IsAssigned { get; }
        #endregion

        #region Constructors
        public TargetStateBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit)
            : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            IsAssigned = GetIsAssigned();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shape states take precedence over navigation-button states. If neither source applies,
        /// the list is empty.
        /// </summary>
        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Standard objects
            var shape = Trigger.FindShape(Trigger.SetShapeStateGuid);
            if (shape != null)
            {
                // With StateOperators.NOTAssignment, the list is narrowed to names that
                // ShapeStatesHelpers treats as toggle states. Shape options are localized,
                // categorized and then sorted by SortShapeStates.
                return
                    (Trigger.SetStateOperator == StateOperators.NOTAssignment
                            ? shape.GetAllStateNames().Where(name => ShapeStatesHelpers.IsToggleState(name.Name))
                            : shape.GetAllStateNames())
                    .Select(stateName => new TriggerOption(new ShapeStateName(stateName.Name).LocalName,
                        stateName.Category, IsSelected(stateName.Name),
                        CreateUnitChangeAction(triggerUnit, stateName.Name), true)).SortShapeStates();
            }

            // Nav buttons
            if(TriggerObjectHelper.IsNavigationButtonGuid(Trigger.FrameStateGuid))
            {
                // Player-control entries store the dictionary key but display its value, get no
                // category and keep the table's order.
                return (Trigger.SetStateOperator == StateOperators.NOTAssignment
                            ? TriggerPlayerControls.StatesForPlayerControls.Where(state =>
                                ShapeStatesHelpers.IsToggleState(state.Key))
                            : TriggerPlayerControls.StatesForPlayerControls).Select(state
                    => new TriggerOption(state.Value, string.Empty, IsSelected(state.Key),
                        CreateUnitChangeAction(triggerUnit, state.Key), true));
            }

            return Enumerable.Empty<ITriggerOption>();
        }

        /// <summary>
        /// Without a shape, any non-empty name counts as assigned, which covers navigation-button
        /// states. With a shape, the name must be one of that shape's states.
        /// </summary>
        private bool GetIsAssigned()
        {
            var shape = Trigger.FindShape(Trigger.SetShapeStateGuid);
            if(shape == null)
            {
                return !string.IsNullOrEmpty(Trigger.SetShapeStateName);
            }
            return shape.GetAllStateNames().Any(name => name.Name.Equals(Trigger.SetShapeStateName));
        }

        private bool IsSelected(string stateName)
        {
            // A null current value selects nothing.
            return triggerUnit.GetCurrent(Trigger)?.Equals(stateName) ?? false;
        }
        #endregion
    }
}
