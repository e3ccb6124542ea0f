/*
 * Composite element tagged "srgbClr" holding one RgbColorValue under "val", initialised from
 * System.Drawing.Color.Empty; CloneModel passes its own type to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{
    using Zaldaren.DataModel.SimpleTypes;

    [Schema("srgbClr")]
    public sealed class SrgbColorModel : ModelCompositeElement
    {
        [Schema("val")]
        public RgbColorValue Color { get; set; } = System.Drawing.Color.Empty;

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SrgbColorModel>(deep);
        }
    }
}
