namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall1NoBorder".
    /// </summary>
    [SchemaAttribute("lnCall1NoBorder")]
    public sealed class LineCallout1NoBorderShapeModel : LineCallout1ShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout1NoBorderShapeModel>(deep);
        }
    }
}
