/*
 * Declares a word bank interaction, exposing its single drop spot shape.
 */
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Shapes.Controls;
using ElbeLia.Quiz;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface IWordBankInteractionShape : IInteractionBaseShape
{
    IWordBankDropSpotShape DropSpot { get; }
}
