namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall2Bar".
    /// </summary>
    [SchemaAttribute("lnCall2Bar")]
    public sealed class LineCallout2AccentBarShapeModel : LineCallout2BorderAndAccentBarShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout2AccentBarShapeModel>(deep);
        }
    }
}
