namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A freeform pick-many question: several of the slide's objects are picked.
/// </summary>
public interface IFreeFormPickManyInteractionShape : IFreeFormInteractionBaseShape
{
}
