/*
 * Where generated text goes: notes, an existing text shape, or a new one; the Descriptions tell
 * the model when ShapeId and Bounds may be left out.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Shapes.Args;

internal enum GenerateTextTarget
{
   [Description("Slide notes. Content goes in the notes pane.")]
   Notes,

   [Description("An existing text shape. Use ShapeId to target a specific shape, or omit to use the current selection.")]
   Shape,

   [Description("A new text shape. Provide Bounds when you have a clear place; omit when the slide is busy and the tool will use a default position.")]
   NewShape
}
