using MessagePack;

namespace Zaldaren.Translation;

/// <summary>
/// What the translation service is told about the course a request comes from. Keys are property
/// names.
/// </summary>
[MessagePackObject(true)]
public sealed record TranslationContext(
    string ProjectId,
    string ProjectTitle,
    string ProjectFileName,
    bool IsUpdate,
    string ClientVersion,
    string Features)
{
    public TranslationContext()
        : this(null, null, null, false, null, null)
    {
    }

    /// <summary>
    /// The id of the source content uploaded for this course, when one was.
    /// </summary>
    public string SourceContentId { get; init; }

    public TranslationContext WithSourceContentId(string sourceContentId) => this with { SourceContentId = sourceContentId };
}
