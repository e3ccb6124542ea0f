/*
 * Defines the blocks of a trigger sentence that pick an action, an animation, an assignment
 * operator, an assignment value or a source variable. Each block reads its current choice through
 * an ITriggerUnit. Combo-box blocks build a list of TriggerOption entries whose change actions
 * write the picked value back through the same unit. Action lists for both ActionBlock and
 * AssignmentOperatorAndActionBlock come from ActionTriggerOptionBuilder, which takes the change
 * and selection logic as callbacks. Several blocks look up the trigger's left-hand variable via
 * Trigger.GetVariable(Trigger.VariableGuid) to decide whether they can be edited and which options
 * fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Model.Text;
using Zaldaren.Triggers;
using Zaldaren.Design.Triggers;
using Zaldaren;
using Action = Zaldaren.Design.Triggers.Action;
using Enums = Zaldaren.Enums;
using Zaldaren.Text;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal class ActionBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<(Action action, string name)> triggerUnit;

        public sealed override string DisplayText { get; }

        public override FontStyle FontStyle => FontStyle.Link;

        public sealed override bool IsAssigned => true;

        public ActionBlock(ITrigger trigger, string displayText, ITriggerUnit<(Action action, string name)> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
            // The display text is fixed here and does not follow later changes to the unit.
            DisplayText = displayText;
        }

        /// <summary>
        /// Two callbacks keep the builder independent of this block: one turns a picked (action,
        /// name) pair into a change through triggerUnit, and the other marks the entry matching the
        /// current value.
        /// </summary>
        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return ActionTriggerOptionBuilder.Create(
                Trigger,
                (value) => CreateUnitChangeAction(triggerUnit, value),
                action => IsSelected(action, Trigger, triggerUnit));
        }

        /// <summary>
        /// When the current action is noAction, the pair is matched by name against EnumName;
        /// otherwise it is matched by the action value. For example, a current value of (noAction,
        /// "X") selects the option whose EnumName is "X", while (adjustVar, any name) selects the
        /// option whose Action is adjustVar.
        /// </summary>
        private static bool IsSelected(TriggerAction value, ITrigger trigger, ITriggerUnit<(Action action, string name)> triggerUnit)
        {
            return triggerUnit.GetCurrent(trigger).action == Action.noAction
                       ? triggerUnit.GetCurrent(trigger).name == value.EnumName
                       : triggerUnit.GetCurrent(trigger).action == value.Action;
        }
    }

    internal static class ActionTriggerOptionBuilder
    {
        /// <summary>
        /// The result is a deferred query, so both callbacks run again on each enumeration and the
        /// selection state reflects the unit at that moment, not at the time Create was called.
        /// </summary>
        internal static IEnumerable<ITriggerOption> Create(
            ITrigger trigger,
            Func<(Action action, string name), System.Action> createUnitChangeAction,
            Func<TriggerAction, bool> isSelectedFunc)
        {
            // Without a trigger, the full global action list is offered minus noAction; with one,
            // only what the trigger reports as supported is offered.
            var options = trigger == null
                              ? Zaldaren.Design.Triggers.TriggerActions.Items.Where(value => value.Action != Action.noAction)
                              : trigger.SupportedActions();

            var filteredOptions = options.Where(value => IncludeAction(value.Action));

            IEnumerable<TriggerOption> triggerOptions =
                from action in filteredOptions
                select CreateTriggerOption(action, createUnitChangeAction, isSelectedFunc(action));

            return triggerOptions;
        }

        /// <summary>
        /// Builds one entry: the action's description is its display text, and the description of
        /// its action group is the second text. The change action is created now for the (Action,
        /// EnumName) pair.
        /// </summary>
        private static TriggerOption CreateTriggerOption(TriggerAction value, Func<(Action action, string name), System.Action> createUnitChangeAction, bool isSelected)
        {
            var triggerOption = new TriggerOption(
                value.Description,
                ActionGroupInfo.GetDescription(value.ActionGroup),
                isSelected,
                createUnitChangeAction((value.Action, value.EnumName)),
                true);
            return triggerOption;
        }

        /// <summary>
        /// The switch has only the discard arm, so every action passes and the filter in Create
        /// keeps all options.
        /// </summary>
        private static bool IncludeAction(Action action)
        {
            return action switch
            {
                _ => true
            };
        }
    }

    internal sealed class AdjustVariableActionBlock(ITrigger trigger, string displayText, ITriggerUnit<(Action action, string name)> triggerUnit)
        : ActionBlock(trigger, displayText, triggerUnit)
    {
        /// <summary>
        /// Behaves the same as ActionBlock; only the assigned text colour differs.
        /// </summary>
        protected override System.Drawing.Color AssignedColor => TriggersListStyles.ItemFontColor;
    }

    internal sealed class AnimationBlock : ComboBoxBlock
    {
        private readonly Guid shapeGuid;
        private readonly ITriggerUnit<Guid> triggerUnit;

        /// <summary>
        /// Recomputed on every read from the unit's current Guid.
        /// </summary>
        public override string DisplayText => GetDisplayText(triggerUnit.GetCurrent(Trigger));

        public override bool IsAssigned { get; }

        protected override System.Drawing.Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public AnimationBlock(ITrigger trigger, Guid shapeGuid, ITriggerUnit<Guid> triggerUnit) : base(trigger)
        {
            this.shapeGuid = shapeGuid;
            this.triggerUnit = triggerUnit;
            // Set once from the display text at construction, so it does not follow later reads of
            // DisplayText. It is false when the shape is missing or the Guid matches nothing on
            // it.
            IsAssigned = !DisplayText.Equals(Zaldaren.Design.Properties.Resources.Unassigned);
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // If the shape is not found, each of the three sequences below is null and is replaced
            // by an empty one, leaving only the unassigned entry.
            IShape shape = Trigger.FindShape(shapeGuid);

            IEnumerable<TriggerOption> animations = shape?.Animations.Select(animation =>
            {
                // Regular animations are keyed by the Guid of their animation type, so the value
                // stored for them is that type Guid rather than a per-animation Guid.
                Guid guid = animation.AnimationType.GetGuid();

                return new TriggerOption(
                    GetDisplayText(guid),
                    string.Format(Zaldaren.Design.Properties.Resources.AnimationsOnX, shape.DisplayName),
                    IsSelected(guid),
                    CreateUnitChangeAction(triggerUnit, guid));
            });

            IEnumerable<ITriggerOption> animationOptions = animations ?? System.Linq.Enumerable.Empty<ITriggerOption>();

            IEnumerable<TriggerOption> motionPaths = shape?.MotionPaths.Select(motionPath =>
                                                                                new TriggerOption(
                                                                                    motionPath.DisplayName,
                                                                                    string.Format(Zaldaren.Design.Properties.Resources.MotionPathsOnX, shape.DisplayName),
                                                                                    IsSelected(motionPath.Guid),
                                                                                    CreateUnitChangeAction(triggerUnit, motionPath.Guid)));

            IEnumerable<ITriggerOption> motionPathOptions = motionPaths ?? System.Linq.Enumerable.Empty<ITriggerOption>();

            IEnumerable<TriggerOption> emphasisAnimations = shape?.EmphasisAnimations.Select(emphasisAnimation =>
                new TriggerOption(
                    emphasisAnimation.EmphasisType.GetLocalizedDescription(),
                    string.Format(Zaldaren.Design.Properties.Resources.EmphasisAnimationsOnX, shape.DisplayName),
                    IsSelected(emphasisAnimation.Guid),
                    CreateUnitChangeAction(triggerUnit, emphasisAnimation.Guid)));

            IEnumerable<ITriggerOption> emphasisAnimationOptions = emphasisAnimations ?? System.Linq.Enumerable.Empty<ITriggerOption>();

            // Sorting runs over the merged list by display name, so entries of the three groups
            // interleave; the group text on each entry still tells them apart.
            IEnumerable<ITriggerOption> options = animationOptions
                                                  .Concat(motionPathOptions)
                                                  .Concat(emphasisAnimationOptions)
                                                  .OrderBy(option => option.DisplayName, new NaturalStringComparer());

            // Guid.Empty is the value stored when the unassigned entry is picked. It is added
            // after sorting, so it is not sorted in among the others.
            return PrependUnassignedOption(triggerUnit, Guid.Empty, options);
        }

        private bool IsSelected(Guid triggerAnimationGuid)
        {
            return triggerUnit.GetCurrent(Trigger) == triggerAnimationGuid;
        }

        /// <summary>
        /// Resolves a stored Guid to text in a fixed order: missing shape, entrance type, exit
        /// type, emphasis Guid, then motion path Guid. It falls back to the Unassigned text, which
        /// also covers Guid.Empty and Guids no longer on the shape.
        /// </summary>
        private string GetDisplayText(Guid guid)
        {
            IShape shape = Trigger.FindShape(shapeGuid);

            if (shape == null)
            {
                return Zaldaren.Design.Properties.Resources.Unassigned;
            }

            // The entrance label is used only if the shape still has an entrance animation;
            // otherwise the Guid falls through to the later lookups.
            if (guid.Equals(AnimationType.Entrance.GetGuid()) &&
                shape.Animations.Any(animation => animation.AnimationType == AnimationType.Entrance))
            {
                return Zaldaren.Design.Properties.Resources.AnimationCompleteEntrance.ChangeCase(Enums.TextCase.Title);
            }

            if (guid.Equals(AnimationType.Exit.GetGuid()) &&
                shape.Animations.Any(animation => animation.AnimationType == AnimationType.Exit))
            {
                return Zaldaren.Design.Properties.Resources.AnimationCompleteExit.ChangeCase(Enums.TextCase.Title);
            }

            // SingleOrDefault throws if two emphasis animations share the Guid, so Guids must be
            // unique per shape.
            IEmphasisAnimation emphasisAnimation = shape.EmphasisAnimations.SingleOrDefault(animation => animation.Guid.Equals(guid));
            if (emphasisAnimation != null)
            {
                return emphasisAnimation.EmphasisType.GetLocalizedDescription();
            }

            IMotionPath motionPath = shape.MotionPaths.SingleOrDefault(path => path.Guid.Equals(guid));

            return motionPath?.DisplayName ?? Zaldaren.Design.Properties.Resources.Unassigned;
        }
    }

    internal sealed class AssignmentOperatorAndActionBlock : AssignmentOperatorBlock
    {
        private readonly ITriggerUnit<(Action action, string name)> triggerActionUnit;

        public sealed override string DisplayText { get; }

        public AssignmentOperatorAndActionBlock(
            ITrigger trigger,
            string displayText,
            ITriggerUnit<Enums.Operators> triggerOperatorUnit,
            ITriggerUnit<(Action action, string name)> triggerActionUnit) : base(trigger, displayText, triggerOperatorUnit)
        {
            this.triggerActionUnit = triggerActionUnit;
            DisplayText = displayText;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Action entries are never shown as selected. Picking one writes the action unit
            // through CreateTriggerChangeAction instead of the operator unit.
            IEnumerable<ITriggerOption> triggerActionOptions = ActionTriggerOptionBuilder.Create(
                Trigger,
                value => CreateTriggerChangeAction(_ => triggerActionUnit.SetValue(Trigger, value)),
                _ => false);

            // Operator entries come first in their own sorted order and action entries follow
            // unsorted. If no variable is set, the base returns nothing and only the action
            // entries remain.
            return base.GetOptions().Concat(triggerActionOptions);
        }
    }

    internal class AssignmentOperatorBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<Enums.Operators> triggerOperatorUnit;

        public override string DisplayText { get; }

        public override bool IsEditable { get; }

        public sealed override bool IsAssigned => true;

        public override FontStyle FontStyle => FontStyle.Link;

        public AssignmentOperatorBlock(ITrigger trigger, string displayText, ITriggerUnit<Enums.Operators> triggerOperatorUnit) : base(trigger)
        {
            this.triggerOperatorUnit = triggerOperatorUnit;
            DisplayText = displayText;
            // Evaluated once: the block is editable only if the trigger's variable Guid resolved
            // at construction time.
            IsEditable = Trigger.GetVariable(Trigger.VariableGuid) != null;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // The variable is looked up again so the list matches the variable as it is when the
            // list is built; without one there is nothing to offer.
            IVariableWrapper variable = Trigger.GetVariable(Trigger.VariableGuid);

            if (variable == null)
            {
                return System.Linq.Enumerable.Empty<ITriggerOption>();
            }

            // Every enum value is tested against the variable, so only operators allowed for it
            // are listed.
            IEnumerable<TriggerOption> options =
                from value in Enum.GetValues<Enums.Operators>()
                where TriggerObjectHelper.OperatorValidForVariableAssignment(value, variable)
                select new TriggerOption(value.GetDisplayName(), string.Empty, IsSelected(value), CreateUnitChangeAction(triggerOperatorUnit, value));

            return options.OrderBy(option => option.DisplayName, new NaturalStringComparer());
        }

        private bool IsSelected(Enums.Operators value)
        {
            return triggerOperatorUnit.GetCurrent(Trigger) == value;
        }
    }

    internal sealed class AssignmentValueBooleanBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<bool> triggerUnit;

        /// <summary>
        /// Reads Trigger.BoolValue directly rather than going through triggerUnit.
        /// </summary>
        public override string DisplayText => Zaldaren.Design.Triggers.UI.BooleanInfo.ToLocalizedString(Trigger.BoolValue);

        public override bool IsAssigned => true;

        protected override System.Drawing.Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public AssignmentValueBooleanBlock(ITrigger trigger, ITriggerUnit<bool> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Exactly one of the two entries is selected, because the second flag is the negation
            // of the first.
            return new List<ITriggerOption>
                   {
                       new TriggerOption(
                           Zaldaren.Design.Triggers.UI.BooleanInfo.ToLocalizedString(true),
                           string.Empty,
                           triggerUnit.GetCurrent(Trigger),
                           CreateUnitChangeAction(triggerUnit, true)),
                       new TriggerOption(
                           Zaldaren.Design.Triggers.UI.BooleanInfo.ToLocalizedString(false),
                           string.Empty,
                           !triggerUnit.GetCurrent(Trigger),
                           CreateUnitChangeAction(triggerUnit, false))
                   };
        }
    }

    internal class AssignmentValueNumericBlock : EditableBlock, INumericEditorBlock
    {
        private readonly ITriggerUnit<double> triggerUnit;

        /// <summary>
        /// Shows up to two decimals with trailing zeros dropped, in the current culture. For
        /// example, 3.14159 becomes "3.14", 2.50 becomes "2.5" and 4 becomes "4"; in a culture with
        /// a comma separator, 3.14159 shows as "3,14".
        /// </summary>
        public override string DisplayText => Value.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture);

        public sealed override EditorType EditorType => EditorType.Numeric;

        /// <summary>
        /// By default the editor allows the whole double range with two decimals and a step of 1.
        /// </summary>
        public virtual int DecimalPlaces => 2;

        public virtual double Increment => 1;

        public virtual double Minimum => double.MinValue;

        public virtual double Maximum => double.MaxValue;

        public sealed override bool IsAssigned => true;

        protected override System.Drawing.Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public double Value
        {
            get => triggerUnit.GetCurrent(Trigger);
            // Setting the value applies the change right away by invoking the unit's change
            // action.
            set => CreateUnitChangeAction(triggerUnit, value).Invoke();
        }

        public AssignmentValueNumericBlock(ITrigger trigger, ITriggerUnit<double> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }
    }

    internal sealed class AssignmentValueNumericRandomBlock(ITrigger trigger, ITriggerUnit<double> triggerUnit)
        : AssignmentValueNumericBlock(trigger, triggerUnit)
    {
        /// <summary>
        /// Restricts input to whole numbers from 0 to int.MaxValue.
        /// </summary>
        public override int DecimalPlaces => 0;

        public override double Increment => 1;

        public override double Minimum => 0;

        public override double Maximum => int.MaxValue;
    }

    internal sealed class AssignmentValueTextBlock : EditableBlock, IValueBlock<string>
    {
        private readonly ITriggerUnit<string> triggerUnit;

        /// <summary>
        /// Null or empty text shows the TriggerBlank resource instead. The shown text comes from
        /// Trigger.StringValue, while Value goes through the unit.
        /// </summary>
        public override string DisplayText => !string.IsNullOrEmpty(Trigger.StringValue) ? Trigger.StringValue : Zaldaren.Design.Properties.Resources.TriggerBlank;

        public sealed override EditorType EditorType => EditorType.String;

        public sealed override bool IsAssigned => true;

        protected override System.Drawing.Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public string Value
        {
            get => triggerUnit.GetCurrent(Trigger);
            set => CreateUnitChangeAction(triggerUnit, value).Invoke();
        }

        public AssignmentValueTextBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }
    }

    internal sealed class AssignmentVariableBlock : VariableBlockBase
    {
        public override string DisplayText => SelectedVariable?.Name ?? Zaldaren.Design.Properties.Resources.Unassigned;
        public override bool IsEditable { get; }
        public override bool IsAssigned => SelectedVariable != null;

        protected override System.Drawing.Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        /// <summary>
        /// Captured once at construction, so DisplayText and IsAssigned show the variable as it was
        /// when the block was built.
        /// </summary>
        private Zaldaren.Design.Triggers.IVariable SelectedVariable { get; }

        /// <summary>
        /// Variables created from this block are limited to the left-hand variable's data type; the
        /// value is null when no left-hand variable exists.
        /// </summary>
        protected override Enums.VariableDataType? VariableCreationDataTypeFilter => GetLeftHandVariable()?.VariableDataType;

        public AssignmentVariableBlock(ITrigger trigger, ITriggerUnit<IVariableWrapper> triggerUnit) : base(trigger, triggerUnit)
        {
            SelectedVariable = triggerUnit.GetCurrent(trigger);
            IsEditable = GetLeftHandVariable() != null;
        }

        protected override IEnumerable<IVariableWrapper> GetVariablesForOptions()
        {
            Zaldaren.Design.Triggers.IVariable triggerVariable = GetLeftHandVariable();

            // Only variables with the same data type as the left-hand variable are offered.
            return Trigger.Variables.Where(variable => variable.VariableDataType == triggerVariable.VariableDataType);
        }

        private Zaldaren.Design.Triggers.IVariable GetLeftHandVariable()
        {
            return Trigger.GetVariable(Trigger.VariableGuid);
        }
    }
}
