/*
 * Pairs a shape id with a writer target state. IsHeldBy matches the id ignoring case and the state
 * exactly.
 */
using System;

namespace ElbeLia.AI.Chat.Tools.Writer {
  internal sealed record WriterReplacement(string ShapeId, WriterTargetState State) {
    public bool IsHeldBy(string shapeId, WriterTargetState state) =>
      String.Equals(ShapeId, shapeId, StringComparison.OrdinalIgnoreCase) && State == state;
  }
}
