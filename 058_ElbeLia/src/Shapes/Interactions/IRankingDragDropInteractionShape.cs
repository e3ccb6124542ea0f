namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A ranking survey question answered by drag and drop.
/// </summary>
public interface IRankingDragDropInteractionShape : ISequenceDragDropInteractionShape
{
}
