using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.Attributes;

namespace ElbeLia.AI.Chat.Tools.Triggers.Args;

// Note: JSON schema may be emitted for this type; avoid dynamic/ExpandoObject and recursive types. Keep enums emitted as string names.
internal sealed class EditTriggerArgs : IJqSlideToolArgs
{
    /// <summary>
    /// Must be an id; names are not resolved to slides.
    /// </summary>
    [Description("The exact slide or slide layer id from context or currentSlide.id. Never a slide title, display name, or rootSlideName.")]
    public string? SlideId { get; set; }

    /// <summary>
    /// Required; the query both selects triggers and produces partial updates that follow the
    /// TriggerUpdateModel schema.
    /// </summary>
    [JsonRequired]
    [JqSchema(typeof(TriggerUpdateModel))]
    [Description("A jq query that selects triggers and computes the updates to apply. Properties must adhere to the associated schema for this property. Only include properties you want to change.")]
    public string JqQuery { get; set; }
}
