namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall3BorderBar".
    /// </summary>
    [SchemaAttribute("lnCall3BorderBar")]
    public class LineCallout3BorderAndAccentBarShapeModel : LineCallout3ShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout3BorderAndAccentBarShapeModel>(deep);
        }
    }
}
