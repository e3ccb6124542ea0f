namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A sequence question: the choices are put in order.
/// </summary>
public interface ISequenceInteractionBaseShape : IInteractionBaseShape
{
}
