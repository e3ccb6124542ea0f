namespace Zaldaren.ThreeSixty.Model;

public sealed partial class MediaTranslationRequests
{
    /// <summary>
    /// The generated resolver's formatter for this type, nested so that it may use the private
    /// setters.
    /// </summary>
    internal sealed class MediaTranslationRequestsFormatter : global::MessagePack.AllowPrivateObjectFormatter<MediaTranslationRequests>
    {
    }
}
