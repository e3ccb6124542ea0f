/*
 * Project-wide quiz and tracking queries: the quiz lists, slide counts, the slides-viewed
 * requirement, the result slides and the one chosen for tracking, and the tracking mode.
 * IQuizResultSlide reduces a result slide to an id and a display name, and ISlideNumbersProvider
 * offers the same five-count tuple on its own.
 */
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish;

public interface IQuizManager
{
    TrackingMode TrackingMode { get; set; }
    List<IQuiz> GetQuizzes();
    List<IQuiz> GetAllQuizzes();
    (int Total, int Scenarios, int Questions, int Slides, int Hyperlinks) SlideNumbers { get; }
    int SlideCount { get; }
    int SlidesViewedToComplete { get; }
    ISlidesViewedTrackingData SlidesViewedTrackingData { get; }
    IList<IQuizResultSlide> ResultSlides { get; }
    IQuizResultSlide ResultSlideToTrack { get; set; }
    bool CanUseCompleteTrigger { get; }
    TrackingMode CalculateTrackingMode(SubmitTriggerProvider provider);
}

public interface IQuizResultSlide 
{
    string Id { get; }
    string DisplayName { get; }

}

public interface ISlideNumbersProvider
{
    (int Total, int Scenarios, int Questions, int Slides, int Hyperlinks) SlideNumbers { get; }
}
