/*
 * Reuses the picture fill model under the "picFormat" tag, with a clone override that keeps this
 * concrete type.
 */
using Zaldaren.DataModel.Design.Appearance.PictureFill;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("picFormat")]
    public sealed class PictureFormatModel : PictureFillModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PictureFormatModel>(deep);
        }
    }
}
