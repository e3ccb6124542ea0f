/*
 * Holds the optional character formatting of a text style span, where null means the value is not
 * set. An instance is built empty for a style, copied from another span style, read from XML, or
 * read from serialization data. XML output writes only the values that are set, while binary
 * serialization writes every value, nulls included. Undo history saves and restores through that
 * same serialization path. FontFamily alone falls back to a default taken from the owning style's
 * level when nothing is stored.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.TextStyles.Model;

[Serializable]
sealed class TextStyleSpanStyle :
  ITextStyleSpanStyle,
  IXSerializable,
  IXElementCreator,
  IHistoryData,
  ISerializable
{
  /// <summary>
  /// Raw stored family. The serializers and the copy constructor use this field rather than the
  /// property, so the level-based fallback is never persisted or copied as if it had been set.
  /// </summary>
  private string fontFamily;
  /// <summary>
  /// Colors are stored as ThemeColor and exposed as TextColor through casts. The XML and binary
  /// forms use the ThemeColor values.
  /// </summary>
  private ThemeColor? foregroundColor;
  private ThemeColor? backgroundColor;
  private ThemeColor? underlineColor;
  private ThemeColor? linkColor;

  public string FontFamily
  {
    get
    {
      // An empty string counts as unset, the same as null. For example, a heading-level style with
      // no stored family reads as "+major".
      if (string.IsNullOrEmpty(this.fontFamily))
        return GetFontFamilyFromLevel(TextStyle.Level);
      return this.fontFamily;
    }
    // Assigning null or "" brings the level-based fallback back.
    set => this.fontFamily = value;
  }

  public float? FontSize { get; set; }

  public bool? FontIsBold { get; set; }

  public bool? FontIsItalic { get; set; }

  public bool? FontIsUnderline { get; set; }

  public bool? FontIsStrikeout { get; set; }

  public TextUnderlineStyle? UnderlineStyle { get; set; }

  public TextColor? ForegroundColor
  {
    get => (TextColor?)this.foregroundColor;
    set => this.foregroundColor = (ThemeColor?)value;
  }

  public TextColor? BackgroundColor
  {
    get => (TextColor?)this.backgroundColor;
    set => this.backgroundColor = (ThemeColor?)value;
  }

  public TextColor? UnderlineColor
  {
    get => (TextColor?)this.underlineColor;
    set => this.underlineColor = (ThemeColor?)value;
  }

  public TextColor? LinkColor
  {
    get => (TextColor?)this.linkColor;
    set => this.linkColor = (ThemeColor?)value;
  }

  public TextStyleShadowStyle? Shadow { get; set; }

  public Elevation? Elevation { get; set; }

  public float? Spacing { get; set; }

  public bool? IgnoreKerningTable { get; set; }

  public TextCase? DisplayCase { get; set; }

  internal ITextStyle TextStyle { get; set; }

  /// <summary>
  /// FontFamily is read through its getter here, so the fallback counts. For a level other than P
  /// or A the getter returns "+major" or "+minor", and IsEmpty is false even when nothing is
  /// stored.
  /// </summary>
  internal bool IsEmpty =>
    FontFamily is null &&
    FontSize is null &&
    FontIsBold is null &&
    FontIsItalic is null &&
    FontIsUnderline is null &&
    FontIsStrikeout is null &&
    UnderlineStyle is null &&
    ForegroundColor is null &&
    BackgroundColor is null &&
    UnderlineColor is null &&
    LinkColor is null &&
    Shadow is null &&
    Elevation is null &&
    Spacing is null &&
    IgnoreKerningTable is null &&
    DisplayCase is null;

  public TextStyleSpanStyle(TextStyle textStyle)
  {
    TextStyle = textStyle;
  }

  /// <summary>
  /// Copies fields, not resolved values, so an unset family stays unset in the copy. TextStyle is
  /// not copied, and the caller must assign it.
  /// </summary>
  public TextStyleSpanStyle(TextStyleSpanStyle other, CopyOptions copyOptions)
  {
    fontFamily = other.fontFamily;
    FontIsBold = other.FontIsBold;
    FontIsItalic = other.FontIsItalic;
    FontIsUnderline = other.FontIsUnderline;
    FontIsStrikeout = other.FontIsStrikeout;
    IgnoreKerningTable = other.IgnoreKerningTable;
    FontSize = other.FontSize;
    Spacing = other.Spacing;
    foregroundColor = other.foregroundColor;
    backgroundColor = other.backgroundColor;
    underlineColor = other.underlineColor;
    linkColor = other.linkColor;
    UnderlineStyle = other.UnderlineStyle;
    Shadow = other.Shadow;
    Elevation = other.Elevation;
    DisplayCase = other.DisplayCase;
  }

  public TextStyleSpanStyle(
    XElement element,
    IXContext context,
    TextStyle textStyle)
  {
    // Reading does not consult TextStyle, because the setter only stores the value. The owner can
    // therefore be attached after reading.
    ReadXElement(element, context);
    TextStyle = textStyle;
  }

  public TextStyleSpanStyle(SerializationInfo info, StreamingContext context)
  {
    SetObjectData(info, context);
  }

  /// <summary>
  /// Heading levels map to "+major". The P and A levels map to null, meaning no font of their own.
  /// Every other level maps to "+minor".
  /// </summary>
  string GetFontFamilyFromLevel(TextStyleLevel textStyleLevel)
  {
    if (textStyleLevel.IsHeading())
      return "+major";
    if (textStyleLevel.IsParagraphOrHyperlink())
      return null;
    return "+minor";
  }

  /// <summary>
  /// Colors are written as child elements through ThemeColor's own writer, and all other values as
  /// attributes. A value that is not set is omitted, and ReadXElement turns a missing entry back
  /// into null.
  /// </summary>
  public XElement CreateXElement(IXWriter writer, XName name)
  {
    var xelem = new XElement(name);
    if (fontFamily is not null)
      xelem.Add(new XAttribute("fFam", fontFamily));
    if (FontSize.HasValue)
      xelem.Add(new XAttribute("fSize", FontSize.Value));
    if (FontIsBold.HasValue)
      xelem.Add(new XAttribute("bold", FontIsBold));
    if (FontIsItalic.HasValue)
      xelem.Add(new XAttribute("italic", FontIsItalic));
    if (FontIsUnderline.HasValue)
      xelem.Add(new XAttribute("uLine", FontIsUnderline));
    if (FontIsStrikeout.HasValue)
      xelem.Add(new XAttribute("stkOut", FontIsStrikeout));
    if (UnderlineStyle.HasValue)
      xelem.Add(
        EnumValue.ToXAttribute("ulineStyle", UnderlineStyle.Value));
    if (foregroundColor.HasValue)
      xelem.Add(foregroundColor.Value.CreateXElement(writer, "foreCol"));
    if (backgroundColor.HasValue)
      xelem.Add(backgroundColor.Value.CreateXElement(writer, "backCol"));
    if (underlineColor.HasValue)
      xelem.Add(underlineColor.Value.CreateXElement(writer, "ulineCol"));
    if (linkColor.HasValue)
      xelem.Add(linkColor.Value.CreateXElement(writer, "lnkCol"));
    if (Shadow.HasValue)
      xelem.Add(EnumValue.ToXAttribute("shadw", Shadow.Value));
    if (Elevation.HasValue)
      xelem.Add(EnumValue.ToXAttribute("elev", Elevation.Value));
    if (Spacing.HasValue)
      xelem.Add(new XAttribute("spc", Spacing.Value));
    if (IgnoreKerningTable.HasValue)
      xelem.Add(new XAttribute("ignrKrn", IgnoreKerningTable.Value));
    if (DisplayCase.HasValue)
      xelem.Add(EnumValue.ToXAttribute("dispCase", DisplayCase.Value));
    return xelem;
  }

  /// <summary>
  /// Every property is assigned, so calling this on an existing instance resets any value whose
  /// attribute or child element is absent to null.
  /// </summary>
  public void ReadXElement(XElement element, IXContext context)
  {
    // Casting a missing attribute to string yields null, which leaves the family unset.
    FontFamily = (string)element.Attribute("fFam");
    FontSize = element.HasAttribute("fSize")
      ? (float?)element.Attribute("fSize")
      : null;
    FontIsBold = element.HasAttribute("bold")
      ? (bool?)element.Attribute("bold")
      : null;
    FontIsItalic = element.HasAttribute("italic")
      ? (bool?)element.Attribute("italic")
      : null;
    FontIsUnderline = element.HasAttribute("uLine")
      ? (bool?)element.Attribute("uLine")
      : null;
    FontIsStrikeout = element.HasAttribute("stkOut")
      ? (bool?)element.Attribute("stkOut")
      : null;
    UnderlineStyle = element.HasAttribute("ulineStyle")
      ? element.Attribute<TextUnderlineStyle>("ulineStyle")
      : null;
    // The explicit null cast gives the conditional expression a nullable type that matches the
    // ThemeColor branch.
    foregroundColor = element.HasElement("foreCol")
      ? new ThemeColor(element.Element("foreCol"), context)
      : (ThemeColor?)null;
    backgroundColor = element.HasElement("backCol")
      ? new ThemeColor(element.Element("backCol"), context)
      : (ThemeColor?)null;
    underlineColor = element.HasElement("ulineCol")
      ? new ThemeColor(element.Element("ulineCol"), context)
      : (ThemeColor?)null;
    linkColor = element.HasElement("lnkCol")
      ? new ThemeColor(element.Element("lnkCol"), context)
      : (ThemeColor?)null;
    Shadow = element.HasAttribute("shadw")
      ? element.Attribute<TextStyleShadowStyle>("shadw")
      : null;
    Elevation = element.HasAttribute("elev")
      ? element.Attribute<Elevation>("elev")
      : null;
    Spacing = element.HasAttribute("spc")
      ? (float?)element.Attribute("spc")
      : null;
    IgnoreKerningTable = element.HasAttribute("ignrKrn")
      ? (bool?)element.Attribute("ignrKrn")
      : null;
    DisplayCase = element.HasAttribute("dispCase")
      ? element.Attribute<TextCase>("dispCase")
      : null;
  }

  /// <summary>
  /// Keys must match the ones written by GetObjectData. This method also serves Restore, so it must
  /// overwrite every value for an undo to fully replace the current state.
  /// </summary>
  void SetObjectData(SerializationInfo info, StreamingContext context)
  {
    fontFamily = info.TryGetString("ff");
    FontIsBold = info.TryGetValue<bool?>("bo");
    FontIsItalic = info.TryGetValue<bool?>("it");
    FontIsUnderline = info.TryGetValue<bool?>("ul");
    FontIsStrikeout = info.TryGetValue<bool?>("so");
    IgnoreKerningTable = info.TryGetValue<bool?>("iKT");
    FontSize = info.TryGetValue<float?>("fS");
    Spacing = info.TryGetValue<float?>("sp");
    foregroundColor = info.TryGetValue<ThemeColor?>("fC");
    backgroundColor = info.TryGetValue<ThemeColor?>("bC");
    underlineColor = info.TryGetValue<ThemeColor?>("uC");
    linkColor = info.TryGetValue<ThemeColor?>("lC");
    UnderlineStyle = info.TryGetValue<TextUnderlineStyle?>("uS");
    Shadow = info.TryGetValue<TextStyleShadowStyle?>("sh");
    Elevation = info.TryGetValue<Elevation?>("el");
    DisplayCase = info.TryGetValue<TextCase?>("dc");
  }

  /// <summary>
  /// Writes all sixteen values, including nulls, under short keys. The write order differs from
  /// SetObjectData, but lookup is by key, so order does not matter.
  /// </summary>
  public void GetObjectData(SerializationInfo info, StreamingContext context)
  {
    info.AddValue("ff", fontFamily);
    info.AddValue("bo", FontIsBold);
    info.AddValue("it", FontIsItalic);
    info.AddValue("ul", FontIsUnderline);
    info.AddValue("so", FontIsStrikeout);
    info.AddValue("iKT", IgnoreKerningTable);
    info.AddValue("fS", FontSize);
    info.AddValue("sp", Spacing);
    info.AddValue("uS", UnderlineStyle);
    info.AddValue("fC", foregroundColor);
    info.AddValue("bC", backgroundColor);
    info.AddValue("uC", underlineColor);
    info.AddValue("lC", linkColor);
    info.AddValue("sh", Shadow);
    info.AddValue("el", Elevation);
    info.AddValue("dc", DisplayCase);
  }

  /// <summary>
  /// Snapshots this object through its GetObjectData for the history system.
  /// </summary>
  public IHistoryState Save() =>
    HistoryState.FromISerializable(this, true, false);

  /// <summary>
  /// The state is passed as the StreamingContext's extra data. Only the formatting values are
  /// replaced, and TextStyle is left as it is.
  /// </summary>
  public void Restore(IHistoryState state)
  {
    var context = new StreamingContext(
      StreamingContextStates.Other,
      state);
    SetObjectData(state.Info, context);
  }
}
