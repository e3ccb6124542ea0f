namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Callout shape, written as "lnCall3Bar".
    /// </summary>
    [SchemaAttribute("lnCall3Bar")]
    public sealed class LineCallout3AccentBarShapeModel : LineCallout3BorderAndAccentBarShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LineCallout3AccentBarShapeModel>(deep);
        }
    }
}
