using System;
using System.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text {
    public interface IBlockStyle : IEquatable<IBlockStyle> {
        /// <summary>
        /// Gets base SpanStyle instance set on this block style.
        /// </summary>
        ISpanStyle BaseSpanStyle { get; }
        /// <summary>
        /// Gets the flow direction. The ordering of alignment, left/right
        /// indentation and tabs is dependent on the flow direction.
        /// </summary>
        FlowDirection? FlowDirection { get; }

        /// <summary>
        /// Gets leading margin, in points. Applies to first, left-to-right
        /// line in paragraph, even for right-to-left flow.
        /// </summary>
        float? LeadingMargin { get; }

        /// <summary>
        /// Gets trailing margin, in points. Applies to the last line in
        /// paragraph, even for right-to-left flow.
        /// </summary>
        float? TrailingMargin { get; }

        /// <summary>
        /// Gets first line offset (±) from leading margin.
        /// <p/>Ignored if List style is not <see cref="ListType.None"/>, indent is used instead.
        /// </summary>
        float? FirstLineMargin { get; }
        /// <summary>
        /// Alignment of the paragraph lines; like the other nullable members, null means not set on
        /// this style.
        /// </summary>
        TextAlign? Justification { get; }

        /// <summary>
        /// The default spacing between tab stops, used where no custom stop applies.
        /// </summary>
        float? DefaultTabStop { get; }

        /// <summary>
        /// Gets a positive tab stop locations, in points.
        /// </summary>
        IEnumerable<float> CustomTabStops { get; }

        /// <summary>
        /// The list formatting for the paragraph; ItemNumber is this paragraph's number within its
        /// list.
        /// </summary>
        IListStyle ListStyle { get; }
        int? ItemNumber { get; }
        /// <summary>
        /// This does not include list numbering or bullets, which are handled with list style.
        /// </summary>
        int? IndentLevel { get; }

        /// <summary>
        /// Gets the rule used to compute the line spacing.
        /// </summary>
        /// <remarks>
        /// The Word user interface provides two kinds
        /// of controls for line spacing. The classic controls refer to
        /// LineSpacingRule values, while the newer controls refer to a multiple
        /// of the single-spaced leading.
        /// </remarks>
        LineSpacingRule? LineSpacingRule { get; }

        /// <summary>
        /// Gets amount of leading around each line.
        /// </summary>
        /// <remarks>
        /// Honored only when LineSpacingRule equals:
        /// <see cref="LineSpacingRule.MultipleLines"/>,
        /// <see cref="LineSpacingRule.LeadingAtLeast"/>,
        /// <see cref="LineSpacingRule.LeadingExactly"/> (deprecated),
        /// <see cref="LineSpacingRule.LeadingPercentAtLeast"/>, or
        /// <see cref="LineSpacingRule.LeadingPercentExactly"/>.
        /// </remarks>
        float? LineSpacing { get; }

        // Each format can have an indent level.
        float? IndentSize { get; }

        /// <summary>
        /// Gets spacing before paragraph, in points.
        /// </summary>
        float? SpacingBefore { get; }

        /// <summary>
        /// Gets spacing after paragraph, in points.
        /// </summary>
        float? SpacingAfter { get; }

        /// <summary>
        /// A reference to a named text style; its resolution goes through TextStyleFactory or
        /// ThemeTextStyleFactory.
        /// </summary>
        ITextStyleRef TextStyle { get; }

        /// <summary>
        /// Gets a value indicating whether this block style has been set
        /// relative to a parent block style (which will have its own IsApplied value)
        /// or relative to Document.Theme.Style (which always has IsApplied = false).
        /// Theme style parent is used where there is no parent.
        /// </summary>
        bool IsStyleApplied { get; }

        /// <summary>
        /// These factories are settable so that a style can be bound to the factories of its
        /// document after it is created.
        /// </summary>
        ITextStyleFactory TextStyleFactory { get; set; }
        IThemeTextStyleFactory ThemeTextStyleFactory { get; set; }

        /// <summary>
        /// Gets a block style that contains only the style properties that
        /// have been set explicitly on this block style (as opposed to inherited from a parent block style).
        /// </summary>
        IBlockStyle ExplicitProperties { get; }
    }
}
