namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A matching question: each choice is matched to an answer.
/// </summary>
public interface IMatchingInteractionBaseShape : IInteractionBaseShape
{
}
