namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A ranking survey question answered with drop-down lists.
/// </summary>
public interface IRankingDropDownInteractionShape : ISequenceDropDownInteractionShape
{
}
