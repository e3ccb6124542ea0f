namespace Zaldaren.ContentLibrary.View.Internal;

using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Model;

/// <summary>
/// A form factory to help create the team slides browser forms.
/// </summary>
internal interface ITeamSlidesFormFactory
{
    /// <summary>
    /// Creates the team slides browser form.
    /// </summary>
    /// <param name="teamSlidesBrowserModel">The browser model to bind to the browser form.</param>
    /// <returns>A new instance of the team slides browser form.</returns>
    IForm Create(ITeamSlidesBrowserModel teamSlidesBrowserModel);

    /// <summary>
    /// Creates the batch download team slides form.
    /// </summary>
    /// <param name="batchDownloader">The batch downloader to bind to the browser form.</param>
    /// <returns>A new instance of the batch download team slides form.</returns>
    IForm Create(IBatchDownloader batchDownloader);
}
