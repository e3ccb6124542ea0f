namespace Zaldaren.DataModel.Design.Appearance
{
    using System.Xml.Linq;

    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// A reflection effecting the appearance of a shape.
    /// </summary>
    [SchemaAttribute("reflection")]
    public sealed class ReflectionModel : ModelLeafElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the type of reflection effect.
        /// </summary>
        [SchemaAttribute("type")]
        public EnumValue<ReflectionType> Type { get; set; } = ReflectionType.Default;

        #endregion

        #region Methods

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            // Default marks no reflection; returning null drops the element so the parent writes
            // nothing for it.
            if (this.Type != ReflectionType.Default)
            {
                return base.CreateXElement(writer);
            }

            return null;
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<ReflectionModel>(deep);

        #endregion
    }
}
