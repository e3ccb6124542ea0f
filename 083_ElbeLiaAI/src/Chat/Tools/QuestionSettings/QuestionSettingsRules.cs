/*
 * Decides which requested question settings can apply to an interaction, and explains those that
 * cannot. Evaluate first works out the score and feedback types the interaction would have after
 * the request. It then appends a message to the caller's list for each conflicting setting and
 * returns flags for the settings that would actually change. ApplyAttempts later writes the
 * attempts count if it still fits the interaction's state. Settings left null in the arguments are
 * neither reported nor applied, and a supported value equal to the current one does not count as a
 * change.
 */
using System.Collections.Generic;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Tools.QuestionSettings.Args;
using ElbeLia.AI.Properties;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.AI.Chat.Tools.QuestionSettings;
using Resources = ElbeLia.AI.Properties.Resources;
using CaptureResources = ElbeLia.Properties.CaptureResources;

internal static class QuestionSettingsRules {
    /// <summary>
    /// The effective score and feedback are computed first so that the attempts and require checks,
    /// both in the messages and in the returned flags, judge the state after the request rather
    /// than the current one. The list is only appended to, so one list can gather problems across
    /// several interactions.
    /// </summary>
    public static ApplicableChanges Evaluate(IInteractionBaseShape interaction, QuestionSettingsToolArgs args, List<QuestionSettingsIncompatibility> incompatibilities) {
        (InteractionScoreType scoreAfter, InteractionFeedbackType feedbackAfter) = EffectiveState(interaction, args);

        CollectIncompatibilities(interaction, args, incompatibilities, scoreAfter, feedbackAfter);

        return BuildApplicableChanges(interaction, args, scoreAfter, feedbackAfter);
    }

    /// <summary>
    /// Checks against the interaction's current ScoreType and FeedbackType, not the effective state
    /// from Evaluate, so a feedback change that allows more attempts must be written to the
    /// interaction before this call. appliedAttempts stays false when Attempts is null, not
    /// supported, or already equal.
    /// </summary>
    public static void ApplyAttempts(IInteractionBaseShape interaction, QuestionSettingsToolArgs args, out bool appliedAttempts) {
        appliedAttempts = false;

        if (ShouldApplyAttempts(interaction, args, interaction.ScoreType, interaction.FeedbackType)) {
            interaction.Attempts = args.Attempts.Value;
            appliedAttempts = true;
        }
    }

    public static bool SupportsFeedback(IInteractionBaseShape interaction, InteractionFeedbackType value) {
        // This is a flag test in which every bit of value must be among the supported bits. For
        // example, supported A|B with value A gives A, a match, while value A|C fails. A zero
        // value passes for any interaction.
        return (interaction.SupportedFeedbackTypes & value) == value;
    }

    public static bool SupportsScore(IInteractionBaseShape interaction, InteractionScoreType value) {
        if ((interaction.SupportedScoreTypes & value) != value) {
            return false;
        }

        // Survey interactions refuse every score type even when the flags allow it, unless they
        // are free-form shapes.
        if (interaction.IsSurvey && interaction is not IFreeFormInteractionBaseShape) {
            return false;
        }

        return true;
    }

    public static bool SupportsRequire(IInteractionBaseShape interaction, InteractionScoreType scoreType) {
        return IsSurveyState(interaction, scoreType);
    }

    public static bool SupportsAttempts(IInteractionBaseShape interaction, InteractionAttempts attempts, InteractionScoreType scoreType, InteractionFeedbackType feedbackType) {
        if (IsSurveyState(interaction, scoreType)) {
            return false;
        }

        // Outside survey state, One is always allowed, and any other count needs a feedback type
        // other than None.
        return attempts == InteractionAttempts.One || feedbackType != InteractionFeedbackType.None;
    }

    public static bool SupportsSubmissionType(IInteractionBaseShape interaction, InteractionSubmissionType value) {
        // Submission type can only be set on free-form hotspot shapes, and OnKeyPress is refused
        // even there.
        return interaction is IFreeFormHotspotInteractionShape && value != InteractionSubmissionType.OnKeyPress;
    }

