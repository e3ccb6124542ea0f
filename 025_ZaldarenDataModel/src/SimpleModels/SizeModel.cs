using System.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.SimpleModels
{
    /// <summary>
    /// A size written as its w and h attributes. Subclasses give the element its name.
    /// </summary>
    public abstract class SizeModel : ModelLeafElement
    {
        protected SizeModel()
        {
        }

        protected SizeModel(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        protected SizeModel(Size value) : this(value.Width, value.Height)
        {
        }

        [Schema("w")]
        public Int32Value Width { get; set; } = 0;

        [Schema("h")]
        public Int32Value Height { get; set; } = 0;

        public Size Value
        {
            get => new Size(this.Width, this.Height);
            set
            {
                this.Width = value.Width;
                this.Height = value.Height;
            }
        }

        /// <summary>
        /// A null model converts to the empty Size.
        /// </summary>
        public static implicit operator Size(SizeModel value) => value?.Value ?? Size.Empty;
    }
}
