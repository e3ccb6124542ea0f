/*
 * XML-serializable set of block formatting values, most of them nullable and held directly, so
 * ExplicitProperties is the object itself. The values are written as attributes, with the text
 * style written as its StyleKey. The base span style and the list style follow as optional child
 * elements, in that order. ReadXml also accepts older attribute names as fallbacks. WriteXml
 * leaves out values that add nothing, such as an empty base span style or the Legacy style key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Text.RichText;

namespace Zaldaren.Text.Xml
{
    [Serializable]
    public sealed class BlockStyle : BlockStyleBase, IXmlSerializable
    {
        /// <summary>
        /// Attribute name that carries TextStyle.UniqueKey in XML.
        /// </summary>
        public const string StyleKeyAttributeName = "StyleKey";

        /// <summary>
        /// ReadXml assigns this public field directly, bypassing the property setter, which stores
        /// a new SpanStyle.
        /// </summary>
        public SpanStyle baseSpanStyle;
        /// <summary>
        /// Held as an array snapshot, so later changes to the source sequence do not show here.
        /// </summary>
        private float[] customTabStops;

        private ListStyle listStyle;

        /// <summary>
        /// Starts with a SpanStyle built from SpanStyles.None, so BaseSpanStyle is set before any
        /// reading.
        /// </summary>
        public BlockStyle()
        {
            BaseSpanStyle = SpanStyles.None;
        }

        /// <summary>
        /// Copies the source values one by one. ItemNumber, IsStyleApplied and the two factory
        /// properties are not copied.
        /// </summary>
        public BlockStyle(IBlockStyle that)
        {
            BaseSpanStyle = that.BaseSpanStyle;
            TextStyle = that.TextStyle;
            FlowDirection = that.FlowDirection;
            LeadingMargin = that.LeadingMargin;
            TrailingMargin = that.TrailingMargin;
            FirstLineMargin = that.FirstLineMargin;
            Justification = that.Justification;
            DefaultTabStop = that.DefaultTabStop;
            CustomTabStops = that.CustomTabStops;
            ListStyle = that.ListStyle;
            IndentLevel = that.IndentLevel;
            LineSpacingRule = that.LineSpacingRule;
            LineSpacing = that.LineSpacing;
            IndentSize = that.IndentSize;
            SpacingBefore = that.SpacingBefore;
            SpacingAfter = that.SpacingAfter;
        }

        #region Public Properties

        public override ISpanStyle BaseSpanStyle
        {
            get => baseSpanStyle;
            // Each assignment stores a new SpanStyle built from the value, so the field always
            // holds a SpanStyle that WriteXml can write.
            set => baseSpanStyle = new SpanStyle(value);
        }

        public override FlowDirection? FlowDirection { get; set; }

        public override float? LeadingMargin { get; set; }

        public override float? TrailingMargin { get; set; }

        public override float? FirstLineMargin { get; set; }

        public override TextAlign? Justification { get; set; }

        public override float? DefaultTabStop { get; set; }

        public override IEnumerable<float> CustomTabStops
        {
            get => customTabStops;
            // Null stays null; any other sequence is enumerated once into an array.
            set => customTabStops = value?.ToArray();
        }

        public override IListStyle ListStyle
        {
            get => listStyle;
            // Goes through ListStyle.Wrap, so the field always holds the ListStyle type used for
            // XML.
            set => listStyle = Zaldaren.Text.Xml.ListStyle.Wrap(value);
        }

        public override int? ItemNumber { get; set; }

        public override int? IndentLevel { get; set; }

        public override LineSpacingRule? LineSpacingRule { get; set; }

        public override float? LineSpacing { get; set; }

        public override float? IndentSize { get; set; }

        public override float? SpacingBefore { get; set; }

        public override float? SpacingAfter { get; set; }

        public override ITextStyleRef TextStyle { get; set; }

        public override bool IsStyleApplied { get; set; }

        public override Zaldaren.Model.Text.TextStyles.ITextStyleFactory TextStyleFactory { get; set; }

        public override Zaldaren.Model.Text.TextStyles.IThemeTextStyleFactory ThemeTextStyleFactory { get; set; }

        /// <summary>
        /// Returning this makes every property set here count as explicit. Block(IBlock) copies
        /// styles through this property.
        /// </summary>
        public override IBlockStyle ExplicitProperties => this;
        #endregion

        #region XmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Attributes are read first, while the reader is still on the start tag. Each property
        /// gets whatever the attribute helper returns for its name.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            FlowDirection = reader.GetAttributeAsEnum<FlowDirection>(nameof(FlowDirection));
            LeadingMargin = reader.GetAttributeAsFloat(nameof(LeadingMargin));
            TrailingMargin = RtfConverter.GetTrailingMarginValue(reader.GetAttributeAsFloat(nameof(TrailingMargin)));
            // Falls back to an integer FirstLineIndent attribute when FirstLineMargin yields null.
            FirstLineMargin = reader.GetAttributeAsFloat(nameof(FirstLineMargin)) ?? reader.GetAttributeAsInt("FirstLineIndent");
            Justification = reader.GetAttributeAsEnum<TextAlign>(nameof(Justification));
            DefaultTabStop = reader.GetAttributeAsFloat(nameof(DefaultTabStop));
            CustomTabStops = reader.GetAttributeAsFloats(nameof(CustomTabStops));
            IndentLevel = reader.GetAttributeAsInt(nameof(IndentLevel));
            // WriteXml writes IndentLevel under the ListLevel name, so that name is the fallback
            // here when IndentLevel yields null.
            if (IndentLevel == null)
            {
                IndentLevel = reader.GetAttributeAsInt("ListLevel");
            }
            LineSpacingRule = reader.GetAttributeAsEnum<LineSpacingRule>(nameof(LineSpacingRule));
            LineSpacing = reader.GetAttributeAsFloat(nameof(LineSpacing));
            IndentSize = reader.GetAttributeAsFloat(nameof(IndentSize));
            SpacingBefore = reader.GetAttributeAsFloat(nameof(SpacingBefore));
            SpacingAfter = reader.GetAttributeAsFloat(nameof(SpacingAfter));
            var styleKey = reader.GetAttributeAsString(StyleKeyAttributeName);
            // Without a StyleKey attribute, TextStyle is null.
            TextStyle = styleKey == null ? null : new TextStyleRef(styleKey);
            // An empty element has no child styles, so baseSpanStyle and listStyle keep their
            // earlier values.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.Read();
            // Children are expected in the order BaseSpanStyle then ListStyle, the same order
            // WriteXml uses. A ListStyle placed first would be skipped by these checks and left
            // for ReadEndElement.
            if (reader.IsStartElement(nameof(BaseSpanStyle)))
            {
                baseSpanStyle = new SpanStyle();
                baseSpanStyle.ReadXml(reader);
            }
            if (reader.IsStartElement(nameof(ListStyle)))
            {
                listStyle = new ListStyle();
                listStyle.ReadXml(reader);
            }
            // Consumes the element's end tag.
            reader.ReadEndElement();
        }

        /// <summary>
        /// XmlWriter needs attributes before any child element, so the child styles are written
        /// last. ItemNumber, IsStyleApplied and the factories are not written.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttribute(nameof(FlowDirection), FlowDirection);
            writer.WriteAttribute(nameof(LeadingMargin), LeadingMargin);
            writer.WriteAttribute(nameof(TrailingMargin), TrailingMargin);
            writer.WriteAttribute(nameof(FirstLineMargin), FirstLineMargin);
            writer.WriteAttribute(nameof(Justification), Justification);
            writer.WriteAttribute(nameof(DefaultTabStop), DefaultTabStop);
            writer.WriteAttribute(nameof(CustomTabStops), customTabStops);
            // Written under the name ListLevel rather than IndentLevel; ReadXml accepts both
            // names.
            writer.WriteAttribute("ListLevel", IndentLevel);
            writer.WriteAttribute(nameof(LineSpacingRule), LineSpacingRule);
            writer.WriteAttribute(nameof(LineSpacing), LineSpacing);
            writer.WriteAttribute(nameof(IndentSize), IndentSize);
            writer.WriteAttribute(nameof(SpacingBefore), SpacingBefore);
            writer.WriteAttribute(nameof(SpacingAfter), SpacingAfter);

            // Write style key not any text runs
            if (TextStyle != null && (TextStyle.UniqueKey != "Legacy"))
            {
                writer.WriteAttribute(StyleKeyAttributeName, TextStyle.UniqueKey);
            }

            // A base span style equal to BaseNone or None is omitted. When reading, the missing
            // element leaves the value set by the constructor.
            if (baseSpanStyle != null && !Equals(baseSpanStyle, SpanStyles.BaseNone) && !Equals(baseSpanStyle, SpanStyles.None))
            {
                writer.WriteStartElement(nameof(BaseSpanStyle));
                baseSpanStyle.WriteXml(writer);
                writer.WriteEndElement();
            }
            if (listStyle != null)
            {
                writer.WriteStartElement(nameof(ListStyle));
                listStyle.WriteXml(writer);
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
