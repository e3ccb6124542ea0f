/*
 * Declares a Likert survey interaction, exposing its scale shape, its statement shapes as an array
 * and a radio button shape.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Shapes.Controls;
using ElbeLia.Quiz;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface ILikertInteractionShape : IInteractionBaseShape
{
    ILikertScaleShape LikertScale { get; }
    ILikertStatementShape[] LikertStatements { get; }
    ILikertRadioButtonShape Radio { get; }
}
