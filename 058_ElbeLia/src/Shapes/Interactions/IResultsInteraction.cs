/*
 * Extends the design-layer results interaction of the same name. It adds success and failure sub
 * slides, a read-only list of all shapes, the result slide type and source, and flags for existing
 * review and retry triggers.
 */
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.Quiz;
using ElbeLia.Triggers;
using System.Collections.Generic;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface IResultsInteraction : Zaldaren.Design.Shapes.IResultsInteraction
{
    ISubSlide SubSlideSuccess { get; }
    ISubSlide SubSlideFailure { get; }
    IReadOnlyList<IShape> AllShapes { get; }
    ResultSlideType ResultSlideType { get; }
    ResultsInteractionSource Source { get; set; }
    bool HasReviewTrigger { get; }
    bool HasRetryTrigger { get; }

    #region Methods

    IQuiz GetQuiz();
    void CreateResultSlideShapes(ResultSlideType type);
    /// <summary>
    /// Separate from CreateResultSlideShapes, this call creates the legacy set of shapes for the
    /// given result slide type.
    /// </summary>
    void CreateResultSlideLegacyShapes(ResultSlideType type);
    void ReportResultSlideInsertion();
    #endregion
}
