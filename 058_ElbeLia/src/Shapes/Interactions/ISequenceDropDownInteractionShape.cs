namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A sequence question answered with drop-down lists.
/// </summary>
public interface ISequenceDropDownInteractionShape : ISequenceInteractionBaseShape
{
}
