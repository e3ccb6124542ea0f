using Zaldaren.Design.Shapes.Controls;

namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A label and drop-down pair, one choice of a matching drop-down question.
/// </summary>
public interface IInteractionLabeledDropDownShape : ILabeledDropDownShape
{
}
