namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A matching question answered by drag and drop.
/// </summary>
public interface IMatchingDragDropInteractionShape : IMatchingInteractionBaseShape
{
}
