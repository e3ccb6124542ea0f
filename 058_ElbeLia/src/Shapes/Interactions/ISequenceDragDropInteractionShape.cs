/*
 * Declares a sequence drag and drop interaction that exposes its number text color.
 */
using System.Drawing;
using ElbeLia.Quiz;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface ISequenceDragDropInteractionShape : ISequenceInteractionBaseShape
{
    Color NumberTextColor { get; }
}
