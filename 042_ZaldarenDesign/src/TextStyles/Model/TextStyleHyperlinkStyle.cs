using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.TextStyles.Model;

/// <summary>
/// One look of the hyperlinks of a text style (hover, active or visited): its color, its
/// decoration and the decoration's color. Empty colors and an inherited decoration fall back to
/// the theme and the normal link's look when published.
/// </summary>
[Serializable]
public sealed class TextStyleHyperlinkStyle : ITextStyleHyperlinkStyle, ITextStyleHyperlinkState, IHistoryData, ISerializable, IXElementCreator
{
    private ThemeColor foreColor = ThemeColor.Empty;
    private ThemeColor decorationColor = ThemeColor.Empty;
    private TextStyleHyperlinkDecoration decoration = TextStyleHyperlinkDecoration.NotSet;

    /// <summary>
    /// Only the Normal look has a decoration of its own (underline, or double in the legacy
    /// style); the others inherit.
    /// </summary>
    public TextStyleHyperlinkStyle(TextStyleHyperlinkStyleType styleType)
    {
        StyleType = styleType;
        decoration = styleType == TextStyleHyperlinkStyleType.Normal
            ? ProjectProvider.Current?.UseModernHyperlinkStyle ?? true ? TextStyleHyperlinkDecoration.Underline : TextStyleHyperlinkDecoration.Highlight
            : TextStyleHyperlinkDecoration.NotSet;
    }

    /// <summary>A missing element gives an unmodified look that inherits everything.</summary>
    public TextStyleHyperlinkStyle(XElement element, IXContext context)
    {
        if (element == null)
        {
            return;
        }

        if (Enum.TryParse((string)element.Attribute(SerializationConstants.StyleType), out TextStyleHyperlinkStyleType styleType))
        {
            StyleType = styleType;
        }

        if (Enum.TryParse((string)element.Attribute(SerializationConstants.Decoration), out TextStyleHyperlinkDecoration readDecoration))
        {
            decoration = readDecoration;
        }

        IsModified = ((bool?)element.Attribute(SerializationConstants.IsModified)).GetValueOrDefault();
        if (element.Element(SerializationConstants.ForeColor) is { } fore)
        {
            foreColor = new ThemeColor(fore, context);
        }

        if (element.Element(SerializationConstants.DecorationColor) is { } decorationColorElement)
        {
            decorationColor = new ThemeColor(decorationColorElement, context);
        }
    }

    public TextStyleHyperlinkStyle(TextStyleHyperlinkStyle other, CopyOptions copyOptions)
    {
        foreColor = new ThemeColor(other.foreColor, copyOptions);
        decorationColor = new ThemeColor(other.decorationColor, copyOptions);
        decoration = other.decoration;
        StyleType = other.StyleType;
        IsModified = other.IsModified;
    }

