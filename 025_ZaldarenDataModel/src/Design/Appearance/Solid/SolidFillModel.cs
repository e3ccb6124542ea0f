namespace Zaldaren.DataModel.Design.Appearance.Solid
{
    using System.Xml.Linq;

    /// <summary>
    /// A structure appearance consisting of a solid background fill color.
    /// </summary>
    [SchemaAttribute("solidFill")]
    public sealed class SolidFillModel : SolidModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidFillModel" /> class.
        /// </summary>
        public SolidFillModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidFillModel" /> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public SolidFillModel(XElement element) : base(element)
        {
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<SolidFillModel>(deep);

        #endregion
    }
}
