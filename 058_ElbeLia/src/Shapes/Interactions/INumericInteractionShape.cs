/*
 * Declares a numeric interaction as a text entry interaction that adds a numeric evaluation type
 * and a call to clear all its choices.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls;
using ElbeLia.Quiz;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface INumericInteractionShape : ITextEntryInteractionShape
{
    InteractionNumericEvalType EvalType { get; set; }

    #region Methods

    void ClearChoices();
    #endregion
}
