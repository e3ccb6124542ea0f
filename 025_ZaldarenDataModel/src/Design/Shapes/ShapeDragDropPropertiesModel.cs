/*
 * Leaf element tagged "ddProps" that holds drag-and-drop settings: snapping, snap location and
 * offsets, margin, return and alignment, each with a default.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("ddProps")]
    public sealed class ShapeDragDropPropertiesModel : ModelLeafElement
    {
        [SchemaAttribute("snap")]
        public BooleanValue Snap { get; set; } = true;

        /// <summary>
        /// Snapping starts on and centered, with zero offsets, no return and top alignment.
        /// </summary>
        [SchemaAttribute("snapLoc")]
        public EnumValue<DragDropSnapLocation> SnapLocation { get; set; } = DragDropSnapLocation.SnapToCenter;

        [SchemaAttribute("snapX")]
        public Int32Value SnapX { get; set; } = 0;

        [SchemaAttribute("snapY")]
        public Int32Value SnapY { get; set; } = 0;

        /// <summary>
        /// Margin defaults to -1, unlike the zero defaults of SnapX and SnapY.
        /// </summary>
        [SchemaAttribute("margin")]
        public Int32Value Margin { get; set; } = -1;

        [SchemaAttribute("retn")]
        public BooleanValue DragReturn { get; set; } = false;

        [SchemaAttribute("align")]
        public EnumValue<DragDropAlign> Align { get; set; } = DragDropAlign.Top;

        public ShapeDragDropPropertiesModel()
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeDragDropPropertiesModel>(deep);
        }
    }
}
