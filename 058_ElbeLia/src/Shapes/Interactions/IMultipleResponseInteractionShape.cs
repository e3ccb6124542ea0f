namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A multiple response question: several choices are picked.
/// </summary>
public interface IMultipleResponseInteractionShape : IInteractionBaseShape
{
}
