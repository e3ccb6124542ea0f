/*
 * Holds the trigger condition type names and the two operators allowed for equality-only checks,
 * and joins the names into an English list for descriptions.
 */
using System.Linq;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
/// Shared metadata for <c>edit_triggers</c> condition types (parser + JSON schema).
/// </summary>
internal static class TriggerConditionTypes
{
	internal static readonly string[] SupportedNames =
	[
		"WindowType",
		"VariableValue",
		"VariableVariable",
		"ShapeState",
		"Language"
	];

	internal static readonly Zaldaren.Enums.Operators[] EqualityInequalityOperators =
	[
		Zaldaren.Enums.Operators.Equality,
		Zaldaren.Enums.Operators.Inequality
	];

	internal static string SupportedNamesDescription
	{
		get
		{
			if (SupportedNames.Length == 0)
			{
				return string.Empty;
			}

			if (SupportedNames.Length == 1)
			{
				return SupportedNames[0];
			}

			// With the five names this gives "WindowType, VariableValue, VariableVariable,
			// ShapeState, or Language"; zero or one name skip the joiner.
			return string.Join(", ", SupportedNames.Take(SupportedNames.Length - 1)) + ", or " + SupportedNames[^1];
		}
	}
}
