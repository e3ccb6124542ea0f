namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall2BorderBar".
    /// </summary>
    [SchemaAttribute("lnCall2BorderBar")]
    public class LineCallout2BorderAndAccentBarShapeModel : LineCallout2ShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout2BorderAndAccentBarShapeModel>(deep);
        }
    }
}
