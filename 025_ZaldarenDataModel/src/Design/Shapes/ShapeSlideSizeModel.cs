/*
 * Records the slide size a shape was designed for, defaulting to 720 by 540, with an implicit
 * conversion from System.Drawing.Size.
 */
using System.Drawing;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("sldSz")]
    public sealed class ShapeSlideSizeModel : SizeModel
    {
        public ShapeSlideSizeModel() : base(720, 540)
        { }

        public static implicit operator ShapeSlideSizeModel(Size value)
        {
            // The width and height are copied as given. For example, Size(1024, 768) becomes a
            // 1024 by 768 slide size.
            return new ShapeSlideSizeModel {Width = (Int32Value)value.Width, Height = (Int32Value)value.Height};
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeSlideSizeModel>(deep);
        }
    }
}
