/*
 * Carries one shape's id, name and plain text as an immutable record.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudio;

internal sealed record SlideTextShapeInfo(
    string Id,
    string Name,
    string PlainText);
