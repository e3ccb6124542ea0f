/*
 * Stores block formatting values in nullable fields and raises Changed whenever one is set. Each
 * setter stores the value and calls FireChanged, even when the new value equals the old one. The
 * copy constructor assigns through these setters, so Changed is raised once for each property it
 * copies. TextStyle and IsStyleApplied keep no state: they always report no style and ignore
 * writes. The two factory properties are plain auto-properties and raise no event.
 */
using Zaldaren.Enums;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text;

/// <summary>
/// A dynamic <see cref="IDynamicBlockStyle"/> which is the default implementation.
/// </summary>
public sealed class DynamicBlockStyle : DynamicBlockStyleBase
{
    ISpanStyle? baseSpanStyle;
    FlowDirection? flowDirection;
    float? leadingMargin;
    float? trailingMargin;
    float? firstLineMargin;
    TextAlign? justification;
    float? defaultTabStop;
    IEnumerable<float>? customTabStops;
    IListStyle? listStyle;
    int? itemNumber;
    int? indentLevel;
    LineSpacingRule? lineSpacingRule;
    float? lineSpacing;
    float? indentSize;
    float? spacingBefore;
    float? spacingAfter;

    public DynamicBlockStyle()
    {
        // Sets a non-null start value, because the BaseSpanStyle getter returns its field with no
        // null check.
        BaseSpanStyle = SpanStyles.None;
    }

    public DynamicBlockStyle(IBlockStyle other)
    {
        // Creates a new BaseSpanStyle from the other style's span style and 1f, rather than
        // sharing the other instance.
        BaseSpanStyle = new BaseSpanStyle(other.BaseSpanStyle, 1f);
        FlowDirection = other.FlowDirection;
        LeadingMargin = other.LeadingMargin;
        TrailingMargin = other.TrailingMargin;
        FirstLineMargin = other.FirstLineMargin;
        Justification = other.Justification;
        DefaultTabStop = other.DefaultTabStop;
        // ToList makes a separate list, so later changes to the source sequence do not reach this
        // style; a null source stays null.
        CustomTabStops = other.CustomTabStops is null ? null : other.CustomTabStops.ToList();
        ListStyle = other.ListStyle;
        IndentLevel = other.IndentLevel;
        LineSpacingRule = other.LineSpacingRule;
        LineSpacing = other.LineSpacing;
        IndentSize = other.IndentSize;
        SpacingBefore = other.SpacingBefore;
        SpacingAfter = other.SpacingAfter;
    }

    public override ISpanStyle BaseSpanStyle
    {
        // Both constructors set this field, but the setter accepts null and the getter would then
        // return it unchanged.
        get => baseSpanStyle!;
        set
        {
            baseSpanStyle = value;
            FireChanged();
        }
    }

    public override FlowDirection? FlowDirection
    {
        get => flowDirection;
        set
        {
            flowDirection = value;
            FireChanged();
        }
    }

    public override float? LeadingMargin
    {
        get => leadingMargin;
        set
        {
            leadingMargin = value;
            FireChanged();
        }
    }

    public override float? TrailingMargin
    {
        get => trailingMargin;
        set
        {
            trailingMargin = value;
            FireChanged();
        }
    }

    public override float? FirstLineMargin
    {
        get => firstLineMargin;
        set
        {
            firstLineMargin = value;
            FireChanged();
        }
    }

    public override TextAlign? Justification
    {
        get => justification;
        set
        {
            justification = value;
            FireChanged();
        }
    }

    public override float? DefaultTabStop
    {
        get => defaultTabStop;
        set
        {
            defaultTabStop = value;
            FireChanged();
        }
    }

    public override IEnumerable<float>? CustomTabStops
    {
        get => customTabStops;
        set
        {
            customTabStops = value;
            FireChanged();
        }
    }

    public override IListStyle? ListStyle
    {
        get => listStyle;
        set
        {
            listStyle = value;
            FireChanged();
        }
    }

    public override int? ItemNumber
    {
        get => itemNumber;
        set
        {
            itemNumber = value;
            FireChanged();
        }
    }

    public override int? IndentLevel
    {
        get => indentLevel;
        set
        {
            indentLevel = value;
            FireChanged();
        }
    }

    public override LineSpacingRule? LineSpacingRule
    {
        get => lineSpacingRule;
        set
        {
            lineSpacingRule = value;
            FireChanged();
        }
    }

    public override float? LineSpacing
    {
        get => lineSpacing;
        set
        {
            lineSpacing = value;
            FireChanged();
        }
    }

    public override float? IndentSize
    {
        get => indentSize;
        set
        {
            indentSize = value;
            FireChanged();
        }
    }

    public override float? SpacingBefore
    {
        get => spacingBefore;
        set
        {
            spacingBefore = value;
            FireChanged();
        }
    }

    public override float? SpacingAfter
    {
        get => spacingAfter;
        set
        {
            spacingAfter = value;
            FireChanged();
        }
    }

    [CLSCompliant(false)]
    public override Zaldaren.Model.ITextStyleRef? TextStyle
    {
        // The getter always returns null and the setter discards the value, so no text style can
        // be attached.
        get => null;
        set { }
    }

    public override bool IsStyleApplied
    {
        // Always false, because TextStyle is always null; writes are ignored.
        get => TextStyle != null;
        set { }
    }

    /// <summary>
    /// Setting either factory raises no Changed event, unlike the formatting properties.
    /// </summary>
    public override Zaldaren.Model.Text.TextStyles.ITextStyleFactory? TextStyleFactory { get; set; }

    public override Zaldaren.Model.Text.TextStyles.IThemeTextStyleFactory? ThemeTextStyleFactory { get; set; }

    /// <summary>
    /// Returns this instance itself, so callers reading explicit properties see every value held
    /// here.
    /// </summary>
    public override IBlockStyle? ExplicitProperties => this;

    /// <summary>
    /// This class holds no resources, so both hooks do nothing when the base Dispose calls them.
    /// </summary>
    protected override void DisposeManagedResources() { }

    protected override void DisposeUnmanagedResources() { }
}
