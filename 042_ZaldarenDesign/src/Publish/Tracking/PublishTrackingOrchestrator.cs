/*
 * Reports each publish to a tracking service: a create request when a publish starts and an update
 * with the final status when it ends. The public start methods clear all per-publish fields, build
 * language entries and context entries from the project, and pass the request to the internal
 * overload. A successful create stores the server session and the request. A backfill-required
 * error is answered with BackfillSourceRequired instead, after which RecoverBackfillSourceAsync
 * uploads source text and retries. NotifyPublishCompletedAsync later pairs each stored language
 * with a server event id by position and sends the update, so the fields hold state for one
 * publish at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.Publishing;
using Zaldaren.Model;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Threading;
using Serilog;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Tracking
{
    public sealed class PublishTrackingOrchestrator
    {
        /// <summary>
        /// Per-language status strings: processing goes into every create entry, and
        /// DetermineStatus picks one of the other three for every entry of the update.
        /// </summary>
        private const string StatusProcessing = "processing";
        private const string StatusComplete = "complete";
        private const string StatusFailed = "failed";
        private const string StatusCancelled = "cancelled";

        /// <summary>
        /// Keys of the publishing context entries; the source content key is added only on a
        /// backfill retry.
        /// </summary>
        private const string ContextKeyLmsCourseId = "lmsCourseId";
        private const string ContextKeyStorylineVersion = "storylineVersion";
        private const string ContextKeyLanguageOutputType = "languageOutputType";
        private const string ContextKeyUserHasZaldarenEmail = "userHasZaldarenEmail";
        private const string ContextKeyProjectGuid = "projectGuid";
        private const string ContextKeySourceContentId = "sourceContentId";

        private readonly IPublishTrackingClient client;
        private readonly IIdentification identification;
        private readonly IProductInformationBase productInformation;
        private readonly IErrorReporter errorReporter;
        private readonly ILogger logger;
        private readonly IBackfillSourceContentUploader backfillSourceContentUploader;

        /// <summary>
        /// Set together with session, and only after a successful create or recovery; the
        /// completion update needs both and is skipped while either is null.
        /// </summary>
        private PublishTrackingCreateRequest storedRequest;
        private PublishTrackingSession? session;

        // the create request that hit backfill, null when there is nothing to recover
        private PublishTrackingCreateRequest pendingRequest;
        // language tag of the text uploaded when the server asks for backfilled source content
        private string backfillContentLanguageTag;
        /// <summary>
        /// Whether the request held in pendingRequest was optional, so a failed recovery can still
        /// let an optional publish proceed.
        /// </summary>
        private bool pendingRequestIsOptional;

        public PublishTrackingOrchestrator(
            IPublishTrackingClient client,
            IIdentification identification,
            IProductInformationBase productInformation,
            IErrorReporter errorReporter,
            ILogger logger,
            IBackfillSourceContentUploader backfillSourceContentUploader)
        {
            this.client = client;
            this.identification = identification;
            this.productInformation = productInformation;
            this.errorReporter = errorReporter;
            this.logger = logger;
            this.backfillSourceContentUploader = backfillSourceContentUploader;
        }

        /// <summary>
        /// Clears every per-publish field so a session, request or backfill tag from an earlier
        /// publish never carries over into this one.
        /// </summary>
        private void Reset()
        {
            session = null;
            storedRequest = null;
            pendingRequest = null;
            pendingRequestIsOptional = false;
            backfillContentLanguageTag = null;
        }

        public Task<PublishStartOutcome> NotifyPublishStartingAsync(
            IProject project,
            string invariantTargetName,
            IReadOnlyList<string> selectedLanguageCodes,
            string languageOutputType,
            SubscriptionFeatureBillingModel billingModel,
            SubscriptionFeatureStatus featureStatus)
        {
            Reset();

            // This one target is not tracked: the call returns Proceed with no request sent and no
            // session stored, so the completion update is skipped too.
            if (invariantTargetName == "Zaldaren 360")
            {
                return Task.FromResult(PublishStartOutcome.Proceed);
            }

            var scenario = project.DetectPublishScenario();
            // Runs synchronously because this method is not async, so a null or empty language
            // selection throws straight to the caller rather than through the returned task.
            var languages = BuildLanguageEntries(project, scenario, selectedLanguageCodes);

            // Only a single translated or multi-language publish gets a tag; with null here a
            // later backfill error cannot be recovered and is mapped like any other error.
            backfillContentLanguageTag = scenario switch
            {
                PublishScenario.SingleTranslated => project.SingleTranslatedLanguageTag(),
                PublishScenario.MultiLanguage => project.Languages.PrimaryLanguage?.Name,
                _ => null
            };

            var publishingContext = BuildPublishingContext(project.Id.Id, productInformation.AssemblyVersion, languageOutputType, project.Guid);

            // Counts as a localization translation when at least one entry found transcript ids in
            // the project's translation memory reports.
            var isLocalizationTranslation = languages.Any(lang => lang.TranscriptIds is { Count: > 0 });
            // Optional means a tracking failure lets the publish go on: always for non-translated
            // content, otherwise only for an optional feature that is paid.
            var isOptionalScenario = scenario == PublishScenario.NonTranslation
                || (billingModel == SubscriptionFeatureBillingModel.Optional && featureStatus == SubscriptionFeatureStatus.Paid);

            // single translated content without a localization project id gets a new one
            if (scenario == PublishScenario.SingleTranslated && project.LocalizationProjectId == Guid.Empty.ToString())
            {
                // Must run before CreateRequest, because the request's course id is read from
                // LocalizationProjectId.
                project.LocalizationProjectId = Guid.NewGuid().ToString();
                logger.Information("Publish tracking assigned new LocalizationProjectId {LocalizationProjectId}", project.LocalizationProjectId);
            }

            var request = CreateRequest(project, invariantTargetName, languages, isLocalizationTranslation, publishingContext);
            return NotifyPublishStartingAsync(request, isOptionalScenario);
        }

        internal async Task<PublishStartOutcome> NotifyPublishStartingAsync(PublishTrackingCreateRequest request, bool isOptional, CancellationToken cancellationToken = default)
        {
            try
            {
                var result = await client.CreateWithDetailsAsync(request, cancellationToken).ConfigureAwait(false);

                if (!result.IsSuccess)
                {
                    logger.Warning("Publish tracking returned problem details: {ErrorCode}", result.ProblemDetails?.ErrorCode);
                    var error = PublishingError.FromProblemDetails(result.ProblemDetails);

                    // Keeps the request so RecoverBackfillSourceAsync can retry it; no session is
                    // stored yet, so nothing is reported on completion unless recovery succeeds.
                    if (error is UniversalCreditsBackfillSourceContentRequiredError
                        && backfillContentLanguageTag != null)
                    {
                        pendingRequest = request;
                        pendingRequestIsOptional = isOptional;
                        logger.Information("Publish tracking needs backfilled source content, uploading the project's {ContentLanguageTag} text", backfillContentLanguageTag);
                        return PublishStartOutcome.BackfillSourceRequired;
                    }

                    if (error is UniversalCreditsBackfillSourceContentRequiredError)
                    {
                        logger.Warning("Publish tracking needs backfilled source content but this publish has no text to upload, recovery is not possible");
                    }

                    return MapErrorToOutcome(error, isOptional);
                }

                // Only this success path stores the session, and with it the language list whose
                // positions later pair with the returned event ids.
                session = result.Session;
                storedRequest = request;
                return PublishStartOutcome.Proceed;
            }
            catch (Exception ex) when (isOptional)
            {
                logger.Warning(ex, "Publish tracking create request failed; publish will continue because tracking is optional for this scenario");
                return PublishStartOutcome.Proceed;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Publish tracking create request failed; blocking publish because tracking is required for this scenario");
                // A required publish is blocked with GeneralError, and the exception is also sent
                // to the error reporter without waiting for it.
                errorReporter?.SendSilentlyAsync(new PublishTrackingException(ex)).Forget();
                return PublishStartOutcome.GeneralError;
            }
        }

        /// <summary>
        /// Uploads the current source content, then retries the pending create request
        /// with the id of the uploaded content attached to its publishing context.
        /// </summary>
        public async Task<PublishStartOutcome> RecoverBackfillSourceAsync(ThreadedWaitDialogProgressData progressData, IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken cancellationToken)
        {
            // Reads the state left by a BackfillSourceRequired outcome; called in any other state,
            // these are null.
            var request = pendingRequest;
            var contentLanguageTag = backfillContentLanguageTag;

            try
            {
                var upload = await backfillSourceContentUploader.UploadCurrentContentAsync(contentLanguageTag, progressData, progress, cancellationToken).ConfigureAwait(false);

                // The upload result carries either an error or, in Ok, the id of the uploaded
                // content that the retry attaches.
                if (upload.HasError)
                {
                    logger.Warning("Backfill content upload failed for {ContentLanguageTag}, publish tracking cannot recover", contentLanguageTag);
                    return RecoveryFailureOutcome();
                }

                progress.Report(progressData with { ProgressText = Properties.Resources.PublishTrackingBackfillFinishingMessage });

                // The retry sends a copy with the content id appended; the stored original is left
                // unchanged.
                var requestWithSourceContentId = WithSourceContentId(request, upload.Ok);
                var retry = await client.CreateWithDetailsAsync(requestWithSourceContentId, true, cancellationToken).ConfigureAwait(false);
                if (retry.IsSuccess)
                {
                    session = retry.Session;
                    // Keeps the request without the source content id, so the completion update
                    // sends the original context entries.
                    storedRequest = request;
                    logger.Information("Publish tracking recovered after backfilling source content for {ContentLanguageTag}", contentLanguageTag);
                    return PublishStartOutcome.Proceed;
                }

                var retryError = PublishingError.FromProblemDetails(retry.ProblemDetails);
                // A second backfill demand ends recovery rather than uploading again, so there is
                // at most one upload and one retry.
                if (retryError is UniversalCreditsBackfillSourceContentRequiredError)
                {
                    logger.Warning("Publish tracking still needs backfilled source content after the upload, recovery stops here");
                    return RecoveryFailureOutcome();
                }

                logger.Warning("Publish tracking returned {ErrorCode} on the backfill retry", retry.ProblemDetails?.ErrorCode);
                // Other retry errors go through the same mapping as a first attempt, using the
                // optional flag saved with the pending request.
                return MapErrorToOutcome(retryError, pendingRequestIsOptional);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                logger.Error(ex, "Publish tracking backfill recovery failed");
                errorReporter?.SendSilentlyAsync(new PublishTrackingException(ex)).Forget();
                return RecoveryFailureOutcome();
            }
        }

        /// <summary>
        /// Tracks a publish of the source language only: one primary-to-primary entry with no
        /// transcript ids, never a localization translation, and always optional.
        /// </summary>
        public Task NotifySourceOnlyPublishStartingAsync(IProject project, string invariantTargetName, string languageOutputType)
        {
            // Reset leaves the backfill tag null, so a backfill error here is only mapped and,
            // being optional, returns Proceed.
            Reset();

            var primaryTag = project.Languages.PrimaryLanguage?.Name;
            var publishingContext = BuildPublishingContext(project.Id.Id, productInformation.AssemblyVersion, languageOutputType, project.Guid);

            var languages = new List<PublishingLanguageCreateEntry>(1)
            {
                new(primaryTag, primaryTag, null, StatusProcessing)
            };

            var request = CreateRequest(project, invariantTargetName, languages, isLocalizationTranslation: false, publishingContext);
            return NotifyPublishStartingAsync(request, isOptional: true);
        }

        public async Task NotifyPublishCompletedAsync(PublishOutcome outcome)
        {
            // Copies the fields into locals so the checks and the update below all read the same
            // session and request.
            var capturedSession = session;
            var storedRequest = this.storedRequest;

            // Nothing was stored when the target was skipped or the create failed, so no update is
            // sent.
            if (capturedSession == null || storedRequest == null) return;

            // Event ids are matched to languages by position, so a count mismatch makes the
            // pairing unreliable and the update is dropped and reported instead.
            if (capturedSession.EventIds.Count != storedRequest.Languages.Count)
            {
                logger.Warning("Publish tracking update skipped: server returned {EventIdCount} event IDs but request had {LanguageCount} languages",
                    capturedSession.EventIds.Count, storedRequest.Languages.Count);

                var exception = new InvalidOperationException("Publish tracking response contained unexpected number of event IDs")
                {
                    Data =
                    {
                        ["EventIdCount"] = capturedSession.EventIds.Count,
                        ["LanguageCount"] = storedRequest.Languages.Count,
                        ["PublishingGroupId"] = capturedSession.PublishingGroupId,
                        ["EventIds"] = string.Join(", ", capturedSession.EventIds)
                    }
                };
                errorReporter?.SendSilentlyAsync(exception).Forget();

                return;
            }

            var status = DetermineStatus(outcome);

            // Pairs by index: languages en to en and en to fr with event ids a and b give en to en
            // with a and en to fr with b, all with the same status.
            var updateLanguages = storedRequest.Languages.Select((lang, i) => new PublishingLanguageUpdateEntry(
                lang.SourceLanguageTag,
                lang.TargetLanguageTag,
                capturedSession.EventIds[i],
                status)).ToList();

            var updateRequest = new PublishTrackingUpdateRequest()
            {
                UserId = storedRequest.UserId,
                CourseId = storedRequest.CourseId,
                CourseTitle = storedRequest.CourseTitle,
                PublishingTarget = storedRequest.PublishingTarget,
                IsLocalizationTranslation = storedRequest.IsLocalizationTranslation,
                Languages = updateLanguages,
                PublishingContext = storedRequest.PublishingContext
            };

            try
            {
                await client.UpdateAsync(updateRequest).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Publish tracking update request failed; publish result will not be recorded");
            }
        }

        /// <summary>
        /// Builds a new request rather than changing the given one; the context becomes a new list
        /// with the content id entry appended, while the language list is shared.
        /// </summary>
        private static PublishTrackingCreateRequest WithSourceContentId(PublishTrackingCreateRequest request, string contentId)
        {
            return new PublishTrackingCreateRequest
            {
                UserId = request.UserId,
                CourseId = request.CourseId,
                CourseTitle = request.CourseTitle,
                PublishingTarget = request.PublishingTarget,
                IsLocalizationTranslation = request.IsLocalizationTranslation,
                Languages = request.Languages,
                PublishingContext = [.. request.PublishingContext, new(ContextKeySourceContentId, contentId)]
            };
        }

        /// <summary>
        /// Credit and group errors always give OutOfCredits, even for optional publishes;
        /// connection and timeout errors, like all the rest, let optional publishes proceed.
        /// </summary>
        private static PublishStartOutcome MapErrorToOutcome(PublishingError error, bool isOptional)
        {
            if (error is UngroupedUserError or GroupUnallocatedError or GroupLimitExceededError or InsufficientForRequestError)
            {
                return PublishStartOutcome.OutOfCredits;
            }

            if (error is EndpointUnreachableError or RequestTimedOutError)
            {
                // optional scenarios proceed without tracking
                return isOptional ? PublishStartOutcome.Proceed : PublishStartOutcome.ConnectionError;
            }

            return isOptional ? PublishStartOutcome.Proceed : PublishStartOutcome.GeneralError;
        }

        /// <summary>
        /// Uses the optional flag saved with the pending request, because recovery runs outside the
        /// start call that received it.
        /// </summary>
        private PublishStartOutcome RecoveryFailureOutcome()
        {
            return pendingRequestIsOptional ? PublishStartOutcome.Proceed : PublishStartOutcome.GeneralError;
        }

        /// <summary>
        /// Any outcome other than success or cancellation is recorded as failed.
        /// </summary>
        private static string DetermineStatus(PublishOutcome outcome)
            => outcome switch
            {
                PublishOutcome.Success => StatusComplete,
                PublishOutcome.Cancelled => StatusCancelled,
                _ => StatusFailed
            };

        private static List<PublishingLanguageCreateEntry> BuildLanguageEntries(IProject project, PublishScenario scenario, IReadOnlyList<string> selectedLanguageCodes)
        {
            // Checked up front, so a null selection throws even in scenarios that never read it.
            ArgumentNullException.ThrowIfNull(selectedLanguageCodes);

            switch (scenario)
            {
                case PublishScenario.NonTranslation:
                    // the content hasn't been translated, so no language tags are sent
                    return new List<PublishingLanguageCreateEntry>(1)
                    {
                        new(null, null, null, StatusProcessing)
                    };

                case PublishScenario.SingleTranslated:
                    return BuildSingleTranslatedEntries(project);

                // A multi-language publish with an empty selection falls through to the default
                // case and throws, as does any scenario value not listed.
                case PublishScenario.MultiLanguage when selectedLanguageCodes.Count > 0:
                    return BuildMultiLanguageEntries(project, selectedLanguageCodes);

                default:
                    throw new ArgumentException(
                        "At least one language code must be selected for multi-language publish tracking.",
                        nameof(selectedLanguageCodes));
            }
        }

        /// <summary>
        /// One entry whose source and target are both the project's single translated tag.
        /// </summary>
        private static List<PublishingLanguageCreateEntry> BuildSingleTranslatedEntries(IProject project)
        {
            var tag = project.SingleTranslatedLanguageTag();
            var transcriptIds = TranscriptIdsFor(project, tag);

            return new List<PublishingLanguageCreateEntry>(1)
            {
                new(tag, tag, transcriptIds, StatusProcessing)
            };
        }

        /// <summary>
        /// Primary entry first if selected, then selected translated languages in project order,
        /// each with the primary tag as source; codes matching neither are dropped. Example:
        /// primary en-US, selection EN-us and fr-FR, translated fr-FR and de-DE give en-US to en-US
        /// and en-US to fr-FR.
        /// </summary>
        private static List<PublishingLanguageCreateEntry> BuildMultiLanguageEntries(IProject project, IReadOnlyList<string> selectedLanguageCodes)
        {
            var primaryTag = project.Languages.PrimaryLanguage?.Name;

            var entries = new List<PublishingLanguageCreateEntry>();

            // Matching ignores case, so EN-us still selects en-US.
            if (selectedLanguageCodes.Contains(primaryTag, StringComparer.OrdinalIgnoreCase))
            {
                var primaryTranscriptIds = TranscriptIdsFor(project, primaryTag);

                entries.Add(new PublishingLanguageCreateEntry(
                    primaryTag,
                    primaryTag,
                    primaryTranscriptIds,
                    StatusProcessing));
            }

            var selectedTranslated = project.Languages.TranslatedLanguages
                .Where(lang => selectedLanguageCodes.Contains(lang.Name, StringComparer.OrdinalIgnoreCase));

            entries.AddRange(selectedTranslated.Select(language => new PublishingLanguageCreateEntry(
                primaryTag,
                language.Name,
                TranscriptIdsFor(project, language.Name),
                StatusProcessing)));

            return entries;
        }

        /// <summary>
        /// A null tag is looked up as an empty string so the dictionary is never given a null key;
        /// a missing entry leaves the transcript id list null.
        /// </summary>
        private static List<string> TranscriptIdsFor(IProject project, string languageTag)
        {
            project.TranslationMemoryReportIds.TryGetValue(languageTag ?? String.Empty, out var transcriptIds);
            return transcriptIds;
        }

        /// <summary>
        /// The course id comes from LocalizationProjectId, so the start method must assign a new id
        /// before this runs.
        /// </summary>
        private PublishTrackingCreateRequest CreateRequest(IProject project, string invariantTargetName, List<PublishingLanguageCreateEntry> languages, bool isLocalizationTranslation, List<PublishingContextEntry> context)
        {
            return new()
            {
                UserId = identification.UserId,
                CourseId = project.LocalizationProjectId,
                CourseTitle = project.Title,
                PublishingTarget = PublishTargetMapper.ToPublishType(invariantTargetName),
                IsLocalizationTranslation = isLocalizationTranslation,
                Languages = languages,
                PublishingContext = context
            };
        }

        /// <summary>
        /// Five entries; null values become empty strings, the version keeps three components, for
        /// example 3.92.31455.0 becomes 3.92.31455, and the internal flag is sent as True or False.
        /// </summary>
        private List<PublishingContextEntry> BuildPublishingContext(string lmsCourseId, Version version, string languageOutputType, Guid projectGuid)
        {
            var context = new List<PublishingContextEntry>(5)
            {
                new(ContextKeyLmsCourseId, lmsCourseId ?? String.Empty),
                new(ContextKeyStorylineVersion, version?.ToString(3) ?? String.Empty),
                new(ContextKeyLanguageOutputType, languageOutputType ?? String.Empty),
                new(ContextKeyUserHasZaldarenEmail, identification.IsInternal.ToString()),
                new(ContextKeyProjectGuid, projectGuid.ToString())
            };

            return context;
        }
    }
}
