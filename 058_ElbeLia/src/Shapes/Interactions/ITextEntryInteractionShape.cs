namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A text entry question: the learner types the answer.
/// </summary>
public interface ITextEntryInteractionShape : IFreeFormTextEntryInteractionShape
{
}
