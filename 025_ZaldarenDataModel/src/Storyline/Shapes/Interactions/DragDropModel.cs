/*
 * Holds drag-and-drop settings as schema-named values with defaults, plus a reveal-order child
 * element. DragDropPropertiesModel keeps its flags and enums as plain properties. It reaches its
 * reveal order through GetElement and SetElement instead of a backing field. That order is a
 * composite element whose children are leaf elements, each wrapping one GUID, stored under the
 * schema names order and g.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [ChildElementInfo(typeof(DragDropRevealOrderModel))]
    [Schema("dragDrop")]
    public sealed class DragDropPropertiesModel : ModelCompositeElement
    {
        [Schema("snapTarget")]
        public BooleanValue SnapToTargets { get; set; } = true;

        [Schema("returnStart")]
        public BooleanValue ReturnToStartPoint { get; set; } = false;

        [Schema("revealDrag")]
        public BooleanValue RevealDragOneAtATime { get; set; } = false;

        /// <summary>
        /// Stored as a child element rather than a property value, so the getter looks the child up
        /// by type on every read and the setter goes through the base class.
        /// </summary>
        public DragDropRevealOrderModel RevealOrder
        {
            get => GetElement<DragDropRevealOrderModel>();
            set => SetElement(value);
        }

        [Schema("snapLoc")]
        public EnumValue<DragDropSnapLocation> SnapLocation { get; set; } = DragDropSnapLocation.StackRandom;

        [Schema("onlyOne")]
        public BooleanValue AllowOnlyOneDropItem { get; set; } = false;

        [Schema("delay")]
        public BooleanValue DelayFeedback { get; set; } = true;

        [Schema("returnMode")]
        public EnumValue<DragDropReturnMode> ReturnMode { get; set; } = DragDropReturnMode.OutsideDropTarget;

        protected override ModelElement CloneModel(bool deep) => this.CloneModel<DragDropPropertiesModel>(deep);
    }

    /// <summary>
    /// Each item carries only a GUID and no index, so any sequence lives only in its position among
    /// the parent's children.
    /// </summary>
    [Schema("g")]
    public sealed class DragDropRevealOrderItemModel : ModelLeafValueElement<GuidValue>
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<DragDropRevealOrderItemModel>(deep);
    }

    [ChildElementInfo(typeof(DragDropRevealOrderItemModel))]
    [Schema("order")]
    public sealed class DragDropRevealOrderModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<DragDropRevealOrderModel>(deep);
    }
}