    private static ApplicableChanges BuildApplicableChanges(IInteractionBaseShape interaction, QuestionSettingsToolArgs args, InteractionScoreType scoreAfter,
        InteractionFeedbackType feedbackAfter) {
        // Flags are passed by position in the order feedback, score, shuffle, require, attempts,
        // submission type. Only require and attempts use the post-request state.
        return new ApplicableChanges(
            WouldChangeFeedback(interaction, args),
            WouldChangeScore(interaction, args),
            WouldChangeShuffle(interaction, args),
            WouldChangeRequire(interaction, args, scoreAfter),
            ShouldApplyAttempts(interaction, args, scoreAfter, feedbackAfter),
            WouldChangeSubmissionType(interaction, args)
        );
    }

    private static void CollectIncompatibilities(IInteractionBaseShape interaction, QuestionSettingsToolArgs args, List<QuestionSettingsIncompatibility> incompatibilities,
        InteractionScoreType scoreAfter, InteractionFeedbackType feedbackAfter) {
        // Each check matches a Supports or WouldChange test, so every setting reported here also
        // comes back false in the returned flags. A false flag does not always mean a message,
        // because an unchanged value is not reported.
        string name = interaction.InteractionName;

        if (args.FeedbackType.HasValue && !SupportsFeedback(interaction, args.FeedbackType.Value)) {
            incompatibilities.Add(new QuestionSettingsIncompatibility(QuestionSettingsIncompatibilityKind.Feedback,
                string.Format(Resources.QuestionSettingsIncompatibilityFeedbackFormat, CaptureResources.Resources.Feedback, InteractionFeedbackTypeInfo.GetDescription(args.FeedbackType.Value), name)));
        }

        if (args.Shuffle.HasValue && !interaction.SupportsShuffle) {
            incompatibilities.Add(new QuestionSettingsIncompatibility(QuestionSettingsIncompatibilityKind.Shuffle,
                string.Format(Resources.QuestionSettingsIncompatibilityShuffleFormat, CaptureResources.Resources.Shuffle, name)));
        }

        // Require only applies in survey state, the opposite of the attempts rule below.
        if (args.Require.HasValue && !IsSurveyState(interaction, scoreAfter)) {
            incompatibilities.Add(new QuestionSettingsIncompatibility(QuestionSettingsIncompatibilityKind.Require,
                string.Format(Resources.QuestionSettingsIncompatibilityRequireFormat, CaptureResources.Resources.RequireColon, name)));
        }

        if (args.ScoreType.HasValue && !SupportsScore(interaction, args.ScoreType.Value)) {
            incompatibilities.Add(new QuestionSettingsIncompatibility(QuestionSettingsIncompatibilityKind.Score,
                string.Format(Resources.QuestionSettingsIncompatibilityScoreFormat, CaptureResources.Resources.Score, InteractionScoreTypeInfo.GetDescription(args.ScoreType.Value), name)));
        }

        // The two attempts checks exclude each other: this one covers survey questions, and the
        // next covers a count other than One with feedbackAfter None. The next message takes no
        // interaction name.
        if (args.Attempts.HasValue && IsSurveyState(interaction, scoreAfter)) {
            incompatibilities.Add(new QuestionSettingsIncompatibility(QuestionSettingsIncompatibilityKind.Attempts,
                string.Format(Resources.QuestionSettingsIncompatibilityAttemptsSurveyFormat, CaptureResources.Resources.Attempts, name)));
        }

        if (args.Attempts.HasValue && !IsSurveyState(interaction, scoreAfter) && args.Attempts.Value != InteractionAttempts.One && feedbackAfter == InteractionFeedbackType.None) {
            incompatibilities.Add(new QuestionSettingsIncompatibility(QuestionSettingsIncompatibilityKind.Attempts,
                string.Format(Resources.QuestionSettingsIncompatibilityAttemptsFeedbackNoneFormat, CaptureResources.Resources.Attempts)));
        }

        // A non-hotspot interaction gets the hotspot-only message whatever value was asked.
        // OnKeyPress is reported only for hotspots.
        if (args.SubmissionType.HasValue) {
            if (interaction is not IFreeFormHotspotInteractionShape) {
                incompatibilities.Add(new QuestionSettingsIncompatibility(QuestionSettingsIncompatibilityKind.SubmissionType,
                    string.Format(Resources.QuestionSettingsIncompatibilitySubmissionHotspotOnlyFormat, CaptureResources.Resources.SubmissionType, name)));
            } else if (args.SubmissionType.Value == InteractionSubmissionType.OnKeyPress) {
                incompatibilities.Add(new QuestionSettingsIncompatibility(QuestionSettingsIncompatibilityKind.SubmissionType,
                    string.Format(Resources.QuestionSettingsIncompatibilitySubmissionOnKeyPressFormat, CaptureResources.Resources.SubmissionType,
                        InteractionSubmissionTypeInfo.GetDescription(InteractionSubmissionType.OnKeyPress), name)));
            }
        }
    }

