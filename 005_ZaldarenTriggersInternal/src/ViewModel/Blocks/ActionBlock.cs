/*
 * Supplies the editable, link-styled combo box that chooses a trigger's action. With no trigger,
 * GetOptions draws candidates from the global TriggerActions list minus the unassigned entry;
 * otherwise it uses the trigger's supported actions. It then filters them through IncludeAction
 * and turns each into an option that writes an (Action, EnumName) pair through the trigger unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Triggers;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal class ActionBlock : ComboBoxBlock
    {
        /// <summary>
        /// Holds the action as a pair of enum value and name; the name tells choices apart when the
        /// enum value is Unassigned.
        /// </summary>
        private readonly ITriggerUnit<Tuple<Action, string>> triggerUnit;
        public override string DisplayText { get; }
        protected override bool IsEditable { get { return true; } }
        public override FontStyle FontStyle { get { return FontStyle.Link; } }

        public override bool IsAssigned
        {
            get { return true; }
        }

        public ActionBlock(ITrigger trigger, string displayText, ITriggerUnit<Tuple<Action, string>> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            DisplayText = displayText;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return (Trigger == null ? TriggerActions.Items.Where(value => !value.IsAction(ActionInfo.GetDescription(Design.Triggers.Action.Unassigned))) : Trigger.SupportedActions())
                .Where(value => IncludeAction(value.EnumName))
                .Select(CreateTriggerOption);
        }

        private TriggerOption CreateTriggerOption(TriggerAction value)
        {
            return new TriggerOption(
                value.Description,
                ActionGroupInfo.GetDescription(value.ActionGroup),
                IsSelected(value),
                CreateUnitChangeAction(triggerUnit, Tuple.Create(value.Action, value.EnumName)));
        }

        private bool IsSelected(TriggerAction value)
        {
            // When the current action is Unassigned, the enum cannot distinguish options, so the
            // stored name is compared with each option's EnumName instead.
            if (triggerUnit.GetCurrent(Trigger).Item1 == Design.Triggers.Action.Unassigned)
            {
                return triggerUnit.GetCurrent(Trigger).Item2 == value.EnumName;
            }
            return triggerUnit.GetCurrent(Trigger).Item1 == value.Action;
        }

        private bool IncludeAction(string actionName)
        {
            // ModuleCompletionAction is listed only if the CompleteCourseTriggerWrite feature is
            // available or the trigger already uses it, so an existing choice stays visible; the
            // two names below are always left out.
            if (actionName == Design.Triggers.Action.ModuleCompletionAction.ToString())
            {
                return FeatureExtensions.IsAvailable(Features.CompleteCourseTriggerWrite) || Trigger.Action == Design.Triggers.Action.ModuleCompletionAction;
            }

            return actionName != "FinishQuizSL" && actionName != "BlankSlideFeedbackQM";
        }
    }
}
