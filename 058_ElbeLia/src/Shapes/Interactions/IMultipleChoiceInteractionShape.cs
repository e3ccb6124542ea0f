namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A multiple choice question: one choice is picked.
/// </summary>
public interface IMultipleChoiceInteractionShape : IInteractionBaseShape
{
}
