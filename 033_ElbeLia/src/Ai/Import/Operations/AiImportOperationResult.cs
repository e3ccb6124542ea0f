/*
 * Immutable outcome of an AI import: whether it succeeded, the content type, where the content was
 * added, the first slide's key and an optional failure message.
 */
using Zaldaren.Model.AI;

namespace ElbeLia.Ai.Import.Operations;

internal sealed class AiImportOperationResult : IAiImportOperationResult
{
    public bool Success { get; }
    public string FailureMessage { get; }
    public string ContentType { get; }
    public string AddedAs { get; }
    public string SlideUniqueKey { get; }

    public AiImportOperationResult(bool success, string contentType, string addedAs, string slideUniqueKey, string failureMessage = null)
    {
        Success = success;
        ContentType = contentType;
        AddedAs = addedAs;
        // A null key becomes empty, but a null failure message stays null.
        SlideUniqueKey = slideUniqueKey ?? string.Empty;
        FailureMessage = failureMessage;
    }

    public static AiImportOperationResult Fail(string failureMessage = null)
    {
        return new AiImportOperationResult(false, string.Empty, string.Empty, string.Empty, failureMessage);
    }
}
