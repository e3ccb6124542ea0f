/*
 * Declares a reviewable results interaction that can create a submit quiz trigger and update its
 * triggers.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.Quiz;
using Zaldaren.Design.Ai;

namespace ElbeLia.Shapes.Interactions;

public interface IStorylineResultsInteraction : IResultsInteraction, IReviewable
{
    #region Methods

    void CreateSubmitQuizTrigger();
    void UpdateTriggers();
    #endregion
}
