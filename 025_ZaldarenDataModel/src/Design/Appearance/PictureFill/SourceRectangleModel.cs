namespace Zaldaren.DataModel.Design.Appearance.PictureFill
{
    using System.Drawing;
    using System.Linq;

    using Zaldaren.DataModel.SimpleModels;

    /// <summary>
    /// The crop rectangle of the source picture.
    /// </summary>
    [SchemaAttribute("sourceRect")]
    public sealed class SourceRectangleModel : RectangleFModel
    {
        /// <summary>
        /// Gets a <see cref="SourceRectangleModel"/> created from a <see cref="RectangleF"/> structure.
        /// </summary>
        /// <param name="value">The <see cref="RectangleF"/> this instance is based on.</param>
        /// <returns>A instance  based on <see cref="RectangleF"/>.</returns>
        public static implicit operator SourceRectangleModel(RectangleF value) => FromRectangleF(value);

        /// <summary>
        /// Gets a <see cref="SourceRectangleModel"/> created from a <see cref="RectangleF"/> structure.
        /// </summary>
        /// <param name="value">The <see cref="RectangleF"/> this instance is based on.</param>
        /// <returns>A instance  based on <see cref="RectangleF"/>.</returns>
        public static SourceRectangleModel FromRectangleF(RectangleF value) => new SourceRectangleModel(value);

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceRectangleModel" /> class.
        /// </summary>
        public SourceRectangleModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceRectangleModel" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public SourceRectangleModel(RectangleF value) : base(value)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<SourceRectangleModel>(deep);

        #endregion
    }
}
