using System.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.SimpleModels
{
    /// <summary>
    /// A float point written as its x and y attributes, as a "pt" element (a point of a list) or
    /// under a subclass's name.
    /// </summary>
    [Schema("pt")]
    public class PointFModel : ModelLeafElement
    {
        public PointFModel()
        {
        }

        public PointFModel(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        public PointFModel(PointF value) : this(value.X, value.Y)
        {
        }

        [Schema("x")]
        public SingleValue X { get; set; } = 0;

        [Schema("y")]
        public SingleValue Y { get; set; } = 0;

        public PointF Value
        {
            get => new PointF(this.X, this.Y);
            set
            {
                this.X = value.X;
                this.Y = value.Y;
            }
        }

        /// <summary>
        /// A null model converts to the empty PointF.
        /// </summary>
        protected override ModelElement CloneModel(bool deep) => CloneModel<PointFModel>(deep);

        public static implicit operator PointF(PointFModel value) => value?.Value ?? PointF.Empty;
    }
}
