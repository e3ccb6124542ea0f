namespace Zaldaren.DataModel.Design.Appearance.PictureFill
{
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Package;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// The contrast of the background picture.
    /// </summary>
    [SchemaAttribute("contrast")]
    public sealed class ContrastModel : ModelLeafElement
    {
        #region Properties

        /// <summary>
        /// The contrast value of the background picture.
        /// </summary>
        [SchemaAttribute("val")]
        public EnumValue<PictureContrast> Value { get; set; } = PictureContrast.Default;

        /// <summary>
        /// The contrast level of the background picture.
        /// </summary>
        [SchemaAttribute("level")]
        public SingleValue Level { get; set; } = float.MaxValue;

        #endregion

        /// <summary>
        /// Determines whether the specified attribute can be added.
        /// </summary>
        /// <param name="attr">The attribute.</param>
        /// <param name="writer">The writer.</param>
        /// <returns><see langword="true"/> if the specified attribute can be added; otherwise, <see langword="false"/>.</returns>
        internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            // float.MaxValue stands for an unset level, so 0 remains a real contrast level that
            // will be written.
            switch (attr.Property.PropertyName)
            {
                case nameof(this.Value):
                    // Default matches PictureFillModel.Defaults.Picture.Contrast.Value and is left
                    // out of the XML.
                    return this.Value != PictureContrast.Default;

                case nameof(this.Level):
                    // The exact comparison with float.MaxValue works because the default is
                    // assigned, not computed.
                    return this.Level != float.MaxValue;

                default:
                    return base.CanAddAttribute(attr, writer);
            }
        }

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<ContrastModel>(deep);

        #endregion
    }
}
