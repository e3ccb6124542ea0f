using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Triggers.Args;

/// <summary>
/// Arguments for creating or updating a JavaScript trigger.
/// </summary>
[SchemaCustomizer(typeof(CreateOrUpdateJavascriptTriggerToolExtendedArgsSchemaCustomizer))]
internal sealed class CreateOrUpdateJavascriptTriggerToolExtendedArgs
{
	/// <summary>
	/// Gets or sets the triggerId of an existing trigger to modify. Must match the trigger's event and source/target object when updating.
	/// </summary>
	[Description("The id of an existing JavaScript trigger to update.\r\nOnly provide this when the existing trigger is on the same slideId and has the same event and source/target object as this request.\r\nFor interaction triggers, match against the trigger's sourceId/targetId in the slide JSON so a click trigger for one object is not reused for another object.\r\nIf no matching trigger exists, omit this field entirely so a new trigger is created automatically.")]
	public string? Id { get; set; }

	/// <summary>
	/// Gets or sets the unique id of the slide.
	/// </summary>
	[Description(
		"REQUIRED. The id property of the working slide or slide layer where the trigger will be modified or created. " +
		"You MUST always provide the current slide or layer's id. The tool will fail if this is omitted.")]
	[JsonRequired]
	public string? SlideId { get; set; }

	/// <summary>
	/// Gets or sets the event that executes the trigger.
	/// </summary>
	[Description("The event that executes the trigger. Defaults to 'OnStart'")]
	public string Event { get; set; } = "OnStart";

	/// <summary>
	/// Gets or sets the trigger source id (object whose event fires the trigger).
	/// </summary>
	[Description(
		"Optional. The ID of the object whose event fires the trigger (e.g., the clicked button, or the shape whose timeline ends). " +
		"Do NOT confuse this with the object being animated in JavaScript. " +
		"If omitted for OnStart/OnEnd, the trigger attaches to the slide. Ignored for OnClicksOutSide (which attaches to SlideId and uses ClickOutsideShapeIds instead).")]
	[JsonPropertyName("triggerSourceId")]
	public string? TriggerSourceId { get; set; }

	/// <summary>
	/// Gets or sets the chat message to be displayed to the user about the edit that was done.
	/// </summary>
	[Description("A message about the trigger that you are creating or updating, to be displayed to the user, like \"I am creating a trigger for you that...\", but in {language} or the language you are currently using to chat.")]
	public string? Message { get; set; }

	/// <summary>
	/// Gets or sets the content of the trigger, without specifying function() or passing in arguments.
	/// </summary>
	[Description("Return ALL code here. Never put code in the assistant message.")]
	public string? JavaScript { get; set; }

	/// <summary>
	/// Gets or sets the time in <see cref="TimeSeconds"/> seconds for OnTimelineEvent triggers to execute.
	/// </summary>
	[Description("The time in seconds when triggers with 'OnTimelineEvent' events execute")]
	public double? TimeSeconds { get; set; }

	/// <summary>
	/// Gets or sets the name of the trigger
	/// </summary>
	[Description("The human readable name of the trigger, in {language} or the language you are currently using to chat.")]
	[JsonRequired]
	public string? TriggerName { get; set; }

	/// <summary>
	/// Gets or sets the key code and modifiers for OnKeyPress events (Windows Forms Keys enum value).
	/// </summary>
	[Description("Optional. For OnKeyPress events, the key code and modifiers as a Windows Forms Keys value (integer). Use when event is OnKeyPress to specify which key triggers the action.")]
	public int? KeyCode { get; set; }

	/// <summary>
	/// Gets or sets the state name that when the shape changes to it, the trigger fires (e.g. Normal, Hidden, Visited, or a custom state name).
	/// </summary>
	[Description("REQUIRED when event is OnStateChange. The state name that when the shape changes to it, the trigger fires (e.g. 'Normal', 'Hidden', 'Visited', or a custom state name like 'New State').")]
	public string? StateName { get; set; }

	/// <summary>
	/// Gets or sets the id(s) of the shape(s) to watch for state changes (onStateChange events).
	/// </summary>
	[Description("For OnStateChange events, the id(s) of the shape(s) to watch for state changes. Required when event is OnStateChange - use stateObjectIds or triggerSourceId (triggerSourceId is used as the shape to watch if stateObjectIds is omitted).")]
	public string[]? StateObjectIds { get; set; }

	/// <summary>
	/// Gets or sets how multiple watched shapes combine: includeAll, includeAnyOf, or includeNoneOf (aliases: all, any, none).
	/// </summary>
	[Description("OnStateChange only. How to combine multiple watched shapes against stateName: includeAll (default — every shape must match), includeAnyOf (at least one matches), includeNoneOf (no shape matches — e.g. none are in Hover). Aliases: all, any, none. Omit when updating to leave unchanged.")]
	public string? StateInclude { get; set; }

	/// <summary>
	/// Gets or sets whether the state test is positive or negative: IsAre (aliases: are, is) or IsAreNot (aliases: not, 'is not').
	/// </summary>
	[Description("OnStateChange only. Whether the state test is positive or negative. Valid values: IsAre (aliases: are, is) — shape IS in the named state; IsAreNot (aliases: not, 'is not') — shape is NOT in the named state. Omit when updating to leave unchanged.")]
	public string? StatesAreNot { get; set; }

	/// <summary>
	/// Gets or sets the shape ids from slide JSON that define the inside region for OnClicksOutSide (the trigger runs when the user clicks outside all of these shapes).
	/// </summary>
	[Description("For OnClicksOutSide: shape ids from slide JSON that define the inside region (the trigger runs when the user clicks outside all of these shapes). The trigger host is always slideId — do not use triggerSourceId for the exclusion shape.")]
	public string[]? ClickOutsideShapeIds { get; set; }
}
