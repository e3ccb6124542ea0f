/*
 * Defines the question-settings tool's arguments: the slide IDs to change plus optional settings,
 * where a null setting means that setting is left as it is on each slide.
 */
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.QuestionSettings.Args;

[SchemaCustomizer(typeof(QuestionSettingsArgsSchemaCustomizer))]
internal sealed class QuestionSettingsToolArgs
{
    /// <summary>
    /// Deserialization rejects input that omits slideIds. The empty-array default only avoids a
    /// null, and Execute still fails on an empty list.
    /// </summary>
    [JsonRequired]
    [Description("Question slide IDs from context—not quiz result slides. Attempts and score may be rejected depending on slide type. Require applies only on survey-quiz slides, ungraded interactions, or when score is none.")]
    public string[] SlideIds { get; set; } = Array.Empty<string>();

    [Description("Feedback: none, byInteraction (by question), or byChoice (per answer). Omit if not changing.")]
    public InteractionFeedbackType? FeedbackType { get; set; }

    [Description("Whether to randomize answer order. Omit if not changing.")]
    public bool? Shuffle { get; set; }

    /// <summary>
    /// True maps to UserMaySkip set to false on the interaction, so null leaves the skip setting
    /// untouched.
    /// </summary>
    [Description("Require answer (true) or allow skip (false). Only on survey-quiz slides, ungraded interactions, or when score is none. Omit if not changing.")]
    public bool? Require { get; set; }

    [Description("Scoring: none, byInteraction (by question), or byChoice (per answer). Omit if not changing. Not on survey-quiz or ungraded interaction slides except freeform types.")]
    public InteractionScoreType? ScoreType { get; set; }

    /// <summary>
    /// Execute rejects values that match no defined enum member before any slide is touched.
    /// </summary>
    [Description("Attempts (one through ten, or unlimited). Omit if not changing. Not on survey-quiz slides, ungraded interactions, or when score is none.")]
    public InteractionAttempts? Attempts { get; set; }

    [Description("Hotspot only: when the answer is submitted (player, on click, on double-click, or on right-click). Omit if not changing. Not onKeyPress.")]
    public InteractionSubmissionType? SubmissionType { get; set; }
}
