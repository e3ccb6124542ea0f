/*
 * Drawing shape named "diaStripe", carrying no data of its own and cloning itself as
 * DiagonalStripeShapeModel.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("diaStripe")]
    public sealed class DiagonalStripeShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<DiagonalStripeShapeModel>(deep);
        }
    }
}
