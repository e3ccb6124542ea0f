namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A pick-many survey question.
/// </summary>
public interface IPickManyInteractionShape : IMultipleResponseInteractionShape
{
}
