/*
 * Shared base for the left-hand side of a condition, which can be an object's state, a variable or
 * a window (lightbox) check. It builds three option lists: shapes; visible variables plus a
 * new-variable entry; and two window choices. Each option's action writes into the IConditionItem
 * inside a history transaction that also records Condition.HistoryData. Whether an option shows as
 * selected depends on both the stored Guid and TriggerConditionDataType, so a matching Guid counts
 * only under the matching data type. The display-text helpers turn a missing shape or variable
 * into Unassigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Action = System.Action;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal abstract class LeftOperandBlockBase : ComboBoxBlock
    {
        /// <summary>
        /// Decides whether a variable owned by the source control reads as ItsValue or as the
        /// slider or dial wording.
        /// </summary>
        private readonly Grouping grouping;
        protected override bool IsEditable => true;
        /// <summary>
        /// Shape name for state conditions, or Unassigned when the stored Guid matches no shape.
        /// </summary>
        protected string ShapeStateDisplayText
        {
            get
            {
                var shape = Trigger.FindShape(Condition.ShapeGuid);
                return shape?.DisplayName ?? Resources.Unassigned;
            }
        }

        protected string VariableDisplayText
        {
            get
            {
                // Looks the variable up by Guid among all trigger variables, hidden ones included.
                // A hidden variable therefore still shows its name here, even though
                // GetVariableOptions leaves it out.
                var variable = Trigger.Variables.FirstOrDefault(v => v.Guid.Equals(Condition.VariableGuid));
                if (variable == null)
                {
                    return Resources.Unassigned;
                }
                // When the variable belongs to the source control, its name is replaced:
                // Grouping.Value gives ItsValue, and any other grouping gives the slider or dial
                // wording.
                if (VariableOwnedBySourceControl(variable))
                {
                    switch (grouping)
                    {
                        case Grouping.Value:
                            return Resources.ItsValue;

                        default:
                            return ControlsValueText;
                    }
                }
                return variable.Name;
            }
        }

        private string ControlsValueText
        {
            get
            {
                var shape = Trigger.FindShape(Trigger.SourceObjectGuid);
                // Anything that is not a slider, including a missing shape, is described as a
                // dial.
                if (shape?.IsSlider ?? false)
                {
                    return Resources.TheSlidersValue;
                }

                return Resources.TheDialsValue;
            }
        }

        private bool VariableOwnedBySourceControl(IVariable variable)
        {
            // Converts the source shape's legacy shape to a variable control and compares that
            // control's variable Guid with the given variable. If the conversion or its variable
            // yields null, ownedVariableGuid stays empty and the result is false.
            var variableControl = VariableControlConverter.ConvertToVariableControl(Trigger.FindShape(Trigger.SourceObjectGuid)?.LegacyShape);
            Guid? ownedVariableGuid = variableControl?.Variable?.Guid;
            Guid variableGuid = variable.Guid;
            if (!ownedVariableGuid.HasValue)
            {
                return false;
            }
            return !ownedVariableGuid.HasValue || ownedVariableGuid.Value == variableGuid;
        }

        protected IConditionItem Condition { get; }
        protected TriggerOption NewVariableOption { get; }

        protected override System.Drawing.Color AssignedColor => TriggersListStyles.VariableFontColor;

        protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedVariableFontColor;

        protected LeftOperandBlockBase(ITrigger trigger, IConditionItem condition, Grouping grouping) : base(trigger)
        {
            Condition = condition;
            this.grouping = grouping;
            // Built once per block, so every call to GetVariableOptions appends this same
            // instance.
            NewVariableOption = new TriggerOption(
                Resources.NewVariableEllipsis,
                Resources.Variables,
                false,
                CreateNewVariableAction(),
                true);
        }

        /// <summary>
        /// Root-slide shapes come first. If the trigger is on the root slide, every sub slide's
        /// shapes follow; otherwise the current slide's shapes follow. Motion paths are always left
        /// out. Example: a trigger on a sub slide lists the root shapes and then that sub slide's
        /// shapes.
        /// </summary>
        protected IList<ITriggerOption> GetShapeOptions()
        {
            var options = new List<ITriggerOption>();
            options.AddRange(
                from shape in Trigger.Slide.RootSlide.Shapes
                where !shape.IsMotionPath
                select new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape), CreateSelectShapeAction(shape), shape.Guid));

            // Special case: Moving from the master slide to a sub slide, we need to include the options from the sub slides.
            if (Trigger.Slide.Guid == Trigger.Slide.RootSlide.Guid)
            {
                foreach (ISlide subSlide in Trigger.Slide.SubSlides)
                {
                    options.AddRange(
                        from shape in subSlide.Shapes
                        where !shape.IsMotionPath
                        select new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape), CreateSelectShapeAction(shape), shape.Guid));
                }
            }
            else
            {
                options.AddRange(
                    from shape in Trigger.Slide.Shapes
                    where !shape.IsMotionPath
                    select new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape), CreateSelectShapeAction(shape), shape.Guid));
            }

            return options;
        }

        protected IList<ITriggerOption> GetVariableOptions()
        {
            var options = new List<ITriggerOption>();
            options.AddRange(
                from variable in Trigger.Variables
                where variable.IsVisible
                select new TriggerOption(variable.Name, Resources.Variables, IsSelected(variable), CreateSelectVariableAction(variable), true));

            // The new-variable entry always comes last.
            options.Add(NewVariableOption);

            return options;
        }

        protected IList<ITriggerOption> GetWindowOptions()
        {
            var options = new List<ITriggerOption>();

            // Both window options require the Window data type, and LightBoxed then picks one of
            // them, so at most one is marked.
            bool isWindowSelected = !Condition.LightBoxed && Condition.TriggerConditionDataType == TriggerConditionDataType.Window;
            options.Add(new TriggerOption(Resources.TriggerSlideIsInsidePlayerFrame,
                                          Resources.Window,
                                          isWindowSelected,
                                          () => SetSelected(lightBoxed: false),
                                          true));

            bool isLightBoxSelected = Condition.LightBoxed && Condition.TriggerConditionDataType == TriggerConditionDataType.Window;
            options.Add(new TriggerOption(Resources.TriggerThisSlideIsLightBoxed,
                                          Resources.Window,
                                          isLightBoxSelected,
                                          () => SetSelected(lightBoxed: true),
                                          true));

            return options;
        }

        /// <summary>
        /// Creates a variable through the trigger and points the condition at it. If creation
        /// returns null, the condition is left unchanged, but the history transaction still opens.
        /// </summary>
        private Action CreateNewVariableAction()
        {
            return CreateTriggerChangeAction(Condition.HistoryData, () =>
                                                                    {
                                                                        // Overwrite with a new variable.
                                                                        IVariable variable = Trigger.CreateVariable();
                                                                        if (variable != null)
                                                                        {
                                                                            Condition.VariableGuid = variable.Guid;
                                                                        }
                                                                    });
        }

        private bool IsSelected(IShape shape)
        {
            // The data-type check keeps a shape from showing as selected while the condition
            // compares a variable or a window.
            return Condition.ShapeGuid.Equals(shape.Guid) && Condition.TriggerConditionDataType == TriggerConditionDataType.State;
        }

        protected bool IsSelected(IVariable variable)
        {
            // Counts as selected under either Value or VariableState, the two data types that
            // CreateSelectVariableAction keeps.
            return Condition.VariableGuid.Equals(variable.Guid)
                   && (Condition.TriggerConditionDataType == TriggerConditionDataType.Value ||
                       Condition.TriggerConditionDataType == TriggerConditionDataType.VariableState);
        }

        private void SetSelected(bool lightBoxed)
        {
            // Unlike the other Create methods, this builds the change and invokes it at once, so
            // calling it edits the condition immediately.
            var action = CreateTriggerChangeAction(Condition.HistoryData, () =>
                                                                     {
                                                                         Condition.LightBoxed = lightBoxed;
                                                                         Condition.TriggerConditionDataType = TriggerConditionDataType.Window;
                                                                     });
            action.Invoke();
        }

        private Action CreateSelectShapeAction(IShape shape)
        {
            // Picking a shape always sets the data type to State.
            return CreateTriggerChangeAction(Condition.HistoryData, () =>
                                                                    {
                                                                        Condition.ShapeGuid = shape.Guid;
                                                                        Condition.TriggerConditionDataType = TriggerConditionDataType.State;
                                                                    });
        }

        protected Action CreateSelectVariableAction(IVariable variable)
        {
            return CreateTriggerChangeAction(Condition.HistoryData, () =>
                                                                    {
                                                                        // Value and VariableState are kept as they are; any
                                                                        // other type, such as State after a shape was
                                                                        // picked, becomes Value.
                                                                        Condition.VariableGuid = variable.Guid;
                                                                        if (Condition.TriggerConditionDataType != TriggerConditionDataType.Value &&
                                                                           Condition.TriggerConditionDataType != TriggerConditionDataType.VariableState)
                                                                        {
                                                                            Condition.TriggerConditionDataType = TriggerConditionDataType.Value;
                                                                        }
                                                                        // For text variables, the ignore-case operators are
                                                                        // swapped for their case-sensitive forms.
                                                                        if (variable.VariableDataType == VariableDataType.Text)
                                                                        {
                                                                            switch (Condition.Operator)
                                                                            {
                                                                                case Operators.EqualToIgnoreCase:
                                                                                    Condition.Operator = Operators.EqualTo;
                                                                                    break;

                                                                                case Operators.NotEqualToIgnoreCase:
                                                                                    Condition.Operator = Operators.NotEqualTo;
                                                                                    break;
                                                                            }
                                                                        }
                                                                        // If the operator still does not suit the variable,
                                                                        // it is replaced by the first Operators value, in
                                                                        // enum order, that does. First throws if no value is
                                                                        // valid.
                                                                        if (!TriggerObjectHelper.OperatorValidForVariableComparison(Condition.Operator, variable))
                                                                        {
                                                                            Condition.Operator = EnumHelper.GetValues<Operators>().First(op => TriggerObjectHelper.OperatorValidForVariableComparison(op, variable));
                                                                        }
                                                                    });
        }
    }
}
