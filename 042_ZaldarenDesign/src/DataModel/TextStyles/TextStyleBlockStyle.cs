/*
 * Wraps a TextStyleBlockStyleModel so that block formatting can be read and set through
 * ITextStyleBlockStyle. This formatting covers flow direction, margins, justification, tab stops,
 * numbering, indentation, line spacing and spacing. Each of these properties passes straight
 * through to the model, where null means unset. Character formatting sits in a separately wrapped
 * base span style, which is built on first access and kept pointed at the same owning TextStyle.
 * IsEmpty combines both layers, and Save and Restore capture and reapply the whole object through
 * its serialization data for the history system.
 */
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.TextStyles;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.DataModel.TextStyles
{
    [Serializable]
    internal sealed class TextStyleBlockStyle : ModelItem<TextStyleBlockStyleModel>, ITextStyleBlockStyle, IXElementCreator, IHistoryData
    {
        #region Fields

        private TextStyleSpanStyle baseSpanStyle;
        private TextStyle textStyle;

        #endregion

        #region Properties

        /// <summary>
        /// Built lazily over the model's own base span node. It receives whatever TextStyle is
        /// assigned at the moment of first access.
        /// </summary>
        public TextStyleSpanStyle BaseSpanStyle => baseSpanStyle ?? (baseSpanStyle = new TextStyleSpanStyle(Model.BaseSpanStyle, TextStyle));

        public FlowDirection? FlowDirection
        {
            get => Model.FlowDirection;
            set => Model.FlowDirection = value;
        }

        public float? LeadingMargin
        {
            get => Model.LeadingMargin;
            set => Model.LeadingMargin = value;
        }

        public float? TrailingMargin
        {
            get => Model.TrailingMargin;
            set => Model.TrailingMargin = value;
        }

        public float? FirstLineMargin
        {
            get => Model.FirstLineMargin;
            set => Model.FirstLineMargin = value;
        }

        public TextAlign? Justification
        {
            get => Model.Justification;
            set => Model.Justification = value;
        }

        public float? DefaultTabStop
        {
            get => Model.DefaultTabStop;
            set => Model.DefaultTabStop = value;
        }

        public IEnumerable<float> CustomTabStops
        {
            get => Model.CustomTabStops?.Value;
            internal set
            {
                // The sequence is copied into a list with ToList, so later changes to the caller's
                // enumerable are not seen. Null removes the model entry, but an empty sequence
                // still stores one, which makes IsEmpty report false.
                if (value != null)
                {
                    Model.CustomTabStops = new CustomTabStopsModel(value.ToList());
                }
                else
                {
                    Model.CustomTabStops = null;
                }
            }
        }

        public int? ItemNumber
        {
            get => Model.ItemNumber;
            set => Model.ItemNumber = value; 
        }

        public int? IndentLevel
        {
            get => Model.IndentLevel;
            set => Model.IndentLevel = value;
        }

        public LineSpacingRule? LineSpacingRule
        {
            get => Model.LineSpacingRule;
            set => Model.LineSpacingRule = value;
        }

        public float? LineSpacing
        {
            get => Model.LineSpacing;
            set => Model.LineSpacing = value;
        }

        public float? IndentSize
        {
            get => Model.IndentSize;
            set => Model.IndentSize = value;
        }

        public float? SpacingBefore
        {
            get => Model.SpacingBefore;
            set => Model.SpacingBefore = value;
        }

        public float? SpacingAfter
        {
            get => Model.SpacingAfter;
            set => Model.SpacingAfter = value;
        }

        /// <summary>
        /// True only when the span style is empty and every block property is null. A margin or
        /// spacing of zero counts as set, because only null is treated as absent.
        /// </summary>
        public bool IsEmpty => BaseSpanStyle.IsEmpty && FlowDirection == null && LeadingMargin == null && TrailingMargin == null &&
                               FirstLineMargin == null && Justification == null && DefaultTabStop == null && CustomTabStops == null &&
                               LineSpacingRule == null && LineSpacing == null && ItemNumber == null && IndentLevel == null && 
                               IndentSize == null && SpacingBefore == null && SpacingAfter == null;

        internal TextStyle TextStyle
        {
            get => textStyle;
            // The field is written before BaseSpanStyle is read. If the span style is built here
            // for the first time, it already sees the new TextStyle, and the explicit assignment
            // then covers a span style that already existed.
            set
            {
                textStyle = value;
                BaseSpanStyle.TextStyle = value;
            }
        }

        ITextStyleSpanStyle ITextStyleBlockStyle.BaseSpanStyle => BaseSpanStyle;

        #endregion

        #region Constructors

        /// <summary>
        /// Assigns the field rather than the property, so the span style is not built until it is
        /// first read; it then picks up this TextStyle.
        /// </summary>
        public TextStyleBlockStyle(TextStyle textStyle) : base(new TextStyleBlockStyleModel())
        {
            this.textStyle = textStyle;
        }

        /// <summary>
        /// Goes through the property, which builds the span style at once over the supplied model's
        /// span node and hands it the TextStyle.
        /// </summary>
        public TextStyleBlockStyle(TextStyleBlockStyleModel model, TextStyle textStyle) : base(model)
        {
            TextStyle = textStyle;
        }

        /// <summary>
        /// The TextStyle reference stays null here until the property is assigned.
        /// </summary>
        public TextStyleBlockStyle(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region Implementation of IHistoryData

        /// <summary>
        /// Restore feeds the saved SerializationInfo back through SetObjectData. It uses a context
        /// of type Other and carries the state as that context's additional object.
        /// </summary>
        public IHistoryState Save() => HistoryState.FromISerializable(this);

        public void Restore(IHistoryState state) => SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));

        #endregion
    }
}
