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
public class TextEntry : TextEntryBase, ITextEntryShape
{
    public const string LocalName = "textEntry";

    private bool numeric;
    // The most characters a learner can enter; 0 sets no limit.
    private int maxLength;
    private bool multiLine;
    private bool setFocusOnShow;

    protected override XName XName => LocalName;

    public override bool Numeric
    {
        get { return numeric; }
        set { numeric = value; }
    }

    /// <summary>
    /// The most characters a learner can enter (a survey answer 256, an essay 5000); 0 sets no
    /// limit.
    /// </summary>
    public int MaxLength
    {
        get { return maxLength; }
        set { maxLength = value; }
    }

    /// <summary>
    /// Whether the field takes several lines of text.
    /// </summary>
    public bool MultiLine
    {
        get { return multiLine; }
        set { multiLine = value; }
    }

    public bool SetFocusOnShow
    {
        get { return setFocusOnShow; }
        set { setFocusOnShow = value; }
    }

    public TextEntry()
    {
    }

    public TextEntry(TextEntry other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        numeric = other.numeric;
        maxLength = other.maxLength;
        multiLine = other.multiLine;
        setFocusOnShow = other.setFocusOnShow;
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
        if (maxLength > 0)
        {
            xelement.Add(new XAttribute("maxLength", maxLength));
        }
        if (multiLine)
        {
            xelement.Add(new XAttribute("multiLine", true));
        }
        if (setFocusOnShow)
        {
            xelement.Add(new XAttribute("focusOnShow", true));
        }
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        numeric = xelement.Attribute("numeric") is { } attribute && (bool)attribute;
        maxLength = (int?)xelement.Attribute("maxLength") ?? 0;
        multiLine = xelement.Attribute("multiLine") is { } multiLineAttribute && (bool)multiLineAttribute;
        setFocusOnShow = xelement.Attribute("focusOnShow") is { } focusAttribute && (bool)focusAttribute;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("numeric", numeric);
        info.AddValue("maxLength", maxLength);
        info.AddValue("multiLine", multiLine);
        info.AddValue("focusOnShow", setFocusOnShow);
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
        if ((value = Serialization.GetValue(entry, "maxLength")) != null)
        {
            maxLength = (int)value;
            return true;
        }
        if ((value = Serialization.GetValue(entry, "multiLine")) != null)
        {
            multiLine = (bool)value;
            return true;
        }
        if ((value = Serialization.GetValue(entry, "focusOnShow")) != null)
        {
            setFocusOnShow = (bool)value;
            return true;
        }
        return false;
    }
}
