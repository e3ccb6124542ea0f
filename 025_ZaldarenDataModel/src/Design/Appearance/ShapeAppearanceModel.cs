namespace Zaldaren.DataModel.Design.Appearance
{
    using System.Xml.Linq;

    /// <summary>
    /// The visual background appearance of a shape.
    /// </summary>
    [SchemaAttribute("bG")]
    public sealed class ShapeAppearanceModel : AppearanceModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeAppearanceModel" /> class.
        /// </summary>
        public ShapeAppearanceModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeAppearanceModel" /> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public ShapeAppearanceModel(XElement element) : base(element)
        {
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<ShapeAppearanceModel>(deep);

        #endregion
    }
}
