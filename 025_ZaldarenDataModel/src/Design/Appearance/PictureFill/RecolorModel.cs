using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.PictureFill
{
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Package;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// The recolor effect applied to the background picture.
    /// </summary>
    [SchemaAttribute("recolor")]
    [ChildElementInfo(typeof(ThemeColorModel))]
    public sealed class RecolorModel : ModelCompositeElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the variation of the recolor effect.
        /// </summary>
        public ThemeColorModel Variation
        {
            // The variation color is stored as a child element and is written whatever Value
            // holds.
            get => this.GetElement<ThemeColorModel>();
            set => this.SetElement(value);
        }

        /// <summary>
        /// Gets and sets the value of the recolor effect.
        /// </summary>
        [SchemaAttribute("val")]
        public EnumValue<PictureRecolor> Value { get; set; } = PictureRecolor.Default;

        #endregion

        /// <summary>
        /// Determines whether the specified attribute can be added.
        /// </summary>
        /// <param name="attr">The attribute.</param>
        /// <param name="writer">The writer.</param>
        /// <returns><see langword="true"/> if the specified attribute can be added; otherwise, <see langword="false"/>.</returns>
        internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            // The case label is the literal "Value", not nameof, so renaming the property would
            // let its default slip into the XML unnoticed.
            switch (attr.Property.PropertyName)
            {
                case "Value":
                    // PictureRecolor.Default matches
                    // PictureFillModel.Defaults.Picture.Recolor.Value and is left out of the XML.
                    return this.Value != PictureRecolor.Default;

                default:
                    return base.CanAddAttribute(attr, writer);
            }
        }

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<RecolorModel>(deep);

        #endregion
    }
}
