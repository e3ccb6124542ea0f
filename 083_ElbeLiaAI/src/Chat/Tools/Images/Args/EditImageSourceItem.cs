/*
 * Describes one input image for an edit request: Source picks which of the other fields applies,
 * and the fields that do not apply are set to empty strings or 0. EditImageToolArgs holds a list
 * of these.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Images.Args;

internal sealed class EditImageSourceItem
{
    /// <summary>
    /// JsonRequired makes System.Text.Json throw when an entry omits Source, so every item names
    /// its kind.
    /// </summary>
    [JsonRequired]
    [Description("Which kind of input this is: Attachment for a user attachment in the latest message, Shape for a picture on the slide, PreviousIteration for a prior chat-generated or edited image.")]
    public EditImageSource Source { get; set; }

    [Description("When Source is PreviousIteration, the iteration to use, or the chain id from context. Otherwise use an empty string.")]
    public string? IterationId { get; set; }

    [Description("When Source is Shape, a picture or marker shape id from context (see MarkerHasImageMedia). May be left empty to use a selected picture. Otherwise use an empty string.")]
    public string? PictureShapeId { get; set; }

    [Description("When Source is Attachment, 0-based index in the most recent user message’s attachment list (0 when only one). Otherwise 0.")]
    public int AttachmentIndex { get; set; }
}
