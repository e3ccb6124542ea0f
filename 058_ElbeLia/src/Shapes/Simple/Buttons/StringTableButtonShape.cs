using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Theme;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace ElbeLia.Shapes.Simple.Buttons;

/// <summary>
/// A button whose label comes from the player's string table until the author edits it;
/// IsTextSet records that edit.
/// </summary>
[Serializable]
public class StringTableButtonShape : ButtonShape, IStringTableButtonShape
{
    public const string LocalName = "strTblBtn";

    private bool isTextSet;

    protected override XName XName => LocalName;

    public StringTableButtonShape()
    {
    }

    public StringTableButtonShape(StringTableButtonShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        isTextSet = other.isTextSet;
    }

    public StringTableButtonShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected StringTableButtonShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public bool IsTextSet
    {
        get { return isTextSet; }
        set { isTextSet = value; }
    }

    protected override bool AddPlaceholderOnDelete => false;

    /// <summary>
    /// The label that counts as unedited text; subclasses supply it in the player's language.
    /// </summary>
    protected virtual string GetStringTablePlainText()
    {
        return string.Empty;
    }

    protected virtual string GetStringTablePlainTextForLanguage(ILanguage language)
    {
        return string.Empty;
    }

    /// <summary>
    /// Only the plain text is compared, so formatting alone never counts as a change.
    /// </summary>
    private bool HasTextChanged(string newText)
    {
        return TextBoxBase.GetPlainText(FormatText(newText, DrawingTheme)) != GetStringTablePlainText();
    }

    protected override string GetText(DrawingTheme drawingTheme)
    {
        var text = base.GetText(drawingTheme);
        // An unedited state shape takes the current player string, keeping its formatting.
        if (!IsTextSet && IsStateShape && HasTextChanged(text))
        {
            var plainText = GetStringTablePlainText();
            StatePlainText = plainText;
            InternalText = TextBoxBase.ReplacePlainText(text, plainText);
            text = base.GetText(drawingTheme);
        }
        return text;
    }

    protected override void SetText(string value)
    {
        if (Text != value)
        {
            // Text equal to the player string clears IsTextSet, so the label follows the player
            // language again.
            IsTextSet = HasTextChanged(value);
            base.SetText(value);
            foreach (var state in States)
            {
                if (state.DefaultShape is IStringTableButtonShape button)
                {
                    button.IsTextSet = IsTextSet;
                }
            }
        }
    }

    /// <summary>
    /// Only text the author edited is sent for translation.
    /// </summary>
    public override bool ShouldBeTranslated => base.ShouldBeTranslated && IsTextSet;

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        if (isTextSet)
        {
            xelement.Add(new XAttribute("textset", true));
        }
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        isTextSet = xelement.Attribute("textset") is { } textSet && (bool)textSet;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("textset", isTextSet);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }
        object value;
        if ((value = Serialization.GetValue(entry, "textset")) != null)
        {
            isTextSet = (bool)value;
            return true;
        }
        return false;
    }
}
