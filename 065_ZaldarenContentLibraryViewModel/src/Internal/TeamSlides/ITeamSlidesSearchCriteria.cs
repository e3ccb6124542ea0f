/*
 * Declares a team slides search filter with an Any flag, which can be matched against team
 * templates and against team slides.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal interface ITeamSlidesSearchCriteria
{
    bool Any { get; }

    bool Matches(ITeamTemplate teamTemplate);

    bool Matches(ITeamSlide teamSlide);
}
