namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A freeform pick-one question: one of the slide's objects is picked.
/// </summary>
public interface IFreeFormPickOneInteractionShape : IFreeFormInteractionBaseShape
{
}
