using System;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

/// <summary>
/// Downloads the chosen team projects one after another, showing its progress as the other
/// content library downloads do; disposing it ends the download.
/// </summary>
public interface ITeamSlidesBatchDownloader : IBatchDownloader, IDisposable
{
}
