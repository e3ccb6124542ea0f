/*
 * Replaces a trigger's conditions with a requested list. The whole list is validated first; then
 * the old conditions are cleared and new ones added in order. Each is dispatched on its data type
 * to a helper that resolves variable, shape or language references. A helper that can't resolve a
 * reference or operator returns early, leaving that condition's other fields as AddCondition
 * created them. Afterwards shape-state conditions are rechecked, and the else trigger is removed
 * when no conditions remain.
 */
using System;
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Chat.Tools.Triggers;
using ElbeLia.AI.Chat.Tools.Triggers.Args;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class TriggerConditionsHelper
{
	/// <summary>
	/// Returns true with no changes when ConditionUpdates is null; an empty array that passes
	/// validation clears every condition.
	/// </summary>
	internal static bool TryApply(TriggerModel triggerModel, ITriggerBase trigger, Zaldaren.Design.ISlideBase slideBase, ProjectModelHelper projectModelHelper, out string error)
	{
		error = null;

		if (triggerModel.ConditionUpdates == null)
		{
			return true; // No condition updates requested
		}

		// Validation takes a TriggerUpdateModel, so the updates are wrapped in one just for this
		// call.
		var editModel = new TriggerUpdateModel
		{
			Conditions = triggerModel.ConditionUpdates,
		};

		if (!EditTriggerConditionValidation.TryValidateConditions(editModel, slideBase, projectModelHelper, null, out error))
		{
			return false; // Validation failed
		}

		var conditions = triggerModel.ConditionUpdates;

		// Clearing waits until validation succeeds, so a rejected request leaves the old
		// conditions intact.
		trigger.Conditions.Clear();

		for (var i = 0; i < conditions.Length; i++)
		{
			var conditionUpdate = conditions[i];
			EditTriggerConditionValidation.TryParseDataType(
				conditionUpdate.TriggerConditionDataType,
				out var dataType,
				out _);

			// Held in a local so the lambda sees this iteration's position.
			var isFirst = i == 0;

			trigger.Conditions.AddCondition(condition =>
			{
				condition.TriggerConditionDataType = dataType;
				// The first condition always gets And.
				condition.AndOr = isFirst ? TriggerANDOR.And : EditTriggerConditionValidation.ParseAndOr(conditionUpdate.AndOr);

				switch (dataType)
				{
					case TriggerConditionDataType.WindowType:
						// A missing LightBoxed means false, the player frame.
						condition.LightBoxed = conditionUpdate.LightBoxed ?? false;
						break;

					case TriggerConditionDataType.VariableValue:
						ApplyVariableValueCondition(condition, conditionUpdate, slideBase, projectModelHelper);
						break;

					case TriggerConditionDataType.VariableVariable:
						ApplyVariableVariableCondition(condition, conditionUpdate, slideBase, projectModelHelper);
						break;

					case TriggerConditionDataType.ShapeState:
						ApplyShapeStateCondition(condition, conditionUpdate, slideBase, projectModelHelper);
						break;

					case TriggerConditionDataType.Language:
						ApplyLanguageCondition(condition, conditionUpdate);
						break;
				}
			});
		}

		// Runs only after the full list is built.
		var shapeStateConditions = trigger.Conditions.Where(c => c.TriggerConditionDataType == TriggerConditionDataType.ShapeState);
		foreach (var condition in shapeStateConditions)
		{
			condition.CheckShapeStates();
		}

		// An empty condition list also drops the trigger's else trigger.
		if (trigger.Conditions.Count == 0)
		{
			trigger.Data.RemoveElseTrigger();
		}

		return true;
	}

	private static void ApplyShapeStateCondition(ITriggerConditionItem condition, TriggerConditionUpdateModel conditionUpdate, Zaldaren.Design.ISlideBase slideBase, ProjectModelHelper projectModelHelper)
	{
		if (!projectModelHelper.TryGetShapeForCondition(slideBase, conditionUpdate.ShapeId, out var conditionShape, out _))
		{
			return;
		}

		EditTriggerConditionValidation.TryParseShapeStateOperator(conditionUpdate.ShapeStateOperator, out var shapeStateOperator, out _);

		condition.ShapeGuid = conditionShape.Guid;
		// A null state name is stored as an empty string.
		condition.ShapeStateName = conditionUpdate.ShapeStateName ?? string.Empty;
		condition.ShapeStateOperator = shapeStateOperator;
	}

	private static void ApplyLanguageCondition(ITriggerConditionItem condition, TriggerConditionUpdateModel conditionUpdate)
	{
		// On a rejected operator both fields are skipped, so the language name isn't stored
		// either.
		if (!EditTriggerConditionValidation.TryParseEqualityOperator(conditionUpdate.Operator, out var operators, out _))
		{
			return;
		}

		condition._Operator = operators;
		// The language name goes into Value1, the same field String variables use.
		condition.Value1 = conditionUpdate.LanguageName ?? string.Empty;
	}

	private static void ApplyVariableValueCondition(ITriggerConditionItem condition, TriggerConditionUpdateModel conditionUpdate, Zaldaren.Design.ISlideBase slideBase, ProjectModelHelper projectModelHelper)
	{
		if (!projectModelHelper.TryGetVariable(slideBase, conditionUpdate.VariableId, out var variable, out _))
		{
			return;
		}

		// Accepts member names ignoring case (and numeric text); unlike TriggerEnumParsingHelper
		// it does not match XmlEnum names such as ">=".
		if (!Enum.TryParse<Operators>(conditionUpdate.Operator, true, out var operators))
		{
			return;
		}

		// Written only after both the variable and the operator resolve.
		condition.VariableGuid = variable.Guid;
		condition._Operator = operators;

		switch (variable.VariableDataType)
		{
			case VariableDataType.Boolean:
				// The value is saved in BooleanInfo's string form.
				condition.BoolValue = conditionUpdate.BoolValue == true
					? BooleanInfo.GetSaveAsString(Zaldaren.Design.Triggers.UI.Boolean.True)
					: BooleanInfo.GetSaveAsString(Zaldaren.Design.Triggers.UI.Boolean.False);
				break;

			case VariableDataType.String:
				condition.Value1 = conditionUpdate.StringValue ?? string.Empty;
				break;

			case VariableDataType.Number:
				// For example Between with NumberValue 1 and no NumberValue2 stores 1 and 0.
				condition.FloatValue1 = conditionUpdate.NumberValue ?? 0;
				if (operators == Operators.Between)
				{
					condition.FloatValue2 = conditionUpdate.NumberValue2 ?? 0;
				}
				break;
		}
	}

	private static void ApplyVariableVariableCondition(ITriggerConditionItem condition, TriggerConditionUpdateModel conditionUpdate, Zaldaren.Design.ISlideBase slideBase, ProjectModelHelper projectModelHelper)
	{
		if (!projectModelHelper.TryGetVariable(slideBase, conditionUpdate.VariableId, out var variable1, out _))
		{
			return;
		}

		if (!projectModelHelper.TryGetVariable(slideBase, conditionUpdate.Variable2Id, out var variable2, out _))
		{
			return;
		}

		if (!Enum.TryParse<Operators>(conditionUpdate.Operator, true, out var operators))
		{
			return;
		}

		// Only the two variable guids and the operator are stored; no literal value fields are
		// written.
		condition.VariableGuid = variable1.Guid;
		condition.Variable2Guid = variable2.Guid;
		condition._Operator = operators;
	}
}
