/*
 * Handles user actions on AI avatar shapes: retrying generation by resuming in-progress avatars
 * through the generator manager, and collecting thumbs-up or thumbs-down feedback. A thumbs-up
 * goes straight to Submit with a positive rating. A thumbs-down builds a dialog configuration of
 * five reasons and hands Submit to the negative flow, which passes on the selected reason, details
 * and contact consent. Submit turns away shapes that cannot take feedback, records the feedback on
 * the avatar for the display language, and sends it to the feedback reporter unless the avatar is
 * recognized as simulated.
 */
using System;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.Shapes.AiAvatars;
using ElbeLia.AI.Avatars;
using Zaldaren.Toast;
using Zaldaren.Translation;
using Zaldaren.Wpf.Feedback;
using Zaldaren.ThreeSixty.Model.AI;
using IAiAvatarShape = Zaldaren.Design.Shapes.AiAvatars.IAiAvatarShape;

namespace ElbeLia.Ai.Avatars;

sealed class AiAvatarInteractionService : Zaldaren.Design.Shapes.AiAvatars.IAiAvatarInteractionService
{
    /// <summary>
    /// Reason keys are sent to the feedback reporter as reasonKey, and each one is paired with a
    /// localized label in CreateFeedbackConfig.
    /// </summary>
    const string ReasonLipSyncOff = "lip_sync_off";
    const string ReasonAvatarAppearanceWrong = "avatar_appearance_wrong";
    const string ReasonUnexpectedVisual = "unexpected_visual";
    const string ReasonPoorVideoQuality = "poor_video_quality";
    const string ReasonOther = "other";

    readonly IAiAvatarGeneratorManager generatorManager;
    readonly IAiAvatarFeedbackReporter feedbackReporter;
    readonly IToasterService toasterService;
    readonly IInProductContent inProductContent;

    public AiAvatarInteractionService(
        IAiAvatarGeneratorManager generatorManager,
        IAiAvatarFeedbackReporter feedbackReporter,
        IToasterService toasterService,
        IInProductContent inProductContent)
    {
        this.generatorManager = generatorManager;
        this.feedbackReporter = feedbackReporter;
        this.toasterService = toasterService;
        this.inProductContent = inProductContent;
    }

    /// <summary>
    /// Resumes every in-progress avatar the manager handles, not only the one the user acted on.
    /// </summary>
    public void RetryGeneration()
    {
        generatorManager.ResumeAllInProgressAvatars();
    }

    /// <summary>
    /// anchorScreenPoint only positions the negative-feedback dialog; the positive path does not
    /// use it.
    /// </summary>
    public void SubmitFeedback(IAiAvatarShape avatarShape, bool isThumbsUp, System.Drawing.Point anchorScreenPoint)
    {
        if (isThumbsUp)
        {
            ThumbsFeedbackFlow.HandlePositive(
                () => Submit(avatarShape, FeedbackRating.ExplicitPositive, null, null, false),
                toasterService,
                Properties.Resources.AiAvatarFeedbackThankYou);
            return;
        }

        FeedbackConfig config = CreateFeedbackConfig();
        ThumbsFeedbackFlow.HandleNegative(
            showDialog: cb => AiAvatarFeedbackDialogController.Show(config, anchorScreenPoint, avatarShape, cb),
            onSubmit: result => Submit(avatarShape, FeedbackRating.ExplicitNegative, result.SelectedReason, result.AdditionalDetails, result.HasContactConsent),
            toasterService,
            Properties.Resources.AiAvatarFeedbackThankYou);
    }

