/*
 * Uploads the course's source text for a tracking backfill and returns the id the translation
 * service gives the uploaded content. The method reports progress, collects translation units
 * through the item processor and unit provider, has CourseTranslator write them into a source
 * file, and uploads that file through the translator. Any failure other than cancellation is
 * logged, reported silently and returned as a failed Result. Cancellation is not caught and
 * reaches the caller.
 */
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json.Linq;
using Serilog;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Tracking;
using Zaldaren.Globalization;
using Zaldaren.Globalization.Translation;

namespace ElbeLia.Publish
{
    /// <summary>
    /// Stateless apart from its injected services, so one instance can serve repeated uploads.
    /// </summary>
    public class BackfillSourceContentUploader : IBackfillSourceContentUploader
    {
        private readonly ITranslator translator;
        private readonly ITranslationItemProcessor translationItemProcessor;
        private readonly ITranslationUnitProvider translationUnitProvider;
        private readonly IProductInformationBase productInformation;
        private readonly IErrorReporter errorReporter;
        private readonly ILogger logger;

        /// <summary>
        /// Constructor
        /// </summary>
        public BackfillSourceContentUploader(
            ITranslator translator,
            ITranslationItemProcessor translationItemProcessor,
            ITranslationUnitProvider translationUnitProvider,
            IProductInformationBase productInformation,
            IErrorReporter errorReporter,
            ILogger logger)
        {
            this.translator = translator;
            this.translationItemProcessor = translationItemProcessor;
            this.translationUnitProvider = translationUnitProvider;
            this.productInformation = productInformation;
            this.errorReporter = errorReporter;
            // Tags every log event from this class with its source type.
            this.logger = logger.ForContext<BackfillSourceContentUploader>();
        }

        /// <summary>
        /// Gathers the course's whole source text (the units of a full translation) into the source
        /// document the translation service reads, uploads it and gives the id of the uploaded content.
        /// The text is gathered on the caller's thread, since it reads the open project.
        /// </summary>
        public async Task<Result<string>> UploadCurrentContentAsync(string contentLanguageTag, ThreadedWaitDialogProgressData progressData, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken)
        {
            try
            {
                // The with expression copies the caller's progress record and changes only its
                // text, so progressData itself stays as passed in.
                progress.Report(progressData with { ProgressText = ElbeLia.Properties.Resources.PublishTrackingBackfillUploadingMessage });

                // Materialized once so the preparation and the logged unit count use the same
                // units rather than enumerating the processor's sequence twice.
                var translationUnits = translationItemProcessor.ProcessItems(TranslationTarget.Translation, translationUnitProvider).ToList();
                // The context is left out: it belongs to a translation, and this is an upload alone.
                using var prepared = new CourseTranslator(null, translator, productInformation)
                    .PrepareTextTranslation(translationUnits, cancellationToken: cancellationToken);

                // ConfigureAwait(false) lets the rest run off the caller's thread. The prepared
                // object is disposed only when the try block ends, after this await, so it stays
                // in scope while its SourceFilePath is uploaded.
                var contentId = await translator.UploadContentFileAsync(prepared.SourceFilePath, cancellationToken).ConfigureAwait(false);
                logger.Information("Uploaded the source content for {ContentLanguageTag} ({UnitCount} units) as {ContentId}", contentLanguageTag, translationUnits.Count, contentId);
                return Result<string>.Success(contentId);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                // The filter leaves OperationCanceledException uncaught, so a cancelled upload is
                // thrown to the caller instead of becoming a Failure.
                logger.Error(ex, "Uploading the source content for {ContentLanguageTag} failed", contentLanguageTag);
                // Not awaited, so sending the report never delays the failed result.
                errorReporter.SendSilentlyAsync(ex).Forget();
                return Result<string>.Failure(ex);
            }
        }
    }
}
