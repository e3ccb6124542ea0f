using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// A theme colour scheme: the dark, light, accent and hyperlink colours of a theme and the control,
/// custom and feedback colours, serialized to XML as attributes named by the colour slots (dk1, lt1,
/// accent1 ...) holding ARGB hex values. The dark scheme swaps the dark and light colours.
/// </summary>
[Serializable]
public sealed class ThemeColors : ISerializable, IComparable, IThemeColors, IThemeColorsPrivateData
{
    /// <summary>
    /// The slots in their XML order; the XML names are those of <see cref="ThemeColorType"/>.
    /// </summary>
    private static readonly (ThemeColorType Type, string XmlName)[] Slots =
    {
        (ThemeColorType.Dark1, "dk1"), (ThemeColorType.Light1, "lt1"),
        (ThemeColorType.Dark2, "dk2"), (ThemeColorType.Light2, "lt2"),
        (ThemeColorType.Accent1, "accent1"), (ThemeColorType.Accent2, "accent2"),
        (ThemeColorType.Accent3, "accent3"), (ThemeColorType.Accent4, "accent4"),
        (ThemeColorType.Accent5, "accent5"), (ThemeColorType.Accent6, "accent6"),
        (ThemeColorType.Hyperlink, "hlink"), (ThemeColorType.FollowedHyperlink, "folHlink"),
        (ThemeColorType.Control1, "control1"), (ThemeColorType.Custom1, "custom1"),
        (ThemeColorType.Custom2, "custom2"), (ThemeColorType.Correct, "correct"),
        (ThemeColorType.Incorrect, "incorrect"),
    };

    private readonly Dictionary<ThemeColorType, Color> colors = new()
    {
        [ThemeColorType.Dark1] = ThemeColorDefaults.Dark1Color,
        [ThemeColorType.Light1] = ThemeColorDefaults.Light1Color,
        [ThemeColorType.Dark2] = ThemeColorDefaults.Dark2Color,
        [ThemeColorType.Light2] = ThemeColorDefaults.Light2Color,
        [ThemeColorType.Accent1] = ThemeColorDefaults.Accent1Color,
        [ThemeColorType.Accent2] = ThemeColorDefaults.Accent2Color,
        [ThemeColorType.Accent3] = ThemeColorDefaults.Accent3Color,
        [ThemeColorType.Accent4] = ThemeColorDefaults.Accent4Color,
        [ThemeColorType.Accent5] = ThemeColorDefaults.Accent5Color,
        [ThemeColorType.Accent6] = ThemeColorDefaults.Accent6Color,
        [ThemeColorType.Hyperlink] = ThemeColorDefaults.HyperlinkColor,
        [ThemeColorType.FollowedHyperlink] = ThemeColorDefaults.FollowedHyperlinkColor,
        [ThemeColorType.Control1] = ThemeColorDefaults.Control1Color,
        [ThemeColorType.Custom1] = ThemeColorDefaults.Custom1Color,
        [ThemeColorType.Custom2] = ThemeColorDefaults.Custom2Color,
        [ThemeColorType.Correct] = ThemeColorDefaults.CorrectColor,
        [ThemeColorType.Incorrect] = ThemeColorDefaults.IncorrectColor,
    };

    /// <summary>
    /// Incremented whenever a colour actually changes.
    /// </summary>
    private int version;
    private string name = string.Empty;
    private string filename = string.Empty;

    public ThemeColors()
    {
    }

    /// <summary>
    /// copyOptions is not used; the filename and version start fresh.
    /// </summary>
    public ThemeColors(ThemeColors other, CopyOptions copyOptions)
    {
        name = other.name;
        foreach (var pair in other.colors)
        {
            colors[pair.Key] = pair.Value;
        }
    }

    public ThemeColors(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
    }

    public IThemeColorsPrivateData PrivateData => this;

    public string Name
    {
        get => name;
        set => name = value;
    }

    public string Filename
    {
        get => filename;
        set => filename = value;
    }

    /// <summary>
    /// The name shown in the colour galleries; the built-in name "Custom" of an unnamed scheme.
    /// </summary>
    public string LocalizedDescription => string.IsNullOrEmpty(name) ? Properties.Resources.Custom : name;

    public int Version => version;

    #region Colours

    private Color this[ThemeColorType type]
    {
        get => colors[type];
        set
        {
            if (colors[type] != value)
            {
                colors[type] = value;
                Interlocked.Increment(ref version);
            }
        }
    }

    public Color Dark1 { get => this[ThemeColorType.Dark1]; set => this[ThemeColorType.Dark1] = value; }
    public Color Dark2 { get => this[ThemeColorType.Dark2]; set => this[ThemeColorType.Dark2] = value; }
    public Color Light1 { get => this[ThemeColorType.Light1]; set => this[ThemeColorType.Light1] = value; }
    public Color Light2 { get => this[ThemeColorType.Light2]; set => this[ThemeColorType.Light2] = value; }
    public Color Accent1 { get => this[ThemeColorType.Accent1]; set => this[ThemeColorType.Accent1] = value; }
    public Color Accent2 { get => this[ThemeColorType.Accent2]; set => this[ThemeColorType.Accent2] = value; }
    public Color Accent3 { get => this[ThemeColorType.Accent3]; set => this[ThemeColorType.Accent3] = value; }
    public Color Accent4 { get => this[ThemeColorType.Accent4]; set => this[ThemeColorType.Accent4] = value; }
    public Color Accent5 { get => this[ThemeColorType.Accent5]; set => this[ThemeColorType.Accent5] = value; }
    public Color Accent6 { get => this[ThemeColorType.Accent6]; set => this[ThemeColorType.Accent6] = value; }
    public Color Hyperlink { get => this[ThemeColorType.Hyperlink]; set => this[ThemeColorType.Hyperlink] = value; }
    public Color FollowedHyperlink { get => this[ThemeColorType.FollowedHyperlink]; set => this[ThemeColorType.FollowedHyperlink] = value; }
    public Color Control1 { get => this[ThemeColorType.Control1]; set => this[ThemeColorType.Control1] = value; }
    public Color Custom1 { get => this[ThemeColorType.Custom1]; set => this[ThemeColorType.Custom1] = value; }
    public Color Custom2 { get => this[ThemeColorType.Custom2]; set => this[ThemeColorType.Custom2] = value; }
    public Color Correct { get => this[ThemeColorType.Correct]; set => this[ThemeColorType.Correct] = value; }
    public Color Incorrect { get => this[ThemeColorType.Incorrect]; set => this[ThemeColorType.Incorrect] = value; }

