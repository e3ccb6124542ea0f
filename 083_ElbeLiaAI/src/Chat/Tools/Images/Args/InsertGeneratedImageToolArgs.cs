/*
 * Names a stored iteration to place on the slide, either as a new picture or, when PictureShapeId
 * is set, as a replacement.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Images.Args;

internal sealed class InsertGeneratedImageToolArgs
{
    [JsonRequired]
    [Description("IterationId of the iteration to insert or use for replacement. This ID was previously returned from generating or editing an image.")]
    public string IterationId { get; set; }

    /// <summary>
    /// InsertGeneratedImageTool treats a blank or whitespace value as unset.
    /// </summary>
    [Description("When set, replaces the picture on that shape (picture or marker-with-image Id from context). Omit to insert a new picture.")]
    public string? PictureShapeId { get; set; }
}
