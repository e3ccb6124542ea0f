using System.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.SimpleModels
{
    /// <summary>
    /// A point written as its x and y attributes. Subclasses give the element its name.
    /// </summary>
    public abstract class PointModel : ModelLeafElement
    {
        protected PointModel()
        {
        }

        protected PointModel(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        protected PointModel(Point value) : this(value.X, value.Y)
        {
        }

        [Schema("x")]
        public Int32Value X { get; set; } = 0;

        [Schema("y")]
        public Int32Value Y { get; set; } = 0;

        public Point Value
        {
            get => new Point(this.X, this.Y);
            set
            {
                this.X = value.X;
                this.Y = value.Y;
            }
        }

        /// <summary>
        /// A null model converts to the empty Point.
        /// </summary>
        public static implicit operator Point(PointModel value) => value?.Value ?? Point.Empty;
    }
}
