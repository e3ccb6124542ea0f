/*
 * Holds a value/type string pair that XML serialization writes as an i0 element with value and
 * type attributes; the parameterless constructor is the one the serializer uses.
 */
using System;
using System.Runtime;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zaldaren.Design.Shapes;

[XmlRoot("i0")]
[Serializable()]
public sealed class MarkerConfigValue
{
    [XmlAttribute("value")]
    public string Value { get; set; }

    [XmlAttribute("type")]
    public string Type { get; set; }

    /// <summary>
    /// Only Value is shown in text; Type is left out.
    /// </summary>
    public override string ToString() => Value;

    public MarkerConfigValue(string value, string type)
    {
        Value = value;
        Type = type;
    }

    public MarkerConfigValue() { }
}
