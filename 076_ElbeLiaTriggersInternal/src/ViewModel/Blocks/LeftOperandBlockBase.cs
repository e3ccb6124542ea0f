/*
 * Shared base for the left-hand operand of a trigger condition, where the condition is chosen as a
 * variable, an object state, a window type or a language. It offers these choices as one flat list
 * (GetOptions) and as named categories (CategorizedOptions), and both are built lazily. Each
 * selection action runs inside CreateTriggerChangeAction with the condition's history data. Each
 * one sets the condition's data type and related fields, then attaches the condition to the
 * trigger if it is not already there. Choosing a variable can also replace an invalid operator and
 * clear a right-hand variable of a different data type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Translation;
using Action = System.Action;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal abstract class LeftOperandBlockBase : ComboBoxBlock, ICategorizedOptions
{
    /// <summary>
    /// Built on first use and never rebuilt by this class, so its options keep the selection state
    /// from that moment.
    /// </summary>
    private GroupedVariableOptions variableOptions;
    /// <summary>
    /// Cached on first read of CategorizedOptions; this class never resets it.
    /// </summary>
    private IReadOnlyDictionary<string, IList<ITriggerOption>> categorizedOptions;
    protected string ShapeStateDisplayText => Trigger.FindShape(Condition.ShapeGuid)?.DisplayName ?? Zaldaren.Design.Properties.Resources.Unassigned;
    /// <summary>
    /// Shows the ItsValue text instead of the name when the variable is the one bound to the
    /// trigger's source control.
    /// </summary>
    protected string VariableDisplayText => (Trigger.GetVariable(Condition.VariableGuid) ?? Trigger.GetSpecialVariable(Condition.VariableGuid)) is not { } variable
        ? Zaldaren.Design.Properties.Resources.Unassigned
        : VariableOwnedBySourceControl(variable) ? Zaldaren.Design.Properties.Resources.ItsValue : variable.Name;
    protected string LanguageDisplayText => Trigger.Project.Languages
        .FirstOrDefault(language => language.Name == Condition.Value1)?.DisplayNativeName ?? Zaldaren.Design.Properties.Resources.Unassigned;

    /// <summary>
    /// Returns false when there is no source shape, no variable control or no bound variable;
    /// otherwise it compares that variable's Guid with the given one.
    /// </summary>
    private bool VariableOwnedBySourceControl(IVariable variable)
    {
        var shape = Trigger.FindShape(Trigger.SourceObjectGuid);
        var legacyShape = shape?.LegacyShape;
        var variableControl = VariableControlConverter.ConvertToVariableControl(legacyShape);
        System.Guid? controlVariableGuid = variableControl?.Variable?.Guid;
        var variableGuid = variable.Guid;
        if (controlVariableGuid.HasValue)
        {
            return controlVariableGuid.GetValueOrDefault() == variableGuid;
        }
        return false;
    }

    public IConditionItem Condition { get; }

    /// <summary>
    /// Leaves out the variable already used as the right operand, so it cannot also be picked on
    /// the left.
    /// </summary>
    protected GroupedVariableOptions VariableOptions => variableOptions ??= new GroupedVariableOptions(Trigger.Variables.Concat(Trigger.SpecialVariables).Where(variable => variable.Guid != Condition.Variable2Guid), CreateNewVariableAction(), IsSelected, CreateSelectVariableAction, Trigger.Slide);

    protected override Color AssignedColor => TriggersListStyles.VariableFontColor;
    protected override Color AssignedSelectedColor => TriggersListStyles.SelectedVariableFontColor;

    /// <summary>
    /// Variables, Objects and Window are always present; Language is added only for multi-language
    /// projects.
    /// </summary>
    public IReadOnlyDictionary<string, IList<ITriggerOption>> CategorizedOptions
    {
        get
        {

            if (categorizedOptions is null)
            {
                Dictionary<string, IList<ITriggerOption>> groupedOptions = new()
                {
                    { Zaldaren.Design.Properties.Resources.Variables, VariableOptions.Grouped.ToList() },
                    { Zaldaren.Design.Properties.Resources.Objects, GetShapeOptions().ToList() },
                    { Zaldaren.Design.Properties.Resources.Window, GetWindowOptions().ToList() }
                };

                if (Trigger.Project.IsMultiLanguageProject)
                {
                    groupedOptions.Add(Zaldaren.Resources.Properties.Resources.Language, GetLanguageOptions().ToList());
                }
                
                categorizedOptions = groupedOptions;
            }
            
            return categorizedOptions;
        }
    }

    protected LeftOperandBlockBase(ITrigger trigger, IConditionItem condition) : base(trigger) => Condition = condition;

    /// <summary>
    /// Same sources as CategorizedOptions, flattened in the order variables, shapes, window, then
    /// languages.
    /// </summary>
    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        IEnumerable<ITriggerOption> options = VariableOptions.All
            .Concat(GetShapeOptions())
            .Concat(GetWindowOptions());
        
        if (Trigger.Project.IsMultiLanguageProject)
        {
            options = options.Concat(GetLanguageOptions());
        }
        return options;
    }

    /// <summary>
    /// Only shapes that support states are offered. When the trigger is on the root slide, the
    /// root's shapes and those of every sub-slide are included. On a sub-slide, only the root's
    /// shapes and that sub-slide's own shapes are included. The combined list is sorted by display
    /// name.
    /// </summary>
    protected IList<ITriggerOption> GetShapeOptions()
    {
        bool IsValidShape(IShape shape) => shape.SupportsStates;
        List<ITriggerOption> result = [];
        // shapes can't be used on a 360 slide
        if (Trigger.Slide.LegacySlide is ThreeSixtyDegreeMediaBackingSlide)
        {
            return result;
        }

        result.AddRange(Trigger.Slide.RootSlide.Shapes
            .Where(IsValidShape)
            .Select(shape => new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape), CreateSelectShapeAction(shape), shape.Guid)));

        if (Trigger.Slide.Guid == Trigger.Slide.RootSlide.Guid)
        {
            foreach (var subSlide in Trigger.Slide.SubSlides)
            {
                result.AddRange(subSlide.Shapes
                    .Where(IsValidShape)
                    .Select(shape => new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape), CreateSelectShapeAction(shape), shape.Guid)));
            }
        }
        else
        {
            result.AddRange(Trigger.Slide.Shapes
                .Where(IsValidShape)
                .Select(shape => new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape), CreateSelectShapeAction(shape), shape.Guid)));
        }


        return result.OrderBy(option => option.DisplayName, new NaturalStringComparer()).ToList();
    }

    /// <summary>
    /// Always exactly two fixed entries. Each is marked selected only when the data type is
    /// WindowType and LightBoxed matches that entry.
    /// </summary>
    protected IList<ITriggerOption> GetWindowOptions()
    {
        var result = new List<ITriggerOption>();
        var playerSelected = !Condition.LightBoxed && Condition.TriggerConditionDataType == TriggerConditionDataType.WindowType;
        result.Add(new TriggerOption(Zaldaren.Design.Properties.Resources.TriggerSlideIsInsidePlayerFrame, Zaldaren.Design.Properties.Resources.Window, playerSelected, () => SetSelected(false)));
        var lightboxed = Condition.LightBoxed && Condition.TriggerConditionDataType == TriggerConditionDataType.WindowType;
        result.Add(new TriggerOption(Zaldaren.Design.Properties.Resources.TriggerThisSlideIsLightBoxed, Zaldaren.Design.Properties.Resources.Window, lightboxed, () => SetSelected(true)));
        return result;
    }

    /// <summary>
    /// Sorted with the default string comparer. An entry is selected when Value1 equals the
    /// language's Name, not its display name.
    /// </summary>
    protected IList<ITriggerOption> GetLanguageOptions() => Trigger.Project.Languages
        .Select(language => new TriggerOption(language.DisplayNativeName, Zaldaren.Resources.Properties.Resources.Language, Condition.Value1 == language.Name, CreateSelectLanguageAction(language)))
        .OrderBy(option => option.DisplayName)
        .ToList<ITriggerOption>();

    /// <summary>
    /// If CreateVariable returns null, the action changes nothing. Otherwise the new variable
    /// becomes the left operand. The data type is kept if it is already a variable comparison. An
    /// invalid operator is replaced with the first enum value that is valid for the variable; First
    /// throws if none is valid.
    /// </summary>
    private Action CreateNewVariableAction() => CreateTriggerChangeAction(Condition.HistoryData, () =>
    {
        var variable = Trigger.CreateVariable();
        if (variable != null)
        {
            Condition.VariableGuid = variable.Guid;
            if (Condition.TriggerConditionDataType is not TriggerConditionDataType.VariableValue and not TriggerConditionDataType.VariableVariable)
            {
                Condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
            }

            if (!TriggerObjectHelper.OperatorValidForVariableComparison(Condition.Operator, variable))
            {
                Condition.Operator = Zaldaren.EnumHelper.GetValues<Operators>().First(op => TriggerObjectHelper.OperatorValidForVariableComparison(op, variable));
            }
            AddConditionIfNeeded();
            ClearRightOperandIfNeeded(variable);
        }
    });

    private bool IsSelected(IShape shape) => Condition.ShapeGuid.Equals(shape.Guid) && Condition.TriggerConditionDataType == TriggerConditionDataType.ShapeState;

    protected bool IsSelected(IVariable variable) => Condition.VariableGuid.Equals(variable.Guid) && (Condition.TriggerConditionDataType == TriggerConditionDataType.VariableValue || Condition.TriggerConditionDataType == TriggerConditionDataType.VariableValue);

    /// <summary>
    /// Unlike the other builders, this invokes the change action immediately instead of returning
    /// it, because the window options need a plain lambda.
    /// </summary>
    private void SetSelected(bool lightBoxed) => CreateTriggerChangeAction(Condition.HistoryData, () =>
    {
        Condition.LightBoxed = lightBoxed;
        Condition.TriggerConditionDataType = TriggerConditionDataType.WindowType;
        AddConditionIfNeeded();
    }).Invoke();

    private Action CreateSelectShapeAction(IShape shape) => CreateTriggerChangeAction(Condition.HistoryData, () =>
    {
        Condition.ShapeGuid = shape.Guid;
        Condition.TriggerConditionDataType = TriggerConditionDataType.ShapeState;
        AddConditionIfNeeded();
    });

    /// <summary>
    /// A language condition always compares with Equality, and the language Name is stored in
    /// Value1.
    /// </summary>
    private Action CreateSelectLanguageAction(ILanguage language) => CreateTriggerChangeAction(Condition.HistoryData, () =>
    {
        Condition.TriggerConditionDataType = TriggerConditionDataType.Language;
        Condition.Operator = Operators.Equality;
        Condition.Value1 = language.Name;
        AddConditionIfNeeded();
    });

    /// <summary>
    /// For a Boolean variable, the ignore-case operators are first mapped to their case-sensitive
    /// forms. For example, EqualityIgnoreCase becomes Equality, so the operator keeps its meaning
    /// instead of falling back to the first valid operator.
    /// </summary>
    protected Action CreateSelectVariableAction(IVariable variable) => CreateTriggerChangeAction(Condition.HistoryData, () =>
    {
        Condition.VariableGuid = variable.Guid;
        if (Condition.TriggerConditionDataType is not TriggerConditionDataType.VariableValue and not TriggerConditionDataType.VariableValue)
        {
            Condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
        }

        if (variable.VariableDataType == VariableDataType.Boolean)
        {
            // Change to only 1 of the boolean operators: Equals, NotEquals
            switch (Condition.Operator)
            {
                case Operators.EqualityIgnoreCase:
                    Condition.Operator = Operators.Equality;
                    break;
                case Operators.InequalityIgnoreCase:
                    Condition.Operator = Operators.Inequality;
                    break;
            }
        }

        if (!TriggerObjectHelper.OperatorValidForVariableComparison(Condition.Operator, variable))
        {
            Condition.Operator = Zaldaren.EnumHelper.GetValues<Operators>().First(op => TriggerObjectHelper.OperatorValidForVariableComparison(op, variable));
        }
        AddConditionIfNeeded();
        ClearRightOperandIfNeeded(variable);
    });

    /// <summary>
    /// Checks ConditionsList but adds the legacy item to LegacyTrigger.Conditions, so a condition
    /// that is being edited for the first time joins the trigger when a choice is made. Subclasses
    /// may override this.
    /// </summary>
    protected virtual void AddConditionIfNeeded()
    {
        // add condition to conditions list if needed
        if (!Trigger.ConditionsList.Contains(Condition))
        {
            Trigger.LegacyTrigger.Conditions.Add(Condition.LegacyConditionItem);
        }
    }

    /// <summary>
    /// Acts only on VariableValue conditions that have a right-hand variable set. For example, a
    /// Number left operand against a Text right variable clears Variable2Guid to Guid.Empty. An
    /// unresolvable right variable also clears it, because its null type never equals the left
    /// type.
    /// </summary>
    private void ClearRightOperandIfNeeded(IVariable variable)
    {
        if (Condition.TriggerConditionDataType != TriggerConditionDataType.VariableValue || Condition.Variable2Guid == Guid.Empty)
        {
            return;
        }

        // The cast lets ?? combine the regular and special variable lookups into one IVariable.
        var right = (IVariable)Trigger.GetVariable(Condition.Variable2Guid) ?? Trigger.GetSpecialVariable(Condition.Variable2Guid);
        var variableDataType = right?.VariableDataType;
        if (variableDataType != variable.VariableDataType)
        {
            Condition.Variable2Guid = Guid.Empty;
        }
    }
}
