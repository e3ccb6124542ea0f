using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.AiAvatars;
using ElbeLia.AI.Avatars;
using ElbeLia.Ai.Avatars;
using ElbeLia.Ai.Avatars.View;
using System;

namespace ElbeLia.Commands.AiAvatars
{
    /// <summary>
    /// Command that handles feedback submission for AI avatar videos.
    /// For thumbs up, submits immediately. For thumbs down, opens the feedback dialog first.
    /// </summary>
    public sealed class SubmitAiAvatarFeedbackCommand : BaseCommand
    {
        /// <summary>
        /// Gets the text for the command.
        /// </summary>
        public override string Text => string.Empty;

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public override string ToolTipTitle => string.Empty;

        /// <inheritdoc />
        protected override void OnUpdate()
            => Visible = false;

        /// <inheritdoc />
        protected override void OnExecute(params object[] values)
        {
            // Only an AiAvatarFeedbackPayload as first argument is handled; other input does
            // nothing.
            if (values is null || values.Length == 0 || values[0] is not AiAvatarFeedbackPayload payload)
            {
                return;
            }

            var avatarShape = payload.AvatarShape;

            if (payload.IsThumbsUp)
            {
                // Thumbs up needs no reason, so it is submitted straight away without the dialog.
                SubmitFeedback(avatarShape, Zaldaren.ThreeSixty.Model.AI.FeedbackRating.ExplicitPositive, reasonKey: null, detailText: null, hasContactConsent: false);
                return;
            }

            // Thumbs down — open dialog first, then submit when user confirms.
            AiAvatarFeedbackDialog.Show(payload.AnchorScreenPoint, avatarShape, result =>
            {
                if (result is null)
                {
                    return; // cancelled — stay as-is
                }

                SubmitFeedback(avatarShape, Zaldaren.ThreeSixty.Model.AI.FeedbackRating.ExplicitNegative, result.ReasonKey, result.DetailText, result.HasContactConsent);
            });
        }

        /// <summary>
        /// Marks feedback as given before sending and reverts the mark if the reporter reports
        /// failure, so clicks during sending are ignored but a failed send can be retried.
        /// </summary>
        private static void SubmitFeedback(
            IAiAvatarShape avatarShape,
            Zaldaren.ThreeSixty.Model.AI.FeedbackRating rating,
            string reasonKey,
            string detailText,
            bool hasContactConsent)
        {
            // Idempotency check — don't submit if already given.
            if (avatarShape is AiAvatarVideo avatarVideo && avatarVideo.Asset is { } asset)
            {
                if (asset.GenerationData is AiAvatarGenerationData concreteData && concreteData.FeedbackGiven)
                {
                    return;
                }
            }

            // Resolved before the mark is set so a resolution failure leaves the asset unmarked.
            var reporter = Autofac.ResolutionExtensions.Resolve<IAiAvatarFeedbackReporter>(ContainerFactoryBase.Container);
            // Shapes that are not AiAvatarVideo get an empty GUID, which never counts as a
            // simulated asset.
            var videoGuid = (avatarShape as AiAvatarVideo)?.AssetGuid ?? System.Guid.Empty;
            bool isDebugSimulator = videoGuid != System.Guid.Empty
                && AiAvatarDebugSimulator.SimulatedAssetGuids.ContainsKey(videoGuid);

            // Mark as given so repeated clicks are ignored.
            if (avatarShape is AiAvatarVideo video && video.Asset is IMutableAsset mutableAsset)
            {
                // Replaces the whole generation data object; only the feedback flag is carried in
                // the new instance.
                mutableAsset.GenerationData = new AiAvatarGenerationData(feedbackGiven: true);
            }

            BaseCommand.Project?.MakeDirty();

            // Redraws the shape so the given state of the feedback control shows at once.
            avatarShape.Invalidate();

            // Debug simulator uses fake GUIDs with no real timeline items in the project.
            // Skip the submission entirely.
            if (isDebugSimulator)
            {
                return;
            }

            // The callback runs only on failure; success leaves the flag set and the project
            // dirty.
            reporter.Submit(avatarShape, (avatarShape as AiAvatarVideo)?.Project?.Languages?.DisplayLanguage, rating, reasonKey, detailText, hasContactConsent, () =>
            {
                // Feedback request failed — revert GenerationData so the user can retry.
                if (avatarShape is AiAvatarVideo av && av.Asset is IMutableAsset ma)
                {
                    ma.GenerationData = new AiAvatarGenerationData(feedbackGiven: false);
                }

                BaseCommand.Project?.MakeDirty();
                avatarShape.Invalidate();
            });
        }
    }
}
