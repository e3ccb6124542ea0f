/*
 * Holds the paragraph settings of a text style, with BaseSpanStyle for its character settings;
 * each setting is nullable.
 */
using System.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Model.Text.TextStyles;

public interface ITextStyleBlockStyle : IXElementCreator
{
    ITextStyleSpanStyle BaseSpanStyle { get; }
    FlowDirection? FlowDirection { get; set; }
    float? LeadingMargin { get; set; }
    float? TrailingMargin { get; set; }
    float? FirstLineMargin { get; set; }
    TextAlign? Justification { get; set; }
    /// <summary>
    /// DefaultTabStop and CustomTabStops are read-only here, unlike the other settings, so tabs
    /// can't be changed through this interface.
    /// </summary>
    float? DefaultTabStop { get; }
    IEnumerable<float> CustomTabStops { get; }
    int? ItemNumber { get; set; }
    int? IndentLevel { get; set; }
    LineSpacingRule? LineSpacingRule { get; set; }
    float? LineSpacing { get; set; }
    float? IndentSize { get; set; }
    float? SpacingBefore { get; set; }
    float? SpacingAfter { get; set; }
    bool IsEmpty { get; }
}
