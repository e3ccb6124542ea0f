namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall3".
    /// </summary>
    [SchemaAttribute("lnCall3")]
    public class LineCallout3ShapeModel : LineCalloutBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout3ShapeModel>(deep);
        }
    }
}