    /// <summary>
    /// Builds a new dialog configuration on each negative vote. The last option has IsOther set,
    /// and the learn-more action opens the help content for AI avatar feedback.
    /// </summary>
    FeedbackConfig CreateFeedbackConfig()
    {
        var options = new FeedbackOption[]
        {
            new()
            {
                Reason = ReasonLipSyncOff,
                Text = Properties.Resources.AiAvatarFeedbackReasonLipSyncOff
            },
            new()
            {
                Reason = ReasonAvatarAppearanceWrong,
                Text = Properties.Resources.AiAvatarFeedbackReasonAvatarAppearanceWrong
            },
            new()
            {
                Reason = ReasonUnexpectedVisual,
                Text = Properties.Resources.AiAvatarFeedbackReasonUnexpectedVisual
            },
            new()
            {
                Reason = ReasonPoorVideoQuality,
                Text = Properties.Resources.AiAvatarFeedbackReasonPoorVideoQuality
            },
            new()
            {
                Reason = ReasonOther,
                Text = Properties.Resources.AiAvatarFeedbackReasonOther,
                IsOther = true
            }
        };

        return new FeedbackConfig
        {
            Title = Properties.Resources.AiAvatarFeedbackDialogTitle,
            Options = options,
            Watermark = Properties.Resources.AiAvatarFeedbackDetailPlaceholder,
            WatermarkRequired = Properties.Resources.AiAvatarFeedbackDetailPlaceholderRequired,
            AdditionalDetailsHelpTextOptional = Properties.Resources.AiAvatarFeedbackAdditionalDetailsHelpTextOptional,
            AdditionalDetailsHelpTextRequired = Properties.Resources.AiAvatarFeedbackAdditionalDetailsHelpTextRequired,
            PrivacyText = Properties.Resources.AiAvatarFeedbackPrivacyStaticText,
            PrivacyLinkText = Properties.Resources.AiAvatarFeedbackPrivacyLinkText,
            ConsentText = Properties.Resources.AiAvatarFeedbackConsentLabel,
            SubmitText = Properties.Resources.AiAvatarFeedbackSubmitButton,
            CancelButtonName = Properties.Resources.AiAvatarFeedbackCancelButton,
            SubmitHelpTextSelectReason = Properties.Resources.AiAvatarFeedbackSubmitHelpTextSelectReason,
            SubmitHelpTextEnterDetails = Properties.Resources.AiAvatarFeedbackSubmitHelpTextEnterDetails,
            LearnMoreAction = () => inProductContent.OpenHelpLink(InProductContentId.AiAvatarFeedback)
        };
    }

    bool Submit(
        IAiAvatarShape avatarShape,
        FeedbackRating rating,
        string? reasonKey,
        string? detailText,
        bool hasContactConsent)
    {
        // Returns false without recording anything in four cases: the shape is not an
        // AiAvatarVideo, it already has feedback, it has no video asset, or it has failed.
        if (avatarShape is not AiAvatarVideo avatarVideo || avatarVideo.FeedbackGiven ||
            !avatarVideo.HasVideoAsset || avatarVideo.HasFailed)
        {
            return false;
        }

        // Feedback applies to the project's current display language. With no project or no
        // languages the language is null, and that null goes to the asset lookup, the simulated
        // check, MarkFeedbackGiven and the reporter.
        ILanguage? language = avatarVideo.Project?.Languages?.DisplayLanguage;
        IAsset? targetAsset = avatarVideo.GetAssetForLanguage(language);
        bool isSimulated = IsSimulatedAvatar(avatarVideo, language, targetAsset);

        // Feedback is recorded before the simulated check, so simulated avatars are marked as well
        // even though nothing is reported for them.
        avatarVideo.MarkFeedbackGiven(language);

        if (isSimulated)
        {
            return true;
        }

        // The callback handed to the reporter sets the feedback flag in the target asset's
        // generation data to false, then marks the project dirty and invalidates the shape.
        feedbackReporter.Submit(avatarShape, language, rating, reasonKey, detailText, hasContactConsent, () =>
        {
            if (targetAsset is not null)
            {
                targetAsset.GenerationData = AiAvatarGenerationData.WithFeedbackGiven(targetAsset.GenerationData, false);
            }

            avatarVideo.Project?.MakeDirty();
            avatarShape.Invalidate();
        });

        return true;
    }

    /// <summary>
    /// An avatar counts as simulated if its target asset's Guid is among the simulator's registered
    /// asset Guids. It also counts if the effective media for the language has a job id or
    /// generation request id starting with debug-. For example, a GenerationRequestId of debug-7
    /// returns true.
    /// </summary>
    static bool IsSimulatedAvatar(AiAvatarVideo avatarVideo, ILanguage? targetLanguage, IAsset? targetAsset)
    {
        if (targetAsset is not null &&
            AiAvatarDebugSimulator.SimulatedAssetGuids.ContainsKey(targetAsset.Guid))
        {
            return true;
        }

        IAiAvatarLanguageMedia? media = avatarVideo.GetEffectiveLanguageMedia(targetLanguage);

        if (IsDebugId(media?.AiConnectJobId))
        {
            return true;
        }

        return IsDebugId(media?.GenerationRequestId);
    }

    static bool IsDebugId(string? id)
    {
        // The comparison is ordinal and case-sensitive, so Debug-7 does not match, and a null id
        // is never treated as a debug id.
        return id is not null && id.StartsWith("debug-", StringComparison.Ordinal);
    }
}
