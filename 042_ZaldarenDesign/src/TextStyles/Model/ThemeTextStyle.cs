using System;
using System.Xml.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.TextStyles.Model;

/// <summary>
/// The theme text style of a text box: the text style of the placeholder the box takes its
/// formatting from, as the box's text resolves its theme style reference through it. Everything is
/// the placeholder style's own; the style is only seen through the text box.
/// </summary>
internal sealed class ThemeTextStyle : ITextStyle
{
    private readonly ITextStyle textStyle;

    public ThemeTextStyle(ITextStyle textStyle, ITextBoxBase textBox)
    {
        this.textStyle = textStyle ?? throw new ArgumentNullException(nameof(textStyle));
        TextBox = textBox;
    }

    /// <summary>The text box whose theme style this is.</summary>
    public ITextBoxBase TextBox { get; }

    public string UniqueKey => textStyle.UniqueKey;

    public string DisplayName
    {
        get => textStyle.DisplayName;
        set => textStyle.DisplayName = value;
    }

    public TextStyleLevel Level
    {
        get => textStyle.Level;
        set => textStyle.Level = value;
    }

    public TextStyleType Type
    {
        get => textStyle.Type;
        set => textStyle.Type = value;
    }

    public ITextStyleBlockStyle BlockStyle => textStyle.BlockStyle;

    public ITextStyleHyperlinkStyles HyperlinkStyles => textStyle.HyperlinkStyles;

    public bool IsModified => textStyle.IsModified;

    public bool IsDefaultStyle => textStyle.IsDefaultStyle;

    public bool IsHyperlinkStyle => textStyle.IsHyperlinkStyle;

    public void Scale(float scaleFactor) => textStyle.Scale(scaleFactor);

    public void SetModified() => textStyle.SetModified();

    /// <summary>
    /// A copy of the style, still seen through the same text box.
    /// </summary>
    public object Clone() => new ThemeTextStyle((ITextStyle)textStyle.Clone(), TextBox);

    public XElement CreateXElement(IXWriter writer, XName name = null) => textStyle.CreateXElement(writer, name);
}
