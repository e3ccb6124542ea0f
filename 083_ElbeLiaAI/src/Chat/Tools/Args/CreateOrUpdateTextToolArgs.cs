/*
 * Opens an AI writing step on slide notes, an existing text shape or a new text box, carrying the
 * instruction plus an optional shape id or placement.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class CreateOrUpdateTextToolArgs
{
    /// <summary>
    /// Required at deserialization; it decides whether ShapeId or Bounds is the relevant input.
    /// </summary>
    [JsonRequired]
    [Description("Where to open AI Writer: Notes = slide notes; Shape = existing text shape (use ShapeId or current selection); NewShape = create new text box and open AI Writer (use Bounds or default position).")]
    public GenerateTextTarget Target { get; set; }

    [Description("The user's specific instruction or topic for the AI Writer (e.g., \"write an intro\", \"make this shorter\", \"fix grammar\"). Omit only if no instruction is provided.")]
    public string UserIntent { get; set; }

    [Description("When Target=Shape, the shape's Id as it appears in slide context as property \"id\". Do NOT pass typeName or Display Name (e.g. \"Text Box 1\"). Omit to use the current selection (single text shape).")]
    public string ShapeId { get; set; }

    /// <summary>
    /// Passing this to BoundsArgs.ToRectangleF yields null when it is omitted or has zero width or
    /// height, as in {x:10, y:10, width:0, height:50}.
    /// </summary>
    [Description("When Target=NewShape: position and size in pixels { x, y, width, height }. REQUIRED when the user specifies a location (e.g. top left, center, bottom). Use slide Size from context to compute x,y. Omit only when the user did not ask for a specific place.")]
    public BoundsArgs Bounds { get; set; }
}
