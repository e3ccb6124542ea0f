using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.Attributes;

namespace ElbeLia.AI.Chat.Tools.Slides.Args;

internal sealed class UpdateSlidePropertiesToolArgs : IJqToolArgs
{
    [JsonRequired]
    [Description("A jq query over the project scenes and slides (see .scenes and .slides) that selects the slides. Output must be an array of objects, each with an 'id' from .slides[].id.")]
    [JqSchema(typeof(SlidePropertySelection))]
    public required string JqQuery { get; set; }

    [Description("The properties to set on every selected slide. Omit it (or leave every field unset) to read the selected slides' current properties.")]
    public SlidePropertiesPatch? Properties { get; set; }
}
