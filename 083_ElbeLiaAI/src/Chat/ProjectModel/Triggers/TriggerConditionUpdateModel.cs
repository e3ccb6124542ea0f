/*
 * Describes one requested trigger condition as optional fields, each read only for some data
 * types; the Description texts feed the JSON schema, and a schema customizer is attached to the
 * class.
 */
using System.ComponentModel;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

[SchemaCustomizer(typeof(TriggerConditionUpdateModelSchemaCustomizer))]
internal sealed class TriggerConditionUpdateModel
{
	/// <summary>
	/// The type list is literal text repeating TriggerConditionTypes.SupportedNames, so both must
	/// change together.
	/// </summary>
	[Description("The condition data type: WindowType, VariableValue, VariableVariable, ShapeState, or Language.")]
	public string? TriggerConditionDataType { get; init; }

	[Description("For WindowType only: false = the slide is in the player frame; true = this slide is lightboxed.")]
	public bool? LightBoxed { get; init; }

	[Description("For VariableValue and VariableVariable: variable id from variables[].")]
	public string? VariableId { get; init; }

	[Description("For VariableVariable only: second variable id from variables[]. Must match the first variable's dataType.")]
	public string? Variable2Id { get; init; }

	/// <summary>
	/// TriggerConditionsHelper parses this against Operators by member name, ignoring case.
	/// </summary>
	[Description("For VariableValue, VariableVariable, and Language: comparison operator. Language supports Equality and Inequality only.")]
	public string? Operator { get; init; }

	[Description("For ShapeState only: shape id from shapes[].id.")]
	public string? ShapeId { get; init; }

	[Description("For ShapeState only: state name from shapes[].states (e.g. Visited, Hidden).")]
	public string? ShapeStateName { get; init; }

	[Description("For ShapeState only: Equality (is) or Inequality (is not). Defaults to Equality when omitted.")]
	public string? ShapeStateOperator { get; init; }

	[Description("For Language only: internal language name from languages[].name (not displayNativeName).")]
	public string? LanguageName { get; init; }

	/// <summary>
	/// When applied, null and false both store False.
	/// </summary>
	[Description("For VariableValue on Boolean variables only.")]
	public bool? BoolValue { get; init; }

	[Description("For VariableValue on String variables only.")]
	public string? StringValue { get; init; }

	/// <summary>
	/// A missing number is stored as 0.
	/// </summary>
	[Description("For VariableValue on Number variables only.")]
	public double? NumberValue { get; init; }

	/// <summary>
	/// Read only when the parsed operator is Between; otherwise ignored.
	/// </summary>
	[Description("For VariableValue on Number variables with operator Between only.")]
	public double? NumberValue2 { get; init; }

	/// <summary>
	/// TriggerConditionsHelper forces And on the first condition whatever is sent here.
	/// </summary>
	[Description("How this condition joins the previous one: And or Or. Defaults to And. Ignored for the first condition.")]
	public string? AndOr { get; init; }
}
