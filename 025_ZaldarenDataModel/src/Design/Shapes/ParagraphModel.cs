/*
 * Models one paragraph tagged "p" as a timed collection item. It holds a plain-text child and a
 * formatted-text child, plus start, end, hide and lock attributes.
 */
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Timeline;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(ParagraphTextModel))]
    [ChildElementInfo(typeof(ParagraphFormattedTextModel))]
    [SchemaAttribute("p")]
    public sealed class ParagraphModel : TimeCollectionItemModel
    {
        /// <summary>
        /// Gets and sets the child element of this type rather than a backing field, so the value
        /// lives in the element's child collection.
        /// </summary>
        public ParagraphTextModel Text { get { return GetElement<ParagraphTextModel>(); } set { SetElement(value); } }

        public ParagraphFormattedTextModel FormattedText { get { return GetElement<ParagraphFormattedTextModel>(); } set { SetElement(value); } }

        /// <summary>
        /// Start and End both default to 0, and the two flags below default to false.
        /// </summary>
        [SchemaAttribute("start")]
        public Int32Value Start { get; set; } = 0;

        [SchemaAttribute("end")]
        public Int32Value End { get; set; } = 0;

        [SchemaAttribute("hide")]
        public BooleanValue IsHidden { get; set; } = false;

        [SchemaAttribute("lock")]
        public BooleanValue IsLocked { get; set; } = false;

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ParagraphModel>(deep);
        }
    }
}
