namespace Zaldaren.Runtime.Serialization;

using System;
using System.Xml.Linq;

public interface IXDeserializationContext
{
    IXContext Context { get; }

    /// <summary>
    /// Creates a child <see cref="IXDeserializationContext"/>
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException">If the element does not exist</exception>
    IXDeserializationContext CreateChildContext(string name);

    /// <summary>
    /// GetAttribute, GetElement and TryGetEnumAttributeValue are nullable, so absent nodes can come
    /// back as null. CreateChildContext throws instead.
    /// </summary>
    XAttribute? GetAttribute(string name);
    T GetEnumAttributeValue<T>(string name) where T : struct, IConvertible;
    T? TryGetEnumAttributeValue<T>(string name) where T : struct, IConvertible;
    XElement? GetElement(string localName);
}
