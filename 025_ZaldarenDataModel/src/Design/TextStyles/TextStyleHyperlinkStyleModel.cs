/*
 * Shared base for the hover, active and visited hyperlink styles. Each holds required foreground
 * and decoration color children, plus the decoration kind, the style type and a modified flag. The
 * defaults are no decoration, the hover type and not modified. The subclasses differ only in their
 * schema name.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [ChildElementInfo(typeof(TextStyleHyperlinkStyleForeColorModel))]
    [ChildElementInfo(typeof(TextStyleHyperlinkStyleDecorationColorModel))]
    public abstract class TextStyleHyperlinkStyleModel : ModelCompositeElement
    {
        public TextStyleHyperlinkStyleForeColorModel ForeColor
        {
            get => GetElement<TextStyleHyperlinkStyleForeColorModel>();
            set => SetElement(value);
        }

        public TextStyleHyperlinkStyleDecorationColorModel DecorationColor
        {
            get => GetElement<TextStyleHyperlinkStyleDecorationColorModel>();
            set => SetElement(value);
        }
        [Schema("dec")]
        public EnumValue<TextStyleHyperlinkDecoration> Decoration { get; set; } = TextStyleHyperlinkDecoration.None;

        [Schema("typ")]
        public EnumValue<TextStyleHyperlinkStyleType> StyleType { get; set; } = TextStyleHyperlinkStyleType.Hover;

        /// <summary>
        /// TextStyleHyperlinkStylesModel.IsModified reads this flag and reports a change when any
        /// of its three states has it set.
        /// </summary>
        [Schema("mod")]
        public BooleanValue IsModified { get; set; } = false;
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleHyperlinkStylesModel>(deep);
        }
    }
}
