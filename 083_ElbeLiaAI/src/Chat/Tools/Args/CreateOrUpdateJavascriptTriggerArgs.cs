/*
 * Carries the basic arguments for creating or updating a JavaScript trigger, and a named
 * customizer adjusts its schema. Only TriggerName must appear in the JSON, so SlideId, Id, Message
 * and JavaScript can bind as null.
 */
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

[SchemaCustomizer(typeof(CreateOrUpdateJavascriptTriggerToolArgsSchemaCustomizer))]
internal sealed class CreateOrUpdateJavascriptTriggerArgs
{
    [JsonRequired]
    [Description("The human readable name of the trigger, in {language} or the language you are currently using to chat.")]
    public string TriggerName { get; set; }

    [Description("The id of a JavaScript trigger that already exists on the slide identified by slideId.\r\nOnly provide this if you previously created a trigger on this exact same slide (same slideId) in this conversation.\r\nIf you are working on a different slide, or have not yet created a trigger on this slide, omit this field entirely — a new trigger will be created automatically.")]
    public string Id { get; set; }

    /// <summary>
    /// Not marked required here, unlike the extended variant, so a missing SlideId binds as null.
    /// </summary>
    [Description("The id property of the working slide or slide layer where the trigger will be modified or created. If a slide is not specified, use the current slide's id")]
    public string SlideId { get; set; }

    [Description("A message about the trigger that you are creating or updating, to be displayed to the user, like \"I am creating a trigger for you that...\", but in {language} or the language you are currently using to chat.")]
    public string Message { get; set; }

    [Description("Return ALL code here. Never put code in the assistant message.")]
    public string JavaScript { get; set; }

    /// <summary>
    /// Nullable, so an absent time stays distinct from an explicit zero seconds.
    /// </summary>
    [Description("The time in seconds when triggers with 'OnTimelineEvent' events execute")]
    public double? TimeSeconds { get; set; }
}
