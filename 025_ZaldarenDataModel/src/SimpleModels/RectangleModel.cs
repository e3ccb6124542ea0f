using System.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.SimpleModels
{
    /// <summary>
    /// A rectangle written as its x, y, w and h attributes. Subclasses give the element its name.
    /// </summary>
    public abstract class RectangleModel : ModelLeafElement
    {
        protected RectangleModel()
        {
        }

        protected RectangleModel(int x, int y, int width, int height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        protected RectangleModel(Rectangle value) : this(value.X, value.Y, value.Width, value.Height)
        {
        }

        [Schema("x")]
        public Int32Value X { get; set; } = 0;

        [Schema("y")]
        public Int32Value Y { get; set; } = 0;

        [Schema("w")]
        public Int32Value Width { get; set; } = 0;

        [Schema("h")]
        public Int32Value Height { get; set; } = 0;

        public Rectangle Value
        {
            get => new Rectangle(this.X, this.Y, this.Width, this.Height);
            set
            {
                this.X = value.X;
                this.Y = value.Y;
                this.Width = value.Width;
                this.Height = value.Height;
            }
        }

        /// <summary>
        /// A null model converts to the empty Rectangle.
        /// </summary>
        public static implicit operator Rectangle(RectangleModel value) => value?.Value ?? Rectangle.Empty;
    }
}
