/*
 * Carries the arguments of an image generation request: a required description, an optional custom
 * style and a size format.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Design.Ai;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Images.Args;

internal sealed class GenerateImageToolArgs
{
    [JsonRequired]
    [Description("A description of the image to be generated.")]
    public string? Description { get; set; }

    [Description("A custom description about the style of the image. Leave this empty for the default style.")]
    public string? CustomStyle { get; set; }

    [Description("Indicates the size format of the image to be generated. Landscape is the default.")]
    public AiImageSize Format { get; set; }

    /// <summary>
    /// JsonIgnore keeps this out of the tool call; GenerateImageTool.PrepArgs fills it with a fresh
    /// unique key.
    /// </summary>
    [SchemaIgnore]
    [JsonIgnore]
    internal string? CurrentIterationId { get; set; }
}
