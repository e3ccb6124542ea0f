using System.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.SimpleModels
{
    /// <summary>
    /// A float rectangle written as its x, y, w and h attributes. Subclasses give the element its name.
    /// </summary>
    public abstract class RectangleFModel : ModelLeafElement
    {
        protected RectangleFModel()
        {
        }

        protected RectangleFModel(float x, float y, float width, float height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        protected RectangleFModel(RectangleF value) : this(value.X, value.Y, value.Width, value.Height)
        {
        }

        [Schema("x")]
        public SingleValue X { get; set; } = 0;

        [Schema("y")]
        public SingleValue Y { get; set; } = 0;

        [Schema("w")]
        public SingleValue Width { get; set; } = 0;

        [Schema("h")]
        public SingleValue Height { get; set; } = 0;

        public RectangleF Value
        {
            get => new RectangleF(this.X, this.Y, this.Width, this.Height);
            set
            {
                this.X = value.X;
                this.Y = value.Y;
                this.Width = value.Width;
                this.Height = value.Height;
            }
        }

        /// <summary>
        /// A null model converts to the empty RectangleF.
        /// </summary>
        public static implicit operator RectangleF(RectangleFModel value) => value?.Value ?? RectangleF.Empty;
    }
}
