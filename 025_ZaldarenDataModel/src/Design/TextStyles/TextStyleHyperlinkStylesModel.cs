/*
 * Groups the hover, active and visited hyperlink styles under "hStyle". Each is a required child
 * reached through GetElement, and the model can report whether any of them has been modified.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("hStyle")]
    [ChildElementInfo(typeof(HoverTextStyleHyperlinkStyleModel))]
    [ChildElementInfo(typeof(ActiveTextStyleHyperlinkStyleModel))]
    [ChildElementInfo(typeof(VisitedTextStyleHyperlinkStyleModel))]
    public sealed class TextStyleHyperlinkStylesModel : ModelCompositeElement
    {
        public HoverTextStyleHyperlinkStyleModel HoverStyle
        {
            get => GetElement<HoverTextStyleHyperlinkStyleModel>();
            set => SetElement(value);
        }

        public ActiveTextStyleHyperlinkStyleModel ActiveStyle
        {
            get => GetElement<ActiveTextStyleHyperlinkStyleModel>();
            set => SetElement(value);
        }

        public VisitedTextStyleHyperlinkStyleModel VisitedStyle
        {
            get => GetElement<VisitedTextStyleHyperlinkStyleModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// True when at least one state's flag is true. Evaluation short-circuits, so a modified
        /// hover style means the active and visited flags are never read.
        /// </summary>
        internal bool IsModified => (bool)HoverStyle.IsModified ||
                (bool)ActiveStyle.IsModified ||
                (bool)VisitedStyle.IsModified;

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleHyperlinkStylesModel>(deep);
        }
    }
}
