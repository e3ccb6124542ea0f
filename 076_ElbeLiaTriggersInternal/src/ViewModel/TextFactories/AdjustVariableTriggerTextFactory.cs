/*
 * Builds the panel and wizard text for a trigger that adjusts a variable. Create pairs a panel
 * sentence from GetPanelText with an action wizard line and a single variable wizard line, whose
 * text comes from GetWizardText. Both paths usually get their wording from GetOperationText. It
 * picks a lookup table by the trigger's operator and indexes it by assignment type. For plain
 * assignment, it first indexes by the variable's data type. The tables are static and shared by
 * every instance, so a missing key only shows up as a KeyNotFoundException at lookup time.
 */
using System.Text.RegularExpressions;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Triggers.Properties;
using System.Collections.Generic;
using System;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class AdjustVariableTriggerTextFactory : ITriggerTextFactory
{
	private static readonly IDictionary<AssignmentType, string> AdditionMap = new Dictionary<AssignmentType, string>
	{
		{ AssignmentType.Value, PanelResources.AddValueToTarget },
		{ AssignmentType.Variable, PanelResources.AddVariableToTarget },
		{ AssignmentType.Random, PanelResources.AddRandomToTarget },
	};
	private static readonly IDictionary<AssignmentType, string> SubtractionMap = new Dictionary<AssignmentType, string>
	{
		{ AssignmentType.Value, PanelResources.SubtractValueFromTarget },
		{ AssignmentType.Variable, PanelResources.SubtractVariableFromTarget },
		{ AssignmentType.Random, PanelResources.SubtractRandomFromTarget },
	};
	private static readonly IDictionary<AssignmentType, string> MultiplyMap = new Dictionary<AssignmentType, string>
	{
		{ AssignmentType.Value, PanelResources.MultiplyTargetByValue },
		{ AssignmentType.Variable, PanelResources.MultiplyTargetByVariable },
		{ AssignmentType.Random, PanelResources.MultiplyTargetByRandom },
	};
	private static readonly IDictionary<AssignmentType, string> DivideMap = new Dictionary<AssignmentType, string>
	{
		{ AssignmentType.Value, PanelResources.DivideTargetByValue },
		{ AssignmentType.Variable, PanelResources.DivideTargetByVariable },
		{ AssignmentType.Random, PanelResources.DivideTargetByRandom },
	};
	/// <summary>
	/// Assignment is keyed by data type before assignment type. Only Boolean has a Random entry, so
	/// Number and String variables can be assigned a value or a variable but have no random wording
	/// here.
	/// </summary>
	private static readonly IDictionary<VariableDataType, IDictionary<AssignmentType, string>> AssignMap = new Dictionary<VariableDataType, IDictionary<AssignmentType, string>>
	{
		{ VariableDataType.Number, new Dictionary<AssignmentType, string>
			{
				{ AssignmentType.Value, PanelResources.SetTargetToValue },
				{ AssignmentType.Variable, PanelResources.SetTargetToVariable }
			}
		},
		{ VariableDataType.String, new Dictionary<AssignmentType, string>
			{
				{ AssignmentType.Value, PanelResources.SetTargetToValue },
				{ AssignmentType.Variable, PanelResources.SetTargetToVariable }
			}
		},
		{ VariableDataType.Boolean, new Dictionary<AssignmentType, string>
			{
				{ AssignmentType.Value, PanelResources.SetTargetToValue },
				{ AssignmentType.Variable, PanelResources.SetTargetToVariable },
				{ AssignmentType.Random, PanelResources.SetTargetToRandom }
			}
		},
	};

	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			GetPanelText(trigger),
			new ActionTriggerWizardLineText(WizardResources.AdjustVariableAction, trigger.IsElseActionTrigger),
			new ITriggerWizardLineText[] { new TriggerWizardLineText(GetWizardText(trigger), Zaldaren.Design.Properties.Resources.Variable, ExampleText.Variable) });
	}

	private static string GetPanelText(ITrigger trigger)
	{
		// The checks run in a fixed order. An unresolved variable gives the unassigned wording
		// first, then text-entry legacy triggers get the typed-value wording, and only after that
		// is GetOperationText called. This order keeps the Assignment branch from reading the data
		// type of a null variable.
		return TriggerTextProvider.AddElseToFullActionText(trigger.GetVariable(trigger.VariableGuid) == null ? PanelResources.SetUnassignedVariable
			: trigger.LegacyTrigger is Shapes.Controls.ITextEntryBaseTrigger ? PanelResources.TextEntrySetVariableToTypedValue
			: GetOperationText(trigger), trigger.IsElseActionTrigger);
	}

	private static string GetWizardText(ITrigger trigger)
	{
		if (trigger.GetVariable(trigger.VariableGuid) == null)
		{
			return WizardResources.Target;
		}

		// Reuses the panel wording but replaces the token AssignmentOperatorAndAction with
		// AssignmentOperator, ignoring case, so the wizard line carries the shorter token.
		return Regex.Replace(GetOperationText(trigger), "AssignmentOperatorAndAction", "AssignmentOperator", RegexOptions.IgnoreCase);
	}

	private static string GetOperationText(ITrigger trigger)
	{
		switch (trigger.VariableOperator)
		{
			case Operators.Addition:
				return AdditionMap[trigger.AssignmentType];
			case Operators.Subtraction:
				return SubtractionMap[trigger.AssignmentType];
			case Operators.Multiplication:
				return MultiplyMap[trigger.AssignmentType];
			case Operators.Division:
				return DivideMap[trigger.AssignmentType];
			case Operators.Assignment:
				// Both callers have already checked that GetVariable returns a variable, so
				// reading VariableDataType here does not meet a null.
				return AssignMap[trigger.GetVariable(trigger.VariableGuid).VariableDataType][trigger.AssignmentType];
			case Operators.NOTAssignment:
				return PanelResources.ToggleVariable;
		}

		// Reached for any operator not handled above, including values outside the defined enum
		// members.
		throw new ArgumentOutOfRangeException();
	}
}
