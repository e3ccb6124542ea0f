namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall1BorderBar".
    /// </summary>
    [SchemaAttribute("lnCall1BorderBar")]
    public class LineCallout1BorderAndAccentBarShapeModel : LineCallout1ShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout1BorderAndAccentBarShapeModel>(deep);
        }
    }
}
