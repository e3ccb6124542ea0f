/*
 * Exposes read-only question settings as a collection item: shuffle, skipping, graded and survey
 * feedback, points awarded and attempts.
 */
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Quiz
{
    public interface IQuestionDefaults : ICollectionItem
    {
        bool Shuffle { get; }
        bool AllowSkip { get; }
        bool ShowFeedbackGraded { get; }
        bool ShowFeedbackSurvey { get; }
        int PointsAwarded { get; }
        InteractionAttempts Attempts { get; }
    }
}
