/*
 * Holds a placeholder's default text formatting under the "defaults" tag: font size, style,
 * capitalization, alignment, direction, shadow, zoom, line spacing, margins and paragraph spacing
 * as attributes, plus a foreground color child. When the model is written, AddManifestFeatureNames
 * reports a paragraph-formatting feature only if one of the six nullable spacing or margin values
 * holds a value.
 */
using System.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(PlaceholderDefaultsForeColorModel))]
    [SchemaAttribute("defaults")]
    public sealed class PlaceholderDefaultsModel : ModelCompositeElement
    {
        [SchemaAttribute("sz")]
        public SingleValue FontSize { get; set; } = 0;

        /// <summary>
        /// The default combines all four style flags, Bold, Italic, Underline and Strikeout, rather
        /// than leaving the style plain.
        /// </summary>
        [SchemaAttribute("style")]
        public EnumValue<FontStyle> FontStyle { get; set; } = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Strikeout;

        [SchemaAttribute("capType")]
        public EnumValue<CapitalizationType> CapitalizationType { get; set; } = Enums.CapitalizationType.NotSet;

        [SchemaAttribute("horzAlign")]
        public EnumValue<HorizontalAlign> HorizontalAlign { get; set; } = Enums.HorizontalAlign.NotSet;

        [SchemaAttribute("vertAlign")]
        public EnumValue<VerticalAlign> VerticalAlign { get; set; } = Enums.VerticalAlign.NotSet;

        [SchemaAttribute("textDir")]
        public EnumValue<TextDirection> TextDirection { get; set; } = Enums.TextDirection.NotSet;

        /// <summary>
        /// Starts as Indeterminate rather than true or false.
        /// </summary>
        [SchemaAttribute("textShadow")]
        public EnumValue<BoolState> TextShadow { get; set; } = Enums.BoolState.Indeterminate;

        [SchemaAttribute("zoom")]
        public BooleanValue Zoom { get; set; } = false;

        /// <summary>
        /// This and the five values below start as wrappers around null, so HasValue is false until
        /// something is assigned. That keeps the manifest feature off for models left at their
        /// defaults.
        /// </summary>
        [SchemaAttribute("lineSpacing")]
        public SingleValue LineSpacing { get; set; } = new SingleValue(default(float?));

        [SchemaAttribute("lineSpacingRule")]
        public EnumValue<LineSpacingRule> LineSpacingRule { get; set; } = new EnumValue<LineSpacingRule>(default(LineSpacingRule?));

        [SchemaAttribute("firstLineMargin")]
        public SingleValue FirstLineMargin { get; set; } = new SingleValue(default(float?));

        [SchemaAttribute("leadingMargin")]
        public SingleValue LeadingMargin { get; set; } = new SingleValue(default(float?));

        [SchemaAttribute("spacingBefore")]
        public SingleValue SpacingBefore { get; set; } = new SingleValue(default(float?));

        [SchemaAttribute("spacingAfter")]
        public SingleValue SpacingAfter { get; set; } = new SingleValue(default(float?));

        /// <summary>
        /// FontName and TextStyleKey have no initializer and are marked NotRequired, so both may
        /// stay null.
        /// </summary>
        [SchemaAttribute("font")]
        [NotRequired]
        public StringValue FontName { get; set; }

        [SchemaAttribute("textStyleKey")]
        [NotRequired]
        public StringValue TextStyleKey { get; set; }

        public PlaceholderDefaultsForeColorModel ForeColor { get { return GetElement<PlaceholderDefaultsForeColorModel>(); } set { SetElement(value); } }

        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            // Each "?.HasValue ?? false" check treats a property set to null the same as one
            // holding no value. For example, assigning only SpacingAfter = 6 is still enough to
            // add the feature.
            if ((LineSpacing?.HasValue ?? false) || (LineSpacingRule?.HasValue ?? false) || (FirstLineMargin?.HasValue ?? false) || (LeadingMargin?.HasValue ?? false) || (SpacingBefore?.HasValue ?? false) || (SpacingAfter?.HasValue ?? false))
            {
                modelWriterParticipant.AddManifestFeature("PlaceholderParagraphFormatting");
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PlaceholderDefaultsModel>(deep);
        }
    }
}
