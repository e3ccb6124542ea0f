/*
 * An arranged collection of child shapes tied to a parent Shape. It exposes their guids, XElement
 * output, a deserialization callback and a Paste operation.
 */
using Zaldaren.Design.Shapes.Layout;
using System;
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Shapes.Layout;
namespace Zaldaren.Design;

public interface IChildCollection : IArrangedElementCollection<IShape>, IXElementCreator, IDeserializationCallback
{
    IShape Shape { get; set; }

    Guid[] Guids { get; }

    void Paste();
}
