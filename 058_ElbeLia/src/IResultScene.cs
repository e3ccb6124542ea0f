/*
 * A simulation scene for result slides that can add slides and remove result slides and their
 * quizzes.
 */
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Enums;

namespace ElbeLia;

public interface IResultScene : ISimulationScene, IIssueProviders
{
    ISlide NewSlide();

    void RemoveResultSlide(ResultSlideType resultSlideType);
    void RemoveResultSlideQuizzesFromQuizManager();
}
