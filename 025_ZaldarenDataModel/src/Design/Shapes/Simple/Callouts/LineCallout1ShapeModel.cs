namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall1".
    /// </summary>
    [SchemaAttribute("lnCall1")]
    public class LineCallout1ShapeModel : LineCalloutBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout1ShapeModel>(deep);
        }
    }
}
