/*
 * Models a base span style, schema "baseSpStl": four optional theme color children and a set of
 * font and text attributes. Every attribute starts as null and every color child is looked up with
 * FindElement, so a fresh span style specifies nothing and callers must treat each value as
 * possibly unset.
 */
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [ChildElementInfo(typeof(TextStyleSpanStyleForeColorModel))]
    [ChildElementInfo(typeof(TextStyleSpanStyleBackgroundColorModel))]
    [ChildElementInfo(typeof(TextStyleSpanStyleUnderlineColorModel))]
    [ChildElementInfo(typeof(TextStyleSpanStyleLinkColorModel))]
    [Schema("baseSpStl")]
    public sealed class TextStyleSpanStyleModel : ModelCompositeElement
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleSpanStyleModel>(deep);
        }

        #endregion

        #region Elements

        /// <summary>
        /// All four color getters use FindElement and return null when that color child is absent;
        /// NotRequired and ExplicitCopy apply alike to each of them.
        /// </summary>
        [NotRequired]
        [ExplicitCopy]
        public TextStyleSpanStyleForeColorModel ForeColor
        {
            get => FindElement<TextStyleSpanStyleForeColorModel>();
            set => SetElement(value);
        }

        [NotRequired]
        [ExplicitCopy]
        public TextStyleSpanStyleBackgroundColorModel BackgroundColor
        {
            get => FindElement<TextStyleSpanStyleBackgroundColorModel>();
            set => SetElement(value);
        }

        [NotRequired]
        [ExplicitCopy]
        public TextStyleSpanStyleUnderlineColorModel UnderlineColor
        {
            get => FindElement<TextStyleSpanStyleUnderlineColorModel>();
            set => SetElement(value);
        }

        [NotRequired]
        [ExplicitCopy]
        public TextStyleSpanStyleLinkColorModel LinkColor
        {
            get => FindElement<TextStyleSpanStyleLinkColorModel>();
            set => SetElement(value);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casting null to string or a nullable type makes the assignment go through the value
        /// type's conversion, so the property holds a wrapper with no value instead of being a null
        /// reference.
        /// </summary>
        [Schema("fFam")]
        public StringValue FontFamily { get; set; } = (string)null;

        /// <summary>
        /// Font size and Spacing below are floats with no value by default, not 0.
        /// </summary>
        [Schema("fSize")]
        public SingleValue FontSize { get; set; } = (float?)null;

        /// <summary>
        /// The four font flags are tri-state: true, false, or null for unset.
        /// </summary>
        [Schema("bold")]
        public BooleanValue FontIsBold { get; set; } = (bool?)null;

        [Schema("italic")]
        public BooleanValue FontIsItalic { get; set; } = (bool?)null;

        [Schema("uLine")]
        public BooleanValue FontIsUnderline { get; set; } = (bool?)null;

        [Schema("stkOut")]
        public BooleanValue FontIsStrikeout { get; set; } = (bool?)null;

        [Schema("ulineStyle")]
        public EnumValue<TextUnderlineStyle> UnderlineStyle { get; set; } = (TextUnderlineStyle?)null;

        [Schema("shadw")]
        public EnumValue<TextStyleShadowStyle> ShadowStyle { get; set; } = (TextStyleShadowStyle?)null;

        [Schema("elev")]
        public EnumValue<Elevation> Elevation { get; set; } = (Elevation?)null;

        [Schema("spc")]
        public SingleValue Spacing { get; set; } = (float?)null;

        [Schema("ignrKrn")]
        public BooleanValue IgnoreKerning { get; set; } = (bool?)null;

        [Schema("dispCase")]
        public EnumValue<TextCase> DisplayCase { get; set; } = (TextCase?)null;
        #endregion
    }
}
