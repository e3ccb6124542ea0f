using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Threading;

namespace Zaldaren.Design.Publish.Tracking
{
    /// <summary>
    /// Uploads the project's current content to a review so that translation
    /// review round-trips have a source-language pair.
    /// </summary>
    public interface IBackfillSourceContentUploader
    {
        /// <summary>
        /// Returns the result of the upload as a string, reporting progress through the wait-dialog
        /// progress data.
        /// </summary>
        Task<Result<string>> UploadCurrentContentAsync(string contentLanguageTag, ThreadedWaitDialogProgressData progressData, System.IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken);
    }
}
