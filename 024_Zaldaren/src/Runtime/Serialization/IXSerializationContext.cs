/*
 * Collects the attributes, child elements and media references for the XML element being written,
 * and exposes the writer doing it.
 */
namespace Zaldaren.Runtime.Serialization;

using System;
using System.Xml.Linq;

public interface IXSerializationContext
{
    IXWriter Writer { get; }
    void AddAttribute(string name, object value);
    void AddEnumAttribute<T>(string name, T value) where T : struct;
    void AddElement(XElement element);
    void AddMediaReference(Guid guid);
}
