namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A short answer survey question.
/// </summary>
public interface IShortAnswerInteractionShape : ITextEntryInteractionShape
{
}
