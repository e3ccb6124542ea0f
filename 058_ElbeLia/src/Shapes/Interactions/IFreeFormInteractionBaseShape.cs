/*
 * Declares what all free-form interactions share on top of the interaction base: whether the slide
 * supports the interaction, whether it is free-form, a settable new flag, glow on a selected shape
 * and a list of valid choice shapes.
 */
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Controls;
using System.Collections.Generic;
using Zaldaren.Design.ErrorList.Issues;

namespace ElbeLia.Shapes.Interactions;

public interface IFreeFormInteractionBaseShape : IInteractionBaseShape
{
    bool SlideSupportsInteraction { get; }
    bool IsFreeForm { get; }
    bool IsNew { get; set; }

    #region Methods

    void ApplySelectedGlow(IShape s);

    List<IShape> GetValidChoiceShapes();

    #endregion
}