    /// <summary>
    /// The colour of the slot; under the dark scheme the dark and light colours trade places. A slot
    /// that holds no colour (None, a custom colour, the link colour) gives the hyperlink colour for
    /// the link and Color.Empty otherwise.
    /// </summary>
    public Color GetColor(ThemeColorType type, ThemeColorScheme colorScheme)
    {
        if (colorScheme == ThemeColorScheme.Dark)
        {
            type = type switch
            {
                ThemeColorType.Dark1 => ThemeColorType.Light1,
                ThemeColorType.Light1 => ThemeColorType.Dark1,
                ThemeColorType.Dark2 => ThemeColorType.Light2,
                ThemeColorType.Light2 => ThemeColorType.Dark2,
                _ => type
            };
        }
        if (type == ThemeColorType.LinkColor)
        {
            type = ThemeColorType.Hyperlink;
        }
        return colors.TryGetValue(type, out var color) ? color : Color.Empty;
    }

    public bool EqualColors(object obj) =>
        obj is ThemeColors other
            ? colors.All(pair => other.colors[pair.Key].ToArgb() == pair.Value.ToArgb())
            : obj is IThemeColors themeColors && Slots.All(slot => themeColors.GetColor(slot.Type, ThemeColorScheme.Default).ToArgb() == colors[slot.Type].ToArgb());

    /// <summary>
    /// Takes the other scheme's colours, and with includeName its name, then notifies the change.
    /// </summary>
    public void Apply(IThemeColors other, bool includeName = true)
    {
        foreach (var slot in Slots)
        {
            this[slot.Type] = other.GetColor(slot.Type, ThemeColorScheme.Default);
        }
        if (includeName)
        {
            name = other.Name;
        }
        NotifyChanged();
    }

    public void NotifyChanged() => ThemesProvider.Current.NotifyThemeColorsChanged(this);

    public void SendAnalyticsEvent(IThemeColors.Actions action) =>
        Zaldaren.Instances.Analytics.Track("theme-colors", new Dictionary<string, object> { { "action", action.ToString() } });

    #endregion

    #region Equality

    /// <summary>
    /// Any IThemeColors with the same name and the same colours counts as equal.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj is IThemeColors themeColors)
        {
            return ReferenceEquals(themeColors, this) || (Name == themeColors.Name && EqualColors(themeColors));
        }
        return base.Equals(obj);
    }

    public override int GetHashCode() =>
        string.Join(":", new[] { name }.Concat(Slots.Select(slot => colors[slot.Type].ToArgb().ToString("X8", CultureInfo.InvariantCulture))))
            .GetHashCode(StringComparison.Ordinal);

    /// <summary>
    /// Throws if obj is not an IThemeColors.
    /// </summary>
    public int CompareTo(object? obj) => string.Compare(Name, (obj as IThemeColors)!.Name, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The clone leaves out the name and filename; the caller names it.
    /// </summary>
    public object Clone()
    {
        var clone = new ThemeColors();
        foreach (var pair in colors)
        {
            clone.colors[pair.Key] = pair.Value;
        }
        return clone;
    }

    #endregion

    #region Serialization

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        return new XElement(name,
            new XAttribute("name", this.name),
            Slots.Select(slot => new XAttribute(slot.XmlName, colors[slot.Type].ToArgb().ToString("X8", CultureInfo.InvariantCulture))));
    }

    /// <summary>
    /// A missing or unreadable slot keeps its colour.
    /// </summary>
    public void ReadXElement(XElement xelement, IXContext context)
    {
        name = (string)xelement.Attribute("name") ?? string.Empty;
        foreach (var slot in Slots)
        {
            if (int.TryParse((string)xelement.Attribute(slot.XmlName), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb))
            {
                colors[slot.Type] = Color.FromArgb(argb);
            }
        }
    }

    /// <summary>
    /// Writes the scheme as an XML file; true when the file exists afterwards.
    /// </summary>
    public bool SaveToFile(string fileName)
    {
        new XDocument(CreateXElement(null, "clrScheme")).Save(fileName);
        filename = fileName;
        return System.IO.File.Exists(fileName);
    }

    /// <summary>
    /// Missing entries keep the defaults.
    /// </summary>
    private ThemeColors(SerializationInfo info, StreamingContext context)
    {
        name = info.GetString("name", name);
        foreach (var slot in Slots)
        {
            // A slot that the data lacks keeps its default colour.
            colors[slot.Type] = Color.FromArgb(info.GetInt32(slot.XmlName, colors[slot.Type].ToArgb()));
        }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("name", name);
        foreach (var slot in Slots)
        {
            info.AddValue(slot.XmlName, colors[slot.Type].ToArgb());
        }
    }

    #endregion

    public void Dispose()
    {
    }
}
