/*
 * Paragraph-level formatting for a text style: a required base span style, an optional custom tab
 * stop list, and scalar settings for margins, justification, spacing, default tab width, item
 * number and indent level. Every scalar starts as a null value, so an unset setting stays distinct
 * from an explicit zero.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [ChildElementInfo(typeof(TextStyleSpanStyleModel))]
    [ChildElementInfo(typeof(CustomTabStopsModel))]
    [Schema("bStyle")]
    public sealed class TextStyleBlockStyleModel : ModelCompositeElement
    {
        /// <summary>
        /// Required child read with GetElement, holding the span-level formatting of this block
        /// style.
        /// </summary>
        public TextStyleSpanStyleModel BaseSpanStyle
        {
            get => GetElement<TextStyleSpanStyleModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Marked not required and read with FindElement rather than GetElement, unlike
        /// BaseSpanStyle, because the tab stop list may be absent.
        /// </summary>
        [NotRequired]
        [ExplicitCopy]
        public CustomTabStopsModel CustomTabStops
        {
            get => FindElement<CustomTabStopsModel>();
            set => SetElement(value);
        }


        /// <summary>
        /// The cast selects the nullable conversion, so no enum member is chosen by default, and
        /// the same applies to every scalar below.
        /// </summary>
        [Schema("flowDir")]
        public EnumValue<FlowDirection> FlowDirection { get; set; } = (FlowDirection?)null;

        [Schema("lMarg")]
        public SingleValue LeadingMargin { get; set; } = (float?)null;

        [Schema("tMarg")]
        public SingleValue TrailingMargin { get; set; } = (float?)null;

        [Schema("flMarg")]
        public SingleValue FirstLineMargin { get; set; } = (float?)null;

        [Schema("just")]
        public EnumValue<TextAlign> Justification { get; set; } = (TextAlign?)null;

        [Schema("defTab")]
        public SingleValue DefaultTabStop { get; set; } = (float?)null;

        [Schema("itemN")]
        public Int32Value ItemNumber { get; set; } = (int?)null;

        [Schema("indentLev")]
        public Int32Value IndentLevel { get; set; } = (int?)null;

        [Schema("lsRule")]
        public EnumValue<LineSpacingRule> LineSpacingRule { get; set; } = (LineSpacingRule?)null;

        [Schema("lineSp")]
        public SingleValue LineSpacing { get; set; } = (float?)null;

        [Schema("indentSz")]
        public SingleValue IndentSize { get; set; } = (float?)null;

        [Schema("spacBef")]
        public SingleValue SpacingBefore { get; set; } = (float?)null;

        [Schema("spacAft")]
        public SingleValue SpacingAfter { get; set; } = (float?)null;

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleBlockStyleModel>(deep);
        }
    }
}
