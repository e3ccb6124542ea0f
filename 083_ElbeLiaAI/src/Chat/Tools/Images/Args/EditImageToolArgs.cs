/*
 * Carries the arguments of an image edit request: the edit description, one or more source images,
 * style, size and aspect ratio, and whether the result needs transparency. The public properties
 * come from the JSON tool call. The three internal JsonIgnore properties are never read from that
 * JSON and must be set by code.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Design.Ai;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Utils;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Images.Args;

internal sealed class EditImageToolArgs
{
    [JsonRequired]
    [Description("A JSON object description of how to edit the image.")]
    [JsonConverter(typeof(StringOrObjectConverter))]
    public string? Description { get; set; }

    /// <summary>
    /// Entries keep the order they are given in, and that order matters to the request. Each entry
    /// is an EditImageSourceItem whose Source selects the id field in use.
    /// </summary>
    [JsonRequired]
    [Description("One or more input images, in a sensible order for the request (e.g. the slide image to modify first, then a reference from an attachment). Each entry uses source with the appropriate id fields; use empty strings and 0 for fields that do not apply (see per-field descriptions).")]
    public IReadOnlyList<EditImageSourceItem> SourceImages { get; set; }

    [JsonRequired]
    [Description("REQUIRED - A short description of the image edit being performed.")]
    public string? PlainTextDescription { get; set; }

    [Description("A custom description about the style of the image. Leave this empty for the default style.")]
    public string? CustomStyle { get; set; }

    [Description("Indicates the size format of the edited image. Landscape is the default.")]
    public AiImageSize Format { get; set; }

    /// <summary>
    /// This is a free string, so any value passes deserialization; the ratios listed in the
    /// description are not checked here.
    /// </summary>
    [Description("Output aspect ratio when the user explicitly requests a change. Null preserves the source image aspect ratio. When set, use one of these values: 1:1, 3:2, 2:3, 3:4, 4:3, 4:5, 5:4, 9:16, 16:9, 21:9, 1:4, 4:1, 1:8, 8:1.")]
    public string? ImageAspectRatio { get; set; }

    [Description("True when the edit leaves part of the image empty, even when the user doesn't say transparent: removing, deleting, or cutting out the background, keeping or isolating only a subject, or making part of the image, such as the background or the view through windows, transparent or see-through. False otherwise, including when the user asks to replace the background with something else or fill it with a color.")]
    public bool TransparencyRequested { get; set; }

    /// <summary>
    /// Internal and JsonIgnore, so a tool call cannot supply these; they stay null or false until
    /// code assigns them.
    /// </summary>
    [SchemaIgnore]
    [JsonIgnore]
    internal string? CurrentIterationId { get; set; }

    [SchemaIgnore]
    [JsonIgnore]
    internal string? InitialIterationId { get; set; }

    [SchemaIgnore]
    [JsonIgnore]
    internal bool SourceImageHasTransparency { get; set; }
}
