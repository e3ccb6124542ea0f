/*
 * Which question setting group a settings change conflicts with.
 */
namespace ElbeLia.AI.Chat.Tools.QuestionSettings;

internal enum QuestionSettingsIncompatibilityKind
{
   Feedback,
   Shuffle,
   Require,
   Score,
   Attempts,
   SubmissionType
}
