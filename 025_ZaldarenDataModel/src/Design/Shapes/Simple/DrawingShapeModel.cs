/*
 * Abstract base for drawn text shapes: it adds an optional default horizontal alignment override
 * and makes each subclass implement cloning again.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple
{
    public abstract class DrawingShapeModel : TextBoxShapeModel
    {
        protected DrawingShapeModel()
            : base()
        {
            this.DefaultHorizontalAlignOverride = null;
        }

        protected abstract override ModelElement CloneModel(bool deep);

        [SchemaAttribute("defHorzOvr")]
        [NotRequired]
        public SimpleTypes.EnumValue<Enums.HorizontalAlign> DefaultHorizontalAlignOverride { get; set; }
    }
}
