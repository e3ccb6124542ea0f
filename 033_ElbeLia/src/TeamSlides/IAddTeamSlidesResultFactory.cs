/*
 * Builds an add team slides result from the dialog view model and the team slides manifest.
 */
namespace ElbeLia.TeamSlides;

using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

internal interface IAddTeamSlidesResultFactory
{
    IAddTeamSlidesResult Create(IAddTeamSlidesViewModel addTeamSlidesViewModel, ITeamSlidesManifest teamSlidesManifest);
}
