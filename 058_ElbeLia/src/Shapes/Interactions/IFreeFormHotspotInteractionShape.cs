/*
 * Declares a free-form hotspot interaction with flags for new-choice correctness and hand-cursor
 * display. Its add methods build a choice as an oval, a rectangle, a freeform outline or a bounded
 * area, and each returns a scoring data provider.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Shapes.Controls;
using System;
using System.Drawing;
using ElbeLia.Quiz;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface IFreeFormHotspotInteractionShape : IFreeFormInteractionBaseShape
{
    bool NewChoiceIsCorrect { get; }
    Guid LastInsertedChoiceGuid { get; set; }
    bool ShowHandCursor { get; set; }

    #region Methods

    IScoringDataProvider AddOvalChoice();
    IScoringDataProvider AddRectangleChoice();
    /// <summary>
    /// Takes the outline of the new choice as an array of points, whereas AddChoice takes only a
    /// bounding rectangle.
    /// </summary>
    IScoringDataProvider AddFreeformChoice(PointF[] points);
    IScoringDataProvider AddChoice(RectangleF location);
    void AddHotspotChoice(IShape choice);

    #endregion
}
