namespace Zaldaren.DataModel.Design.Appearance
{
    using System.Xml.Linq;

    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// A soft edge to the shape that causes the edge of the shape to fade in transparency.
    /// </summary>
    [SchemaAttribute("softEdge")]
    public sealed class SoftEdgeModel : ModelCompositeElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets a value indicating the type of soft edge.
        /// </summary>
        [SchemaAttribute("type")]
        public EnumValue<SoftEdgeType> Type { get; set; } = SoftEdgeType.Default;

        /// <summary>
        /// Gets and sets a value indicating the degree of fading.
        /// </summary>
        [SchemaAttribute("spread")]
        public SingleValue Spread { get; set; } = 0f;

        #endregion

        #region Methods

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            // Type alone decides the output: at SoftEdgeType.Default the element is dropped even
            // when Spread holds a non-zero value.
            if (this.Type != SoftEdgeType.Default)
            {
                return base.CreateXElement(writer);
            }

            return null;
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<SoftEdgeModel>(deep);

        #endregion
    }
}
