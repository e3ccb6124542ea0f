namespace Zaldaren.ThreeSixty.Model;

public sealed partial class MediaTranslationTranscript
{
    /// <summary>
    /// The generated resolver's formatter for this type, nested so that it may use the private
    /// setters.
    /// </summary>
    internal sealed class MediaTranslationTranscriptFormatter : global::MessagePack.AllowPrivateObjectFormatter<MediaTranslationTranscript>
    {
    }
}
