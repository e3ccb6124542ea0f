namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall1Bar".
    /// </summary>
    [SchemaAttribute("lnCall1Bar")]
    public sealed class LineCallout1AccentBarShapeModel : LineCallout1BorderAndAccentBarShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout1AccentBarShapeModel>(deep);
        }
    }
}
