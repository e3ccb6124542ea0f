namespace Zaldaren.ThreeSixty.Model;

public sealed partial class MediaTargetTranslationResult
{
    /// <summary>
    /// The generated resolver's formatter for this type, nested so that it may use the private
    /// setters.
    /// </summary>
    internal sealed class MediaTargetTranslationResultFormatter : global::MessagePack.AllowPrivateObjectFormatter<MediaTargetTranslationResult>
    {
    }
}
