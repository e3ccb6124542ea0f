namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall2".
    /// </summary>
    [SchemaAttribute("lnCall2")]
    public class LineCallout2ShapeModel : LineCalloutBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout2ShapeModel>(deep);
        }
    }
}
