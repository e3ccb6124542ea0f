/*
 * Supplies the right-hand choices for a trigger condition whose value comes from a list, and the
 * text shown for the current choice. The condition's TriggerConditionDataType selects the source:
 * a shape's states, other variables of the same type, true and false for a boolean variable, or
 * the project's languages. Each option carries an action built by CreateTriggerChangeAction with
 * the condition's HistoryData, which writes the picked value into the matching condition field.
 * DisplayText and IsAssigned are fixed in the constructor, so a block shows the condition as it
 * was when the block was built.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using Action = System.Action;
using Boolean = Zaldaren.Design.Triggers.UI.Boolean;
using ITrigger = ElbeLia.Triggers.Internal.ViewModel.ITrigger;

internal sealed class RightOperandComboBlock : ComboBoxBlock
{
    private readonly IConditionItem condition;

    public override string DisplayText { get; }

    public override bool IsAssigned { get; }

    protected override Color AssignedColor => TriggersListStyles.ValueFontColor;
    protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

    public RightOperandComboBlock(ITrigger trigger, IConditionItem condition)
        : base(trigger)
    {
        this.condition = condition;
        // The condition must be set first, since GetDisplayText reads it; a data type not handled
        // there makes this constructor throw ArgumentOutOfRangeException.
        this.DisplayText = this.GetDisplayText();
        // Assigned means GetDisplayText found a value, because every miss there falls back to the
        // Unassigned text.
        this.IsAssigned = !this.DisplayText.Equals(Resources.Unassigned);
    }

    protected override IEnumerable<ITriggerOption> GetOptions() => this.GetTriggerOptions(false);

    protected override IEnumerable<ITriggerOption> GetGroupedOptions() => this.GetTriggerOptions(true);

    /// <summary>
    /// Only the variable-to-variable case uses the grouped flag; every other case returns the same
    /// list either way, and any case that finds nothing returns an empty sequence.
    /// </summary>
    private IEnumerable<ITriggerOption> GetTriggerOptions(bool grouped)
    {
        switch (this.condition.TriggerConditionDataType)
        {
            case TriggerConditionDataType.ShapeState:

                // A shape that can no longer be found gives no state options.
                var shape = this.Trigger.FindShape(this.condition.ShapeGuid);

                if (shape is not null)
                {
                    // Each state name becomes one option: the label is the state's local name, the
                    // category comes from the state, and choosing it stores the raw name in
                    // ShapeStateName.
                    return shape.GetAllStateNames()
                                .Select(stateName => new TriggerOption(
                                        new Zaldaren.Design.ShapeStateName(stateName.Name).LocalName,
                                        stateName.Category,
                                        this.IsSelected(stateName),
                                        this.CreateTriggerChangeAction(this.condition.HistoryData, () => this.condition.ShapeStateName = stateName.Name),
                                        true)
                                );
                }

                break;
            case TriggerConditionDataType.VariableVariable:

                // The left variable is looked up among regular variables first, then among special
                // ones.
                var leftVariable = this.Trigger.GetVariable(this.condition.VariableGuid) ?? this.Trigger.GetSpecialVariable(this.condition.VariableGuid);

                if (leftVariable is not null)
                {
                    // Candidates are regular and special variables with the same data type as the
                    // left one, excluding the left variable itself; for example, comparing a
                    // number variable offers only other number variables. GroupedVariableOptions
                    // also gets an action that creates a new variable of that type.
                    GroupedVariableOptions variableOptions
                        = new(this.Trigger.Variables.Concat(this.Trigger.SpecialVariables)
                                                    .Where(variable => variable.VariableDataType == leftVariable.VariableDataType && variable.Guid != leftVariable.Guid),
                              this.CreateNewVariableAction(leftVariable),
                              this.IsSelected,
                              variable => this.CreateTriggerChangeAction(this.condition.HistoryData, () => this.condition.Variable2Guid = variable.Guid),
                              this.Trigger.Slide);

                    return grouped ? variableOptions.Grouped : variableOptions.All;
                }

                break;
            // Only a boolean left variable reaches this case; a VariableValue condition on any
            // other type falls through to the empty result.
            case TriggerConditionDataType.VariableValue when this.Trigger.GetVariable(this.condition.VariableGuid) is { VariableDataType: VariableDataType.Boolean }:
                List<ITriggerOption> boolOptions = [];

                var trueSaveAsString = BooleanInfo.GetSaveAsString(Boolean.True);
                // Each choice is selected when BoolValue equals its save-as string, and choosing
                // it stores that string rather than the localized text.
                boolOptions.Add(new TriggerOption(
                    BooleanInfo.ToLocalizedString(true),
                    string.Empty,
                    this.condition.BoolValue == trueSaveAsString,
                    this.CreateTriggerChangeAction(this.condition.HistoryData, () => this.condition.BoolValue = trueSaveAsString),
                    true));

                var falseSaveAsString = BooleanInfo.GetSaveAsString(Boolean.False);
                boolOptions.Add(new TriggerOption(
                    BooleanInfo.ToLocalizedString(false),
                    string.Empty,
                    this.condition.BoolValue == falseSaveAsString,
                    this.CreateTriggerChangeAction(this.condition.HistoryData, () => this.condition.BoolValue = falseSaveAsString),
                    true));

                return boolOptions;

            case TriggerConditionDataType.Language:

                // Choosing a language stores its Name in Value1, while the list shows and sorts by
                // its native display name.
                IEnumerable<ITriggerOption> languageOptions = this.Trigger.Project.Languages.Select(language => new TriggerOption(
                            language.DisplayNativeName,
                            string.Empty,
                            this.condition.Value1 == language.Name,
                            this.CreateTriggerChangeAction(this.condition.HistoryData,
                                () => this.condition.Value1 = language.Name),
                            true))
                                                             .OrderBy(option => option.DisplayName);

                return languageOptions;
        }

        return [];
    }

    private Action CreateNewVariableAction(IVariable leftVariable) => this.CreateTriggerChangeAction(this.condition.HistoryData, () =>
                                                                                                    {
                                                                                                        // The new variable gets the left variable's data
                                                                                                        // type, and Variable2Guid changes only when creation
                                                                                                        // returns a variable.
                                                                                                        var newVariable = this.Trigger.CreateVariable(leftVariable.VariableDataType);

                                                                                                        if (newVariable is not null)
                                                                                                        {
                                                                                                            this.condition.Variable2Guid = newVariable.Guid;
                                                                                                        }
                                                                                                    }
        );


    private string GetDisplayText()
    {
        string? displayName = null;

        switch (this.condition.TriggerConditionDataType)
        {
            case TriggerConditionDataType.ShapeState:
                var shape = this.Trigger.FindShape(this.condition.ShapeGuid);
                // The stored state name counts only if the shape still has a state with that exact
                // name; otherwise the block shows Unassigned.
                displayName = shape is null || shape.GetAllStateNames().All(stateName => !stateName.Name.Equals(this.condition.ShapeStateName))
                                  ? null
                                  : this.condition.ShapeStateLocalName;
                break;
            case TriggerConditionDataType.Language:
                displayName = this.Trigger.Project.Languages.FirstOrDefault(language => language.Name == this.condition.Value1)?.DisplayNativeName;
                break;
            case TriggerConditionDataType.VariableValue:
                // Any BoolValue other than the true save-as string, including null, displays as
                // the localized false.
                displayName = BooleanInfo.ToLocalizedString(this.condition.BoolValue == BooleanInfo.GetSaveAsString(Boolean.True));
                break;
            case TriggerConditionDataType.VariableVariable:
                // The cast gives both lookups a common IVariable type for ??; a Guid found in
                // neither list yields a null name.
                displayName = ((IVariable?)this.Trigger.GetVariable(this.condition.Variable2Guid) ?? this.Trigger.GetSpecialVariable(this.condition.Variable2Guid))?.Name;
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        return displayName ?? Resources.Unassigned;
    }

    /// <summary>
    /// A variable option is selected when its Guid is the condition's Variable2Guid.
    /// </summary>
    private bool IsSelected(IVariable variable) => this.condition.Variable2Guid == variable.Guid;

    /// <summary>
    /// State names compare by their raw name, not the localized one.
    /// </summary>
    private bool IsSelected(IStateName stateName) => this.condition.ShapeStateName == stateName.Name;

    private TriggerOption CreateStatesOptions(IStateName stateName) => new(new Zaldaren.Design.ShapeStateName(stateName.Name).LocalName,
                                                                           stateName.Category,
                                                                           this.IsSelected(stateName),
                                                                           this.CreateTriggerChangeAction(this.condition.HistoryData, () => this.condition.ShapeStateName = stateName.Name),
                                                                           true);

    private Action CreateVariableChangeAction(IVariableWrapper variable) => this.CreateTriggerChangeAction(this.condition.HistoryData, () => this.condition.Variable2Guid = variable.Guid);

    private TriggerOption CreateLanguageOption(Zaldaren.Translation.ILanguage language) => new(language.DisplayNativeName, string.Empty, this.condition.Value1 == language.Name, this.CreateTriggerChangeAction(this.condition.HistoryData, () => this.condition.Value1 = language.Name), true);
}
