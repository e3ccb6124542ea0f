/*
 * Reads a question's settings from an interaction shape once, in the constructor, into get-only
 * properties, and builds the choice list through QuestionOptionModel.From.
 */
using Zaldaren.Enums;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// A question exactly as the model reads it inside a delivered course: the prompt, the feedback, and the choices.
/// </summary>
internal sealed class QuestionModel
{
    public string QuestionText { get; }

    public InteractionFeedbackType FeedbackType { get; }

    public bool Shuffle { get; }

    public InteractionScoreType ScoreType { get; }

    public int CorrectPoints { get; }

    public int IncorrectPoints { get; }

    public bool SupportsChoicePoints { get; }

    public InteractionAttempts Attempts { get; }

    /// <summary>
    /// Null for a question that is not a survey; for a survey it is true when the learner may not
    /// skip it.
    /// </summary>
    public bool? Require { get; }

    /// <summary>
    /// Set only for free-form hotspot interactions and null for every other kind.
    /// </summary>
    public InteractionSubmissionType? SubmissionType { get; }

    public QuestionOptionModel[] Options { get; }

    public QuestionModel(IInteractionBaseShape interaction)
    {
        this.QuestionText = interaction.TitlePlainText;
        this.FeedbackType = interaction.FeedbackType;
        this.Shuffle = interaction.Shuffle;
        this.ScoreType = interaction.ScoreType;
        this.CorrectPoints = interaction.CorrectPoints;
        this.IncorrectPoints = interaction.IncorrectPoints;
        this.Attempts = interaction.Attempts;
        this.Require = interaction.IsSurvey ? !interaction.UserMaySkip : null;
        this.SubmissionType = interaction is IFreeFormHotspotInteractionShape ? interaction.SubmissionType : null;
        this.Options = QuestionOptionModel.From(interaction);
        // True when the interaction's supported score types include the ByChoice flag.
        this.SupportsChoicePoints = interaction.SupportedScoreTypes.HasFlag(InteractionScoreType.ByChoice);
    }
}
