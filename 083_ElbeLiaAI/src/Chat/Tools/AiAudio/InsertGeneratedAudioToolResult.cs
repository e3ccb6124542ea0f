/*
 * Immutable record with value equality that holds a message, shape and asset identifiers, and
 * whether something existing was replaced.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudio;

internal sealed record InsertGeneratedAudioToolResult(
    string Message,
    string ShapeId,
    string AssetId,
    bool ReplacedExisting);
