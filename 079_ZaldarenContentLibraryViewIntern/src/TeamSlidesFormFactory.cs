/*
 * Creates this library's forms as IForm: a TeamSlidesBrowser for a browser model, or a
 * DownloadForm for a batch downloader.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class TeamSlidesFormFactory : ITeamSlidesFormFactory
{
    public IForm Create(ITeamSlidesBrowserModel teamSlidesBrowserModel) => new TeamSlidesBrowser(teamSlidesBrowserModel);
    public IForm Create(IBatchDownloader batchDownloader) => new DownloadForm(batchDownloader);
}