    private static (InteractionScoreType scoreType, InteractionFeedbackType feedbackType) EffectiveState(IInteractionBaseShape interaction, QuestionSettingsToolArgs args) {
        // Falling back to the current value covers both an absent and an unsupported request. For
        // example, a supported feedback request replaces the current feedback here, so an attempts
        // request is then checked against the new feedback.
        InteractionScoreType scoreType = WouldChangeScore(interaction, args) ? args.ScoreType.Value : interaction.ScoreType;
        InteractionFeedbackType feedbackType = WouldChangeFeedback(interaction, args) ? args.FeedbackType.Value : interaction.FeedbackType;

        return (scoreType, feedbackType);
    }

    /// <summary>
    /// A question is in survey state when its subtype is Survey.
    /// </summary>
    private static bool IsSurveyState(IInteractionBaseShape interaction, InteractionScoreType scoreType) {
        InteractionSubType subType = InteractionTypeDataValues.GetInteractionSubType(interaction.InteractionType);

        return subType == InteractionSubType.Survey;
    }

    private static bool ShouldApplyAttempts(IInteractionBaseShape interaction, QuestionSettingsToolArgs args, InteractionScoreType scoreState, InteractionFeedbackType feedbackState) {
        // A null or unsupported count returns false before the comparison, so Attempts.Value below
        // is only read when a value exists.
        if (!args.Attempts.HasValue || !SupportsAttempts(interaction, args.Attempts.Value, scoreState, feedbackState)) {
            return false;
        }

        return interaction.Attempts != args.Attempts.Value;
    }

    private static bool WouldChangeFeedback(IInteractionBaseShape interaction, QuestionSettingsToolArgs args) {
        // An unsupported feedback value never counts as a change. It is reported separately in
        // CollectIncompatibilities.
        if (!args.FeedbackType.HasValue || !SupportsFeedback(interaction, args.FeedbackType.Value)) {
            return false;
        }

        return interaction.FeedbackType != args.FeedbackType.Value;
    }

    private static bool WouldChangeScore(IInteractionBaseShape interaction, QuestionSettingsToolArgs args) {
        // Uses SupportsScore, so the survey rule also blocks score changes here.
        if (!args.ScoreType.HasValue || !SupportsScore(interaction, args.ScoreType.Value)) {
            return false;
        }

        return interaction.ScoreType != args.ScoreType.Value;
    }

    private static bool WouldChangeShuffle(IInteractionBaseShape interaction, QuestionSettingsToolArgs args) {
        // Shuffle is gated by the interaction's own SupportsShuffle flag rather than by a flag
        // mask.
        if (!args.Shuffle.HasValue || !interaction.SupportsShuffle) {
            return false;
        }

        return interaction.Shuffle != args.Shuffle.Value;
    }

    private static bool WouldChangeRequire(IInteractionBaseShape interaction, QuestionSettingsToolArgs args, InteractionScoreType scoreAfter) {
        if (!args.Require.HasValue) {
            return false;
        }

        if (!SupportsRequire(interaction, scoreAfter)) {
            return false;
        }

        // Require is the inverse of UserMaySkip. Require true with UserMaySkip true compares true
        // != false, which is a change, while Require true with UserMaySkip false is no change.
        return interaction.UserMaySkip != !args.Require.Value;
    }

    private static bool WouldChangeSubmissionType(IInteractionBaseShape interaction, QuestionSettingsToolArgs args) {
        if (!args.SubmissionType.HasValue || !SupportsSubmissionType(interaction, args.SubmissionType.Value)) {
            return false;
        }

        // OnKeyPress and non-hotspot shapes have already returned false, so only a differing,
        // allowed value reaches this comparison.
        return interaction.SubmissionType != args.SubmissionType.Value;
    }
}
