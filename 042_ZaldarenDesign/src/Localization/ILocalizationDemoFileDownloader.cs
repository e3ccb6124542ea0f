/*
 * Downloads the localization demo file asynchronously, reporting progress to a wait dialog and
 * honoring cancellation.
 */
using Zaldaren.Threading;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Localization
{
    public interface ILocalizationDemoFileDownloader
    {
        Task<LocalizationDemoDownloadResult> DownloadAsync(IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken);
    }
}
