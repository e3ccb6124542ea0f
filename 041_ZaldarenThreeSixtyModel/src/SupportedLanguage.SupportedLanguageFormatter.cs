namespace Zaldaren.ThreeSixty.Model;

public sealed partial class SupportedLanguage
{
    /// <summary>
    /// The generated resolver's formatter for this type, nested so that it may use the private
    /// setters.
    /// </summary>
    internal sealed class SupportedLanguageFormatter : global::MessagePack.AllowPrivateObjectFormatter<SupportedLanguage>
    {
    }
}