    private TextStyleHyperlinkStyle(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    public TextColor ForeColor
    {
        get => foreColor;
        set
        {
            if (!value.Equals(ForeColor))
            {
                foreColor = value;
                IsModified = true;
            }
        }
    }

    public TextColor DecorationColor
    {
        get => decorationColor;
        set
        {
            if (!value.Equals(DecorationColor))
            {
                decorationColor = value;
                IsModified = true;
            }
        }
    }

    public TextStyleHyperlinkDecoration Decoration
    {
        get => decoration;
        set
        {
            if (decoration != value)
            {
                decoration = value;
                IsModified = true;
            }
        }
    }

    public TextStyleHyperlinkStyleType StyleType { get; private set; }

    public bool IsModified { get; private set; }

    /// <summary>
    /// An empty decoration color falls back to the hover decoration color passed in (for the
    /// Hover look, when it is not empty), else to the theme's hover color.
    /// </summary>
    public ThemeColor GetDecorationColorOrDefault(ThemeColor hoverDecorationColor, DrawingTheme drawingTheme)
    {
        var color = decorationColor;
        return color.IsEmpty ? StyleType == TextStyleHyperlinkStyleType.Hover && !hoverDecorationColor.IsEmpty ? hoverDecorationColor : (ThemeColor)GetHyperlinkHoverColor(drawingTheme ?? ProjectProvider.DrawingTheme) : color;
    }

    /// <summary>
    /// An empty color falls back to the second accent for Visited; the others take the accent in
    /// the legacy style, or in the modern style the normal color three graduations on.
    /// </summary>
    public ThemeColor GetForeColorOrDefault(ThemeColor normalForeColor, DrawingTheme drawingTheme)
    {
        var color = foreColor;
        if (!color.IsEmpty)
        {
            return color;
        }

        return StyleType == TextStyleHyperlinkStyleType.Visited ? ThemeColor.FromTheme(ThemeColorType.Accent2) : !ProjectProvider.Current.UseModernHyperlinkStyle ? ThemeColor.FromTheme(ThemeColorType.Accent1) : (ThemeColor)GetHotColor(normalForeColor, drawingTheme);
    }

    /// <summary>
    /// Inherit resolves to the hover decoration for Hover, and for Visited to underline only when
    /// the normal link is underlined.
    /// </summary>
    public TextStyleHyperlinkDecoration GetDecorationOrDefault(TextStyleHyperlinkDecoration hoverDecoration, bool normalUnderlined)
    {
        if (Decoration != TextStyleHyperlinkDecoration.NotSet)
        {
            return Decoration;
        }

        return StyleType switch
        {
            TextStyleHyperlinkStyleType.Hover => hoverDecoration,
            TextStyleHyperlinkStyleType.Visited => normalUnderlined ? TextStyleHyperlinkDecoration.Underline : TextStyleHyperlinkDecoration.None,
            _ => Decoration
        };
    }

    public eHyperlinkDecoration GetPublishDecoration(TextStyleHyperlinkDecoration hoverDecoration, bool normalUnderlined)
    {
        return GetDecorationOrDefault(hoverDecoration, normalUnderlined) switch
        {
            TextStyleHyperlinkDecoration.None => eHyperlinkDecoration.none,
            TextStyleHyperlinkDecoration.Underline => eHyperlinkDecoration.underline,
            TextStyleHyperlinkDecoration.Highlight => eHyperlinkDecoration.highlight,
            _ => throw new ArgumentException()
        };
    }

    /// <summary>
    /// The theme's accent shifted two steps of 10 graduations when it is bright (brightness above
    /// 0.6), else one graduation.
    /// </summary>
    public static System.Drawing.Color GetHyperlinkHoverColor(DrawingTheme drawingTheme)
    {
        var color = ThemeColor.FromTheme(ThemeColorType.Accent1);
        if (color.ToColor(drawingTheme).GetBrightness() > 0.6f)
        {
            color.AddGraduation(10);
            color.AddGraduation(10);
        }
        else
        {
            color.AddGraduation(1);
        }

        return color.ToColor(drawingTheme);
    }

    private static System.Drawing.Color GetHotColor(ThemeColor themeColor, DrawingTheme drawingTheme)
    {
        themeColor = ThemeColor.FromColor(themeColor);
        themeColor.AddGraduation(3);
        return themeColor.ToColor(drawingTheme);
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = new XElement(name,
            new XAttribute(SerializationConstants.StyleType, StyleType),
            new XAttribute(SerializationConstants.Decoration, decoration),
            new XAttribute(SerializationConstants.IsModified, IsModified));
        if (!foreColor.IsEmpty)
        {
            element.Add(foreColor.CreateXElement(writer, SerializationConstants.ForeColor));
        }

        if (!decorationColor.IsEmpty)
        {
            element.Add(decorationColor.CreateXElement(writer, SerializationConstants.DecorationColor));
        }

        return element;
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SerializationConstants.ForeColor, foreColor);
        info.AddValue(SerializationConstants.DecorationColor, decorationColor);
        info.AddValue(SerializationConstants.Decoration, decoration);
        info.AddValue(SerializationConstants.StyleType, StyleType);
        info.AddValue(SerializationConstants.IsModified, IsModified);
    }

    public IHistoryState Save() => HistoryState.FromISerializable(this);

    public void Restore(IHistoryState state) => SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));

    private void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        foreColor = info.TryGetValue(SerializationConstants.ForeColor, ThemeColor.Empty);
        decorationColor = info.TryGetValue(SerializationConstants.DecorationColor, ThemeColor.Empty);
        decoration = info.TryGetValue(SerializationConstants.Decoration, decoration);
        StyleType = info.TryGetValue(SerializationConstants.StyleType, StyleType);
        IsModified = info.TryGetBoolean(SerializationConstants.IsModified, IsModified);
    }

    private static class SerializationConstants
    {
        public const string ForeColor = "fC";
        public const string DecorationColor = "dC";
        public const string Decoration = "dec";
        public const string StyleType = "typ";
        public const string IsModified = "mod";
    }
}
