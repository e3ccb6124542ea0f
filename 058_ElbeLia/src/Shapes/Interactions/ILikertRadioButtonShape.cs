using Zaldaren.Design.Shapes.Simple.Buttons;

namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// The radio button a Likert question draws its scale with.
/// </summary>
public interface ILikertRadioButtonShape : IRadioButtonShape
{
}
