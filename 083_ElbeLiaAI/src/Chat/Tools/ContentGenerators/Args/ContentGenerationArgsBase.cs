using System;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

/// <summary>
/// JsonRequired makes deserialization throw if either property is missing, so the empty SlideIds
/// default never stands in for an absent list.
/// </summary>
internal abstract class ContentGenerationArgsBase
{
    /// <summary>Additional instructions on how to create the content.</summary>
    [JsonRequired, Description("Additional instructions on how to create the content.")]
    public required string Directions { get; set; }

    /// <summary>Gets or sets the collection of slide IDs.</summary>
    [JsonRequired, Description("The id properties of the slides to include. Use the ChooseContentTool tool if this isn't known.")]
    public required string[] SlideIds { get; set; } = Array.Empty<string>();
}
