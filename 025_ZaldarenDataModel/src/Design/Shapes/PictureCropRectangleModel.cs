using System.Drawing;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("rect")]
    public sealed class PictureCropRectangleModel : RectangleFModel
    {
        public PictureCropRectangleModel()
        {
        }

        public PictureCropRectangleModel(RectangleF value) : base(value)
        {
        }

        public bool IsEmpty => Value.IsEmpty;

        public static explicit operator PictureCropRectangleModel(RectangleF value) => new PictureCropRectangleModel(value);

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PictureCropRectangleModel>(deep);
        }
    }
}
