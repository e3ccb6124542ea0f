using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Threading;
using Zaldaren.Translation;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The translation service: documents and media translated in bulk, and the language pairs
    /// that video can be dubbed in.
    /// </summary>
    public interface ITranslator
    {
        Task<MediaVideoSupportedLanguages> GetVideoLanguagePairsAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Uploads a content file (a course's source text) and gives the id the service keeps it under.
        /// </summary>
        Task<string> UploadContentFileAsync(string filePath, CancellationToken cancellationToken);

        Task<Result<List<BulkTranslationResult>, TranslationRequestError>> TryTranslateDocumentInBulkAsync(BulkTranslationParameters parameters, CancellationToken cancellationToken);

        Task<List<MediaTranslationResult>> TranslateMediaInBulkAsync(BulkMediaTranslationParameters parameters, ThreadedWaitDialogProgressData progressData, System.IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken);

        Task<List<MediaTranslationResult>> RetranslateMediaInBulkAsync(BulkMediaRetranslationParameters parameters, ThreadedWaitDialogProgressData progressData, System.IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken);
    }
}
