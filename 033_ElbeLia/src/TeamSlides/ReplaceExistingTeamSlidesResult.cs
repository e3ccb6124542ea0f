/*
 * Carries the existing team template picked for replacement; PublishTeamSlidesOperation checks for
 * this type to call ReplaceExistingAsync.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

namespace ElbeLia.TeamSlides
{
    internal sealed class ReplaceExistingTeamSlidesResult : IAddTeamSlidesResult
    {
        public ITeamTemplate Template
        {
            get;
            private set;
        }

        public ReplaceExistingTeamSlidesResult(ITeamTemplate template)
        {
            Template = template;
        }
    }
}
