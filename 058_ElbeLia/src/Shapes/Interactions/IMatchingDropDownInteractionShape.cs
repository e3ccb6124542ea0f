namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A matching question answered with drop-down lists.
/// </summary>
public interface IMatchingDropDownInteractionShape : IMatchingInteractionBaseShape
{
}
