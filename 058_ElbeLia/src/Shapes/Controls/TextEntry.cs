using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Controls;

/// <summary>
/// A text or number entry field on a slide; Numeric says which, and is saved with the field.
/// </summary>
[Serializable]
public class TextEntry : TextEntryBase
{
    public const string LocalName = "textEntry";

    private bool numeric;

    protected override XName XName => LocalName;

    public override bool Numeric
    {
        get { return numeric; }
        set { numeric = value; }
    }

    public TextEntry()
    {
    }

    public TextEntry(TextEntry other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        numeric = other.numeric;
    }

    public TextEntry(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected TextEntry(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        if (numeric)
        {
            xelement.Add(new XAttribute("numeric", true));
        }
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        numeric = xelement.Attribute("numeric") is { } attribute && (bool)attribute;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("numeric", numeric);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }
        object value;
        if ((value = Serialization.GetValue(entry, "numeric")) != null)
        {
            numeric = (bool)value;
            return true;
        }
        return false;
    }
}
