/*
 * Applies interaction settings to a batch of question slides, and a named customizer adjusts its
 * schema. Every setting is nullable, so a request that changes only Shuffle leaves the other five
 * null.
 */
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

[SchemaCustomizer(typeof(QuestionSettingsArgsSchemaCustomizer))]
internal sealed class QuestionSettingsArgs
{
    /// <summary>
    /// The key must appear in the JSON; the empty-array initializer only covers instances built in
    /// code.
    /// </summary>
    [JsonRequired]
    [Description("Question slide IDs from context—not quiz result slides. Attempts and score may be rejected depending on slide type. Require applies only on survey-quiz slides, ungraded interactions, or when score is none.")]
    public string[] SlideIds { get; set; } = [];

    [Description("Feedback: none, byInteraction (by question), or byChoice (per answer). Omit if not changing.")]
    public InteractionFeedbackType? FeedbackType { get; set; }

    [Description("Whether to randomize answer order. Omit if not changing.")]
    public bool? Shuffle { get; set; }

    /// <summary>
    /// The slide-type and score rules for Require, ScoreType and Attempts appear only in their
    /// descriptions; this class itself accepts any combination of values.
    /// </summary>
    [Description("Require answer (true) or allow skip (false). Only on survey-quiz slides, ungraded interactions, or when score is none. Omit if not changing.")]
    public bool? Require { get; set; }

    [Description("Scoring: none, byInteraction (by question), or byChoice (per answer). Omit if not changing. Not on survey-quiz or ungraded interaction slides except freeform types.")]
    public InteractionScoreType? ScoreType { get; set; }

    [Description("Attempts (one through ten, or unlimited). Omit if not changing. Not on survey-quiz slides, ungraded interactions, or when score is none.")]
    public InteractionAttempts? Attempts { get; set; }

    [Description("Hotspot only: when the answer is submitted (player, on click, on double-click, or on right-click). Omit if not changing. Not onKeyPress.")]
    public InteractionSubmissionType? SubmissionType { get; set; }
}
