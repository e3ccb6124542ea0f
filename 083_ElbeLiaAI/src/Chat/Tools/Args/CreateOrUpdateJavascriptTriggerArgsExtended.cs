/*
 * Carries the richer arguments for creating or updating a JavaScript trigger. Beyond the basic
 * fields, it names the firing event, the source object, and settings for key presses, state
 * changes and clicks outside shapes. TriggerName and SlideId must both appear in the JSON or
 * deserialization throws; every other member may be null or keep its initializer. A named schema
 * customizer adjusts the generated schema.
 */
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

[SchemaCustomizer(typeof(CreateOrUpdateJavascriptTriggerToolExtendedArgsSchemaCustomizer))]
internal sealed class CreateOrUpdateJavascriptTriggerArgsExtended
{
    [JsonRequired]
    [Description("The human readable name of the trigger, in {language} or the language you are currently using to chat.")]
    public string TriggerName { get; set; }

    [Description("The id of an existing JavaScript trigger to update.\r\nOnly provide this when the existing trigger is on the same slideId and has the same event and source/target object as this request.\r\nFor interaction triggers, match against the trigger's sourceId/targetId in the slide JSON so a click trigger for one object is not reused for another object.\r\nIf no matching trigger exists, omit this field entirely so a new trigger is created automatically.")]
    public string Id { get; set; }

    /// <summary>
    /// Unlike the basic trigger arguments, SlideId is required here, so a request without it fails
    /// to bind.
    /// </summary>
    [JsonRequired]
    [Description("REQUIRED. The id property of the working slide or slide layer where the trigger will be modified or created. You MUST always provide the current slide or layer's id. The tool will fail if this is omitted.")]
    public string SlideId { get; set; }

    /// <summary>
    /// The attribute pins the JSON key to triggerSourceId, whatever naming policy the serializer
    /// uses.
    /// </summary>
    [JsonPropertyName("triggerSourceId")]
    [Description("Optional. The ID of the object whose event fires the trigger (e.g., the clicked button, or the shape whose timeline ends). Do NOT confuse this with the object being animated in JavaScript. If omitted for OnStart/OnEnd, the trigger attaches to the slide. Ignored for OnClicksOutSide (which attaches to SlideId and uses ClickOutsideShapeIds instead).")]
    public string TriggerSourceId { get; set; }

    /// <summary>
    /// The initializer applies only when the key is omitted; an explicit JSON null replaces it with
    /// null.
    /// </summary>
    [Description("The event that executes the trigger. Defaults to 'OnStart'")]
    public string Event { get; set; } = "OnStart";

    [Description("A message about the trigger that you are creating or updating, to be displayed to the user, like \"I am creating a trigger for you that...\", but in {language} or the language you are currently using to chat.")]
    public string Message { get; set; }

    [Description("Return ALL code here. Never put code in the assistant message.")]
    public string JavaScript { get; set; }

    [Description("The time in seconds when triggers with 'OnTimelineEvent' events execute")]
    public double? TimeSeconds { get; set; }

    /// <summary>
    /// Keys packs the key code and modifier flags into one integer: for example, Control+A is
    /// Keys.Control (131072) plus Keys.A (65), giving 131137.
    /// </summary>
    [Description("Optional. For OnKeyPress events, the key code and modifiers as a Windows Forms Keys value (integer). Use when event is OnKeyPress to specify which key triggers the action.")]
    public int? KeyCode { get; set; }

    [Description("REQUIRED when event is OnStateChange. The state name that when the shape changes to it, the trigger fires (e.g. 'Normal', 'Hidden', 'Visited', or a custom state name like 'New State').")]
    public string StateName { get; set; }

    [Description("For OnStateChange events, the id(s) of the shape(s) to watch for state changes. Required when event is OnStateChange - use stateObjectIds or triggerSourceId (triggerSourceId is used as the shape to watch if stateObjectIds is omitted).")]
    public string[] StateObjectIds { get; set; }

    /// <summary>
    /// These two settings are kept as strings rather than enums, so aliases such as all, any or not
    /// can bind; a null value is what signals leaving the setting unchanged.
    /// </summary>
    [Description("OnStateChange only. How to combine multiple watched shapes against stateName: includeAll (default — every shape must match), includeAnyOf (at least one matches), includeNoneOf (no shape matches — e.g. none are in Hover). Aliases: all, any, none. Omit when updating to leave unchanged.")]
    public string StateInclude { get; set; }

    [Description("OnStateChange only. Whether the state test is positive or negative. Valid values: IsAre (aliases: are, is) — shape IS in the named state; IsAreNot (aliases: not, 'is not') — shape is NOT in the named state. Omit when updating to leave unchanged.")]
    public string StatesAreNot { get; set; }

    /// <summary>
    /// The inside region is a set: for example, ids [a, b] make the trigger fire only on clicks
    /// that land outside both shapes.
    /// </summary>
    [Description("For OnClicksOutSide: shape ids from slide JSON that define the inside region (the trigger runs when the user clicks outside all of these shapes). The trigger host is always slideId — do not use triggerSourceId for the exclusion shape.")]
    public string[] ClickOutsideShapeIds { get; set; }
}
