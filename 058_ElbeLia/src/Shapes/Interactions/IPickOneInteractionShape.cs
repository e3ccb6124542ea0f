namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A pick-one survey question.
/// </summary>
public interface IPickOneInteractionShape : IMultipleChoiceInteractionShape
{
}
