namespace Zaldaren.DataModel.Design.Appearance.Solid
{
    using System.Xml.Linq;

    /// <summary>
    /// A structure appearance consisting of a solid border color.
    /// </summary>
    [SchemaAttribute("solidLine")]
    public sealed class SolidLineModel : SolidModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidLineModel" /> class.
        /// </summary>
        public SolidLineModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidLineModel" /> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public SolidLineModel(XElement element) : base(element)
        {
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<SolidLineModel>(deep);

        #endregion
    }
}
