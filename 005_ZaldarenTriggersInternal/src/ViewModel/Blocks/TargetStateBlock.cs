/*
 * Lets the user pick the state name a trigger sets, from a combo list. When the trigger's
 * SetShapeStateGuid finds a shape, the options are that shape's state names. When it finds none
 * and the trigger's FrameStateGuid is the next or previous button trigger Guid, the player-control
 * state table is used instead. Otherwise the list is empty. The chosen name is a string read and
 * written through the trigger unit, while IsAssigned checks the trigger's SetShapeStateName
 * directly.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetStateBlock : ComboBoxBlock
    {
        #region Fields

        /// <summary>
        /// Reads and writes the stored state name.
        /// </summary>
        private readonly ITriggerUnit<string> triggerUnit;

        #endregion

        public TargetStateBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit)
            : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        /// <summary>
        /// The stored name is translated with ShapeStateNameTranslator and the illustrated
        /// character factory. The Unassigned text is shown whenever IsAssigned is false.
        /// </summary>
        public override string DisplayText
        {
            get
            {
                if (!IsAssigned)
                {
                    return Design.Properties.Resources.Unassigned;
                }
                return ShapeStateNameTranslator.GetLocalName(triggerUnit.GetCurrent(Trigger), CharacterFactory.IllustratedCharacterFactory);
            }
        }

        /// <summary>
        /// Assigned text uses the value font colors, not the object colors.
        /// </summary>
        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public override bool IsAssigned
        {
            get
            {
                // With no shape found, any non-empty stored name counts as assigned. With a shape,
                // the name must equal one of the shape's state names using ordinal, case-sensitive
                // string.Equals.
                var shape = Trigger.FindShape(Trigger.SetShapeStateGuid);
                return shape == null
                    ? !string.IsNullOrEmpty(Trigger.SetShapeStateName)
                    : shape.GetAllStateNames().Any(name => name.Name.Equals(Trigger.SetShapeStateName));
            }
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var shape = Trigger.FindShape(Trigger.SetShapeStateGuid);
            if (shape != null)
            {
                // Each option shows the localized name and uses the state's category as its second
                // text. The raw name is what gets compared and stored.
                return shape.GetAllStateNames()
                            .Select(stateName => new TriggerOption(new ShapeStateName(stateName.Name).LocalName, stateName.Category,
                                                                   IsSelected(stateName.Name),
                                                                   CreateUnitChangeAction(triggerUnit, stateName.Name)));
            }

            // This is reached only when no shape is found, so a found shape takes priority over
            // the player-control states.
            if (new[] { TriggerCollection.nextbuttonTriggerGuid, TriggerCollection.PrevButtonTriggerGuid }.Contains(Trigger.FrameStateGuid))
            {
                // Each key/value entry gives one option: the key is stored and compared, and the
                // value is shown.
                return TriggerPlayerControls.StatesForPlayerControls.Select(state =>
                                                                                new TriggerOption(state.Value, string.Empty, IsSelected(state.Key),
                                                                                                  CreateUnitChangeAction(triggerUnit, state.Key)));
            }

            // With no shape and no matching button Guid, the list is empty.
            return Enumerable.Empty<ITriggerOption>();
        }

        /// <summary>
        /// A null stored name gives false instead of throwing.
        /// </summary>
        private bool IsSelected(string stateName)
        {
            return triggerUnit.GetCurrent(Trigger)?.Equals(stateName) ?? false;
        }
    }
}
