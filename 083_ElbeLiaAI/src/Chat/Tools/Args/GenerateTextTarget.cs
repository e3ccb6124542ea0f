/*
 * Picks where generated text is written, with each member's Description telling the caller which
 * optional argument, ShapeId or Bounds, applies and what happens when it is omitted.
 */
using System.ComponentModel;
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Args;

internal enum GenerateTextTarget
{
    [Description("Slide notes. Content goes in the notes pane.")]
    Notes,

    [Description("An existing text shape. Use ShapeId to target a specific shape, or omit to use the current selection.")]
    Shape,

    [Description("A new text shape. Provide Bounds when you have a clear place; omit when the slide is busy and the tool will use a default position.")]
    NewShape
}
