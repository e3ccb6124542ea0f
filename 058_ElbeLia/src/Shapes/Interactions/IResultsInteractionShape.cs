/*
 * Declares a free-form results shape with result slide settings: resetting and reviewing only
 * incorrect questions, showing correct and incorrect marks in review, and a source. Its calls
 * reach the quiz, update triggers and create result slide shapes.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls;
using ElbeLia.Quiz;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface IResultsInteractionShape : IFreeFormInteractionBaseShape
{
    ResultSlideType ResultSlideType { get; }
    bool ResetIncorrectQuestionsOnly { get; set; }
    bool ShowCorrectIncorrectInReview { get; set; }
    bool ReviewIncorrectQuestionsOnly { get; set; }
    ResultsInteractionSource Source { get; set; }

    #region Methods

    IQuiz GetQuiz();
    void UpdateTriggers();
    /// <summary>
    /// Both first-slide guids are nullable, so either the new or the old value may be absent.
    /// </summary>
    void UpdateResetTrigger(Guid? newFirstSlide, Guid? oldFirstSlide);
    void CreateResultSlideShapes(ResultSlideType type);
    void CreateResultSlideLegacyShapes(ResultSlideType resultSlideType);
    void ReportResultSlideInsertion();
    #endregion
}
