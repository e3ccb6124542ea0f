namespace Zaldaren.ThreeSixty.Model;

public sealed partial class TranslatedContent
{
    /// <summary>
    /// The generated resolver's formatter for this type, nested so that it may use the private
    /// setters.
    /// </summary>
    internal sealed class TranslatedContentFormatter : global::MessagePack.AllowPrivateObjectFormatter<TranslatedContent>
    {
    }
}
