namespace Zaldaren.Runtime.Serialization;

using System.Xml.Linq;

/// <summary>
/// The write side comes from IXElementCreator, and ReadXElement is its read counterpart.
/// </summary>
public interface IXSerializable : IXElementCreator
{
    /// <summary>
    /// Deserializes the specified element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="context">Thecontext manager</param>
    void ReadXElement(XElement element, IXContext context);
}
