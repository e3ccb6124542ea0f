/*
 * Holds one span-level text style as a set of nullable settings, where null means the setting is
 * not defined here, and passes each setting straight through to the model. The four colors differ:
 * each getter wraps the model's color in a ThemeColor and caches it, and each setter stores a deep
 * clone typed for its slot and clears the cache. OnModelChanged clears all four caches, so the
 * next read rebuilds them from the model. Font family falls back to a theme font chosen from the
 * owning text style's level. The object also serves as history data, saving and restoring itself
 * through its serialization data.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Animations;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.TextStyles;
using Zaldaren.DataModel.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.TextStyles;

[Serializable]
internal sealed class TextStyleSpanStyle : ModelItem<TextStyleSpanStyleModel>, ITextStyleSpanStyle, IHistoryData
{
    /// <summary>
    /// Lazy ThemeColor wrappers over the model's color entries. Null here means not yet built or
    /// just cleared, not that the color is unset.
    /// </summary>
    ThemeColor? foregroundColor;
    ThemeColor? backgroundColor;
    ThemeColor? underlineColor;
    ThemeColor? linkColor;

    public string? FontFamily
    {
        // Reads TextStyle.Level whenever the model has no family, so TextStyle must be set before
        // this getter is used.
        get => string.IsNullOrEmpty(Model.FontFamily) ? GetFontFamilyFromLevel(TextStyle.Level) : Model.FontFamily.Value;
        set => Model.FontFamily = value;
    }

    public float? FontSize
    {
        get => Model.FontSize;
        set => Model.FontSize = value;
    }

    public bool? FontIsBold
    {
        get => Model.FontIsBold;
        set => Model.FontIsBold = value;
    }

    public bool? FontIsItalic
    {
        get => Model.FontIsItalic;
        set => Model.FontIsItalic = value;
    }

    public bool? FontIsUnderline
    {
        get => Model.FontIsUnderline;
        set => Model.FontIsUnderline = value;
    }

    public bool? FontIsStrikeout
    {
        get => Model.FontIsStrikeout;
        set => Model.FontIsStrikeout = value;
    }

    public TextUnderlineStyle? UnderlineStyle
    {
        get => Model.UnderlineStyle;
        set => Model.UnderlineStyle = value;
    }

    public TextColor? ForegroundColor
    {
        get
        {
            // The wrapper is built only on the first read after the cache was cleared, and only
            // when the model holds a color, so an unset color reads as null every time.
            if (!foregroundColor.HasValue && Model.ForeColor != null)
                foregroundColor = new ThemeColor(Model.ForeColor);
            return (TextColor?)foregroundColor;
        }
        set
        {
            if (value == null)
            {
                Model.ForeColor = null;
            }
            else
            {
                // Stores a deep clone of the color's model, converted to this slot's model type,
                // so later changes to the passed color do not reach this style. The cache is then
                // cleared rather than set, so the next get wraps the stored clone.
                Model.ForeColor = ((ThemeColor)value.Value).Model.Clone<TextStyleSpanStyleForeColorModel>(true);
            }

            foregroundColor = null;
        }
    }

    public TextColor? BackgroundColor
    {
        get
        {
            if (!backgroundColor.HasValue && Model.BackgroundColor != null)
                backgroundColor = new ThemeColor(Model.BackgroundColor);
            return (TextColor?)backgroundColor;
        }
        set
        {
            if (value == null)
            {
                Model.BackgroundColor = null;
            }
            else
            {
                Model.BackgroundColor =
                    ((ThemeColor)value.Value).Model.Clone<TextStyleSpanStyleBackgroundColorModel>(true);
            }

            backgroundColor = null;
        }
    }

    public TextColor? UnderlineColor
    {
        get
        {
            if (!underlineColor.HasValue && Model.UnderlineColor != null)
                underlineColor = new ThemeColor(Model.UnderlineColor);
            return (TextColor?)underlineColor;
        }
        set
        {
            if (value == null)
            {
                Model.UnderlineColor = null;
            }
            else
            {
                Model.UnderlineColor =
                    ((ThemeColor)value.Value).Model.Clone<TextStyleSpanStyleUnderlineColorModel>(true);
            }

            underlineColor = null;
        }
    }

    public TextColor? LinkColor
    {
        get
        {
            if (!linkColor.HasValue && Model.LinkColor != null)
                linkColor = new ThemeColor(Model.LinkColor);
            return (TextColor?)linkColor;
        }
        set
        {
            if (value == null)
            {
                Model.LinkColor = null;
            }
            else
            {
                Model.LinkColor =
                    ((ThemeColor)value.Value).Model.Clone<TextStyleSpanStyleLinkColorModel>(true);
            }

            linkColor = null;
        }
    }

    public TextStyleShadowStyle? Shadow
    {
        get => Model.ShadowStyle;
        set => Model.ShadowStyle = value;
    }

    public Elevation? Elevation
    {
        get => Model.Elevation;
        set => Model.Elevation = value;
    }

    public float? Spacing
    {
        get => Model.Spacing;
        set => Model.Spacing = value;
    }

    public bool? IgnoreKerningTable
    {
        get => Model.IgnoreKerning;
        set => Model.IgnoreKerning = value;
    }

    public TextCase? DisplayCase
    {
        get => Model.DisplayCase;
        set => Model.DisplayCase = value;
    }

    internal TextStyle TextStyle { get; set; }

    /// <summary>
    /// Uses the FontFamily getter with its level fallback. A style under a heading level is
    /// therefore never empty even with nothing set, while the same style under a paragraph level is
    /// empty.
    /// </summary>
    internal bool IsEmpty =>  FontFamily == null && FontSize == null && FontIsBold == null && FontIsItalic == null && FontIsUnderline == null && FontIsStrikeout == null && UnderlineStyle == null && ForegroundColor == null &&
        BackgroundColor == null && UnderlineColor == null && LinkColor == null && Shadow == null && Elevation == null && Spacing == null && IgnoreKerningTable == null && DisplayCase == null;

    public TextStyleSpanStyle(TextStyle textStyle)
        : base(new TextStyleSpanStyleModel())
    {
        TextStyle = textStyle;
    }

    public TextStyleSpanStyle(TextStyleSpanStyleModel model, TextStyle textStyle)
        : base(model)
    {
        TextStyle = textStyle;
    }

    /// <summary>
    /// Any change to the model invalidates the four color caches, since they wrap the model's
    /// earlier color entries.
    /// </summary>
    public override void OnModelChanged()
    {
        base.OnModelChanged();
        foregroundColor = null;
        backgroundColor = null;
        underlineColor = null;
        linkColor = null;
    }
    
    /// <summary>
    /// Heading levels are tested first, and a level that matches neither check gets "+minor".
    /// </summary>
    private string? GetFontFamilyFromLevel(TextStyleLevel textStyleLevel)
    {
        if (textStyleLevel.IsHeading())
        {
            return "+major";
        }
        if (textStyleLevel.IsParagraphOrHyperlink())
        {
            return null;
        }
        return "+minor";
    }

    public TextStyleSpanStyle(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        
    }

    /// <summary>
    /// Each legacy key that is missing yields null, leaving that setting undefined. Colors go
    /// through the property setters, so they are cloned into slot-typed models and their caches are
    /// cleared. All other settings are written to the model directly.
    /// </summary>
    protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
    {
        Model.FontFamily = Serialization.TryGetString(info, "ff", null);
        Model.FontIsBold = Serialization.TryGetValue<bool?>(info, "bo", null);
        Model.FontIsItalic = Serialization.TryGetValue<bool?>(info, "it", null);
        Model.FontIsUnderline = Serialization.TryGetValue<bool?>(info, "ul", null);
        Model.FontIsStrikeout = Serialization.TryGetValue<bool?>(info, "so", null);
        Model.IgnoreKerning = Serialization.TryGetValue<bool?>(info, "iKT", null);
        Model.FontSize = Serialization.TryGetValue<float?>(info, "fS", null);
        Model.Spacing = Serialization.TryGetValue<float?>(info, "sp", null);
        ForegroundColor = (TextColor?)Serialization.TryGetValue<ThemeColor?>(info, "fC", null);
        BackgroundColor = (TextColor?)Serialization.TryGetValue<ThemeColor?>(info, "bC", null);
        UnderlineColor = (TextColor?)Serialization.TryGetValue<ThemeColor?>(info, "uC", null);
        LinkColor = (TextColor?)Serialization.TryGetValue<ThemeColor?>(info, "lC", null);
        Model.UnderlineStyle = Serialization.TryGetValue<TextUnderlineStyle?>(info, "uS", null);
        Model.ShadowStyle = Serialization.TryGetValue<TextStyleShadowStyle?>(info, "sh", null);
        Model.Elevation = Serialization.TryGetValue<Elevation?>(info, "el", null);
        Model.DisplayCase = Serialization.TryGetValue<TextCase?>(info, "dC", null);
    }

    /// <summary>
    /// Snapshots this object through its ISerializable data, and Restore feeds that data back.
    /// </summary>
    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true, false);
    }

    public void Restore(IHistoryState state)
    {
        // Passes the saved state itself as the context's additional data, alongside the info the
        // state stores.
        var context = new StreamingContext( StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }
}
