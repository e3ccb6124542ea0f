/*
 * Sends user feedback about a generated AI avatar clip to the AI service without blocking the
 * caller. Submit queues the work on the joinable task factory and returns at once. Inside that
 * work, BuildPayload collects the course, lesson and block ids, the generation job details and the
 * media URLs for the chosen language, plus session and subscription metadata. The result is then
 * posted with no cancellation. Any exception from building or posting is logged and reported back
 * through the caller's failure callback on the main thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Translation;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace ElbeLia.AI.Avatars;

internal sealed class AiAvatarFeedbackReporter : IAiAvatarFeedbackReporter
{
    /// <summary>
    /// Sent as the payload's application source on every submission.
    /// </summary>
    private const string ApplicationSource = "storyline";

    public AiAvatarFeedbackReporter(
        JoinableTaskFactory jtf,
        IAiConnect aiConnect,
        IProductInformation productInformation,
        ICultureSetting cultureSetting,
        IIdentification identification,
        ISubscriptionChannelInformation subscriptionChannelInformation,
        ILogger logger)
    {
        this.jtf = jtf;
        this.aiConnect = aiConnect;
        this.productInformation = productInformation;
        this.cultureSetting = cultureSetting;
        this.identification = identification;
        this.subscriptionChannelInformation = subscriptionChannelInformation;
        // Scoping the logger to this class tags each warning written by Submit with this type as
        // its source context.
        this.logger = logger.ForContext<AiAvatarFeedbackReporter>();
    }

    public void Submit(
        IAiAvatarShape avatarShape,
        ILanguage targetLanguage,
        FeedbackRating rating,
        string reasonKey,
        string detailText,
        bool hasContactConsent,
        Action onFailure)
    {
        // RunAsync starts the work and Forget drops the handle, so Submit returns before the post
        // completes and exceptions never reach the caller; the catch below is the only error path.
        jtf.RunAsync(async () =>
        {
            try
            {
                var payload = BuildPayload(avatarShape, targetLanguage, rating, reasonKey, detailText, hasContactConsent);
                // A null payload means no avatar shape was given; the submission is dropped
                // quietly and onFailure is not invoked.
                if (payload == null)
                {
                    return;
                }

                // ConfigureAwait(false) lets the continuation, including the catch block, resume
                // off the main thread.
                await aiConnect.PostAvatarFeedbackAsync(payload, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Failed to submit AI avatar feedback");
                // This switch makes onFailure run on the main thread, whichever thread the failed
                // post resumed on.
                await jtf.SwitchToMainThreadAsync();
                onFailure();
            }
        }).Forget();
    }

    private AiConnectAvatarFeedback? BuildPayload(
        IAiAvatarShape avatarShape,
        ILanguage targetLanguage,
        FeedbackRating rating,
        string reasonKey,
        string detailText,
        bool hasContactConsent)
    {
        if (avatarShape == null)
        {
            return null;
        }

        var parentSlide = avatarShape.Slide;
        // A shape without a slide, or a slide without a project, yields Guid.Empty for those ids,
        // which is still sent as text rather than omitted.
        var lessonId = parentSlide?.Guid ?? Guid.Empty;
        var courseId = parentSlide?.Project?.Guid ?? Guid.Empty;
        var blockId = avatarShape.Guid;

        var media = avatarShape.AvatarMedia;
        // Only AiAvatarVideo shapes resolve media for the target language; for other shapes, or
        // when that lookup returns null, the shape's base AvatarMedia is used.
        var languageMedia = (avatarShape as AiAvatarVideo)?.GetEffectiveLanguageMedia(targetLanguage)
            ?? media;
        // Guid.Empty here becomes a null JobId below, unlike the course and lesson ids.
        var jobId = languageMedia?.GenerationJobId ?? Guid.Empty;

        // CharacterId comes from the base media while the other generation fields come from the
        // language-specific media; the TTS prompt prefers the audio settings text and falls back
        // to the transcript.
        var payload = new AiConnectAvatarFeedback
        {
            CourseId = courseId.ToString(),
            LessonId = lessonId.ToString(),
            BlockId = blockId.ToString(),
            WorkflowContext = new AiConnectAvatarFeedbackWorkflowContext
            {
                GenerationRequestId = languageMedia?.GenerationRequestId,
                AiConnectJobId = languageMedia?.AiConnectJobId,
                JobId = jobId == Guid.Empty ? null : jobId.ToString(),
                ProductVersion = productInformation.AssemblyVersion.ToString(),
            },
            GeneratedContent = new AiConnectAvatarFeedbackGeneratedContent
            {
                Input = new AiConnectAvatarFeedbackInput
                {
                    CharacterId = media?.CharacterId,
                    TtsPrompt = languageMedia?.Audio?.AiAvatarAudioSettings?.Text ?? languageMedia?.Audio?.Transcript,
                },
                Output = new AiConnectAvatarFeedbackOutput
                {
                    VideoUrl = languageMedia?.Video?.Url,
                    AudioUrl = languageMedia?.Audio?.Url,
                },
                Metadata = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "product-version", productInformation.AssemblyVersion.ToString() },
                    { "language", cultureSetting.Culture.EnglishName },
                    { "session-guid", identification.SessionId },
                    { "user-id", identification.UserId },
                    { "analytics-id", identification.InstallationId },
                    { "subscription-id", identification.SubscriptionId },
                    { "is-internal", identification.IsInternal.ToString() },
                    { "channel-id", subscriptionChannelInformation.ChannelId },
                    { "subscription-region", identification.SubscriptionRegion },
                },
            },
            Rating = rating,
            FeedbackReason = reasonKey,
            FeedbackText = detailText,
            HasContactConsent = hasContactConsent,
            ApplicationSource = ApplicationSource,
        };

        return payload;
    }

    private readonly JoinableTaskFactory jtf;
    private readonly IAiConnect aiConnect;
    private readonly IProductInformation productInformation;
    private readonly ICultureSetting cultureSetting;
    private readonly IIdentification identification;
    private readonly ISubscriptionChannelInformation subscriptionChannelInformation;
    private readonly ILogger logger;
}
