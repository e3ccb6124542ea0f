namespace Zaldaren.Runtime.Serialization;

using System.Xml.Linq;

/// <summary>
/// An operation that can create an <see cref="XElement"/>
/// </summary>
public interface IXElementCreator
{
    /// <summary>
    /// Creates an <see cref="XElement"/> for serialization
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    XElement CreateXElement(IXWriter writer, XName? name = null);
}
