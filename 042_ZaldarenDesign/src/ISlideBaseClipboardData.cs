/*
 * Clipboard data that carries a list of slides of type T and can be serialized and disposed.
 */
namespace Zaldaren.Design;

public interface ISlideBaseClipboardData<T> : IClipboardDataBase,
    System.IDisposable,
    Zaldaren.Runtime.Serialization.IXSerializable,
    Zaldaren.Runtime.Serialization.IXElementCreator
{
    System.Collections.Generic.List<T> Slides { get; }
}
