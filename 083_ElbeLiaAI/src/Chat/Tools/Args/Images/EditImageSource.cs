using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Args.Images;

/// <summary>
/// PreviousIteration only applies once the current editing session has produced an image.
/// Attachment expects a file from the `add-attachment` tool.
/// </summary>
[UseOneOfForSchema]
internal enum EditImageSource
{
    /// <summary>
    /// Edit an image file from the `add-attachment` tool.
    /// </summary>
    Attachment,

    /// <summary>
    /// Edit an image shape already on the current slide.
    /// </summary>
    Shape,

    /// <summary>
    /// Keep iterating on the image from the current editing session.
    /// </summary>
    PreviousIteration
}
