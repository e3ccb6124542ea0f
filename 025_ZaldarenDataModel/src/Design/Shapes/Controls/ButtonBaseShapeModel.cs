/*
 * Adds button state to control shapes: a checked flag starting false, a points value starting at
 * 10, and shuffle and check switches.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls
{
    public abstract class ButtonBaseShapeModel : ControlShapeModel
    {
        [SchemaAttribute("checked")]
        public SimpleTypes.BooleanValue IsChecked { get; set; } = false;

        [SchemaAttribute("pts")]
        public SimpleTypes.Int32Value Points { get; set; } = 10;

        [SchemaAttribute("shuffle")]
        public SimpleTypes.BooleanValue IncludeInShuffle { get; set; } = false;

        [SchemaAttribute("canCheck")]
        public SimpleTypes.BooleanValue CanCheck { get; set; } = true;
    }
}
