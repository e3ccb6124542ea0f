using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.TextStyles.Model;

/// <summary>
/// A named text style of the project's list: its level, its type, its block style and, once asked
/// for, its hyperlink looks. Built-in styles are keyed by their level name (so "P" is the
/// default style that text refers to), custom styles by a key of their own.
/// </summary>
[Serializable]
public sealed class TextStyle : ITextStyle, IXSerializable, IHistoryData, ISerializable
{
    private string uniqueKey;
    private TextStyleBlockStyle blockStyle;
    private TextStyleHyperlinkStyles hyperlinkStyles;

    /// <summary>
    /// The shared style with nothing set, for lookups that have no styles to resolve against.
    /// </summary>
    public static readonly TextStyle Empty = new TextStyle(string.Empty, TextStyleLevel.P);

    public string UniqueKey => uniqueKey ??= Type.IsCustom() ? CommonUtils.GetUniqueKey() : Level.ToString();

    public string DisplayName { get; set; }

    public TextStyleLevel Level { get; set; }

    public TextStyleType Type { get; set; }

    internal TextStyleBlockStyle BlockStyle => blockStyle;

    public TextStyleHyperlinkStyles HyperlinkStyles => hyperlinkStyles ??= new TextStyleHyperlinkStyles();

    ITextStyleBlockStyle ITextStyle.BlockStyle => BlockStyle;

    ITextStyleHyperlinkStyles ITextStyle.HyperlinkStyles => HyperlinkStyles;

    public bool IsModified => Type is TextStyleType.ModifiedBuiltIn or TextStyleType.ModifiedCustom;

    public bool IsDefaultStyle => Level == TextStyleLevel.P && !Type.IsCustom();

    public bool IsHyperlinkStyle => Level == TextStyleLevel.A;

    public TextStyle(string displayName, TextStyleLevel level)
    {
        DisplayName = displayName;
        Level = level;
        blockStyle = new TextStyleBlockStyle(this);
    }

    /// <summary>
    /// A copy takes a key of its own: a built-in copy gets its level name again, a custom one a new key.
    /// </summary>
    public TextStyle(TextStyle other, CopyOptions copyOptions)
    {
        DisplayName = other.DisplayName;
        Level = other.Level;
        Type = other.Type;
        blockStyle = new TextStyleBlockStyle(other.blockStyle, copyOptions) { TextStyle = this };
        hyperlinkStyles = ObjectCloner.CloneMember(other.hyperlinkStyles, copyOptions);
    }

    public TextStyle(XElement element, IXContext context) => ReadXElement(element, context);

    private TextStyle(SerializationInfo info, StreamingContext context) => SetObjectData(info, context);

    public static string DisplayNameFromLevel(TextStyleLevel level) => level switch
    {
        TextStyleLevel.H1 => Properties.Resources.Heading1,
        TextStyleLevel.H2 => Properties.Resources.Heading2,
        TextStyleLevel.H3 => Properties.Resources.Heading3,
        TextStyleLevel.H4 => Properties.Resources.Heading4,
        TextStyleLevel.P => Properties.Resources.Body,
        TextStyleLevel.A => Properties.Resources.Hyperlink,
        TextStyleLevel.Blockquote => Properties.Resources.Custom,
        _ => level.ToString()
    };

    /// <summary>
    /// The HTML element of the level, lower-cased: "h1" ... "h4", "p", "a", "blockquote".
    /// </summary>
    public static string DisplayHtmlTagFromLevel(TextStyleLevel level) => level.ToString().ToLowerInvariant();

    /// <summary>
    /// Scales the font size and the spacing before and after; unset values stay unset.
    /// </summary>
    public void Scale(float scaleFactor)
    {
        blockStyle.BaseSpanStyle.FontSize *= scaleFactor;
        blockStyle.SpacingBefore *= scaleFactor;
        blockStyle.SpacingAfter *= scaleFactor;
    }

    /// <summary>
    /// BuiltIn becomes ModifiedBuiltIn and Custom ModifiedCustom; a modified style stays as it is.
    /// </summary>
    public void SetModified()
    {
        if (Type is TextStyleType.BuiltIn or TextStyleType.Custom)
        {
            Type += 1;
        }
    }

    public object Clone() => new TextStyle(this, CopyOptions.DeepCopy);

    #region Serialization

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = new XElement(name,
            new XAttribute("key", UniqueKey),
            new XAttribute("name", DisplayName ?? string.Empty),
            EnumValue.ToXAttribute("lev", Level),
            EnumValue.ToXAttribute("typ", Type));
        element.Add(blockStyle.CreateXElement(writer, "bStyle"));
        // Hyperlink looks are written only once they differ from the defaults.
        if (hyperlinkStyles?.IsModified == true)
        {
            element.Add(hyperlinkStyles.CreateXElement(writer, "hStyle"));
        }
        return element;
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        uniqueKey = element.HasAttribute("key") ? (string)element.Attribute("key") : null;
        DisplayName = (string)element.Attribute("name") ?? string.Empty;
        Level = element.Attribute<TextStyleLevel>("lev");
        Type = element.HasAttribute("typ") ? element.Attribute<TextStyleType>("typ") : TextStyleType.BuiltIn;
        blockStyle = element.HasElement("bStyle") ? new TextStyleBlockStyle(element.Element("bStyle"), context, this) : new TextStyleBlockStyle(this);
        hyperlinkStyles = element.HasElement("hStyle") ? new TextStyleHyperlinkStyles(element.Element("hStyle"), context) : null;
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("uK", uniqueKey);
        info.AddValue("dN", DisplayName);
        info.AddValue("l", Level);
        info.AddValue("t", Type);
        info.AddValue("bS", blockStyle);
        info.AddValue("hS", hyperlinkStyles);
    }

    private void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        uniqueKey = info.TryGetValue<string>("uK");
        DisplayName = info.TryGetValue<string>("dN");
        Level = info.TryGetValue<TextStyleLevel>("l");
        Type = info.TryGetValue<TextStyleType>("t");
        blockStyle = info.TryGetValue<TextStyleBlockStyle>("bS") ?? new TextStyleBlockStyle(this);
        blockStyle.TextStyle = this;
        hyperlinkStyles = info.TryGetValue<TextStyleHyperlinkStyles>("hS");
    }

    #endregion Serialization

    #region History

    public IHistoryState Save() => HistoryState.FromISerializable(this, true);

    public void Restore(IHistoryState state) => SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));

    #endregion History
}
