namespace Zaldaren.ThreeSixty.Model;

public sealed partial class TranslationRequest
{
    /// <summary>
    /// The generated resolver's formatter for this type, nested so that it may use the private
    /// setters.
    /// </summary>
    internal sealed class TranslationRequestFormatter : global::MessagePack.AllowPrivateObjectFormatter<TranslationRequest>
    {
    }
}
