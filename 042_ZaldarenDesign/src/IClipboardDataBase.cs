/*
 * A clipboard payload that holds project data and can be disposed, serialized to an XElement, or
 * rendered as an XML string.
 */
using System;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design;

public interface IClipboardDataBase : IDisposable, IXSerializable, IXElementCreator
{
    IClipboardProjectData ProjectData { get; }

    string GenerateXmlData();
}
