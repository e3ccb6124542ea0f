/*
 * Base arguments for content-generation tools: free-text directions plus the slide ids the content
 * draws on.
 */
using System;

using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal abstract class ContentGenerationArgsBase
{
    [Description("Additional instructions on how to create the content.")]
    [JsonRequired]
    public string Directions { get; set; }

    [Description("The id properties of the slides to include. Use the ChooseContentTool tool if this isn't known.")]
    [JsonRequired]
    public string[] SlideIds { get; set; } = Array.Empty<string>();
}
