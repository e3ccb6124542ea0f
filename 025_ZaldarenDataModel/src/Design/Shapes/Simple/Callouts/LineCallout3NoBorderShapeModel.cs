namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall3NoBorder".
    /// </summary>
    [SchemaAttribute("lnCall3NoBorder")]
    public sealed class LineCallout3NoBorderShapeModel : LineCallout3ShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout3NoBorderShapeModel>(deep);
        }
    }
}
