using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Triggers.Args;

/// <summary>
/// Arguments for creating or updating a JavaScript trigger.
/// </summary>
[SchemaCustomizer(typeof(CreateOrUpdateJavascriptTriggerToolArgsSchemaCustomizer))]
internal sealed class CreateOrUpdateJavascriptTriggerToolArgs
{
	/// <summary>
	/// Gets or sets the triggerId of the trigger to modify. If omitted, a new trigger will be created.
	/// </summary>
	[Description("The id of a JavaScript trigger that already exists on the slide identified by slideId.\r\nOnly provide this if you previously created a trigger on this exact same slide (same slideId) in this conversation.\r\nIf you are working on a different slide, or have not yet created a trigger on this slide, omit this field entirely — a new trigger will be created automatically.")]
	public string? Id { get; set; }

	/// <summary>
	/// Gets or sets the unique id of the slide.
	/// </summary>
	[Description("The id property of the working slide or slide layer where the trigger will be modified or created. If a slide is not specified, use the current slide's id")]
	public string? SlideId { get; set; }

	/// <summary>
	/// Gets or sets the chat message to be displayed to the user about the edit that was done.
	/// </summary>
	[Description("A message about the trigger that you are creating or updating, to be displayed to the user, like \"I am creating a trigger for you that...\", but in {language} or the language you are currently using to chat.")]
	public string? Message { get; set; }

	/// <summary>
	/// Gets or sets the content of the trigger, without specifying function() or passing in arguments
	/// </summary>
	[Description("Return ALL code here. Never put code in the assistant message.")]
	public string? JavaScript { get; set; }

	/// <summary>
	/// Gets or sets the time in <see cref="TimeSeconds"/> seconds where triggers with 'OnTimelineEvent' events execute
	/// </summary>
	[Description("The time in seconds when triggers with 'OnTimelineEvent' events execute")]
	public double? TimeSeconds { get; set; }

	/// <summary>
	/// Gets or sets the name of the trigger
	/// </summary>
	[Description("The human readable name of the trigger, in {language} or the language you are currently using to chat.")]
	[JsonRequired]
	public string? TriggerName { get; set; }
}
