namespace Zaldaren.ThreeSixty.Model;

public sealed partial class ContentFile
{
    /// <summary>
    /// The generated resolver's formatter for this type, nested so that it may use the private
    /// setters.
    /// </summary>
    internal sealed class ContentFileFormatter : global::MessagePack.AllowPrivateObjectFormatter<ContentFile>
    {
    }
}
