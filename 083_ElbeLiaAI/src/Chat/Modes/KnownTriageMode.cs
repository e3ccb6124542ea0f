/*
 * Named triage modes: normal, media, help, content, quiz and summary, JavaScript.
 */
namespace ElbeLia.AI.Chat.Modes;

internal enum KnownTriageMode
{
    Normal,
    Media,
    Help,
    Content,
    QuizAndSummary,
    JavaScript
}
