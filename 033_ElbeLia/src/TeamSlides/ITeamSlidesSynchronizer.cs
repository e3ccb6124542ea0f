/*
 * Synchronizes team slides asynchronously and returns the resulting team slides manifest.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Microsoft.Extensions.Logging;
using Microsoft.Win32.TaskScheduler;

namespace ElbeLia.TeamSlides;

using System.Threading.Tasks;

internal interface ITeamSlidesSynchronizer
{
    Task<ITeamSlidesManifest> SynchronizeAsync();
}
