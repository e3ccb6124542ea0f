/*
 * Writes a typed list to XML by hand: a type attribute, "array" unless changed, then one element
 * per value carrying its value and type attributes. Element names come from position, not from the
 * XmlRoot on MarkerConfigValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zaldaren.Design.Shapes;

[DebuggerDisplay("Count = {Count}")]
[Serializable()]
public sealed class MarkerConfigValueList : IXmlSerializable
{
    [XmlAttribute("type")]
    public string Type { get; set; }

    [XmlElement("i0")]
    public List<MarkerConfigValue> Values { get; set; }

    /// <summary>
    /// Appends to Values, so Values must not have been set to null.
    /// </summary>
    public void Add(MarkerConfigValue value) => Values.Add(value);

    public MarkerConfigValueList()
    {
        Type = "array";
        Values = new List<MarkerConfigValue>();
    }

    XmlSchema IXmlSerializable.GetSchema() => null;

    void IXmlSerializable.ReadXml(XmlReader reader) => throw new NotImplementedException();

    void IXmlSerializable.WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString("type", Type);

        // The index names each element, so three entries are written as i0, i1 and i2, in list
        // order.
        for (int i = 0; i < Values.Count; i++)
        {
            var value = Values[i];
            writer.WriteStartElement("i" + i);
            writer.WriteAttributeString("value", value.Value);
            writer.WriteAttributeString("type", value.Type);
            writer.WriteEndElement();
        }
    }
}
