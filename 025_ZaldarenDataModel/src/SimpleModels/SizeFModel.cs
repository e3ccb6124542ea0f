using System.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.SimpleModels
{
    /// <summary>
    /// A float size written as its w and h attributes. Subclasses give the element its name.
    /// </summary>
    public abstract class SizeFModel : ModelLeafElement
    {
        protected SizeFModel()
        {
        }

        protected SizeFModel(float width, float height)
        {
            this.Width = width;
            this.Height = height;
        }

        protected SizeFModel(SizeF value) : this(value.Width, value.Height)
        {
        }

        [Schema("w")]
        public SingleValue Width { get; set; } = 0;

        [Schema("h")]
        public SingleValue Height { get; set; } = 0;

        public SizeF Value
        {
            get => new SizeF(this.Width, this.Height);
            set
            {
                this.Width = value.Width;
                this.Height = value.Height;
            }
        }

        /// <summary>
        /// A null model converts to the empty SizeF.
        /// </summary>
        public static implicit operator SizeF(SizeFModel value) => value?.Value ?? SizeF.Empty;
    }
}
